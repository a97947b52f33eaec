/*
 * Runs a timed waiting screen. After a random delay it shows grp2, then grp3, then sets the turing
 * flags and loads Brawl_1. If GlobalVar.partnerFound is already set, it shows grp3 instead and,
 * after 10 seconds, loads a level chosen by turingLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TuringTest : MonoBehaviour {

    public GameObject grp1;
    public GameObject grp2;
    public GameObject grp3;

    private float counter;
    private float rng;
	
    // Use this for initialization
	void Start () {
        // Delay in seconds before grp2 appears. With rng 30, grp2 shows from 30 to 40 s, grp3 from
        // 40 to 45 s, and Brawl_1 loads after 45 s.
        rng = Random.Range(20f, 90f);
	}
	
	// Update is called once per frame
	void Update () {
        counter += Time.deltaTime;
        if (GlobalVar.partnerFound)
        {
            grp1.SetActive(false);
            grp2.SetActive(false);
            grp3.SetActive(true);

            if (counter > 10f)
            {
                // turingLevel values other than 1 and 2 load nothing, so the screen stays on grp3.
                if (GlobalVar.turingLevel == 1)
                {
                    SceneManager.LoadScene("Brawl_2");
                }
                else if (GlobalVar.turingLevel == 2)
                {
                    SceneManager.LoadScene("Brawl_3");
                }
            }
        }
        else if (counter > rng && counter < rng + 10)
        {
            grp1.SetActive(false);
            grp2.SetActive(true);
        }
        else if (counter > rng + 10f)
        {
            if(counter < rng + 15f)
            {
                grp2.SetActive(false);
                grp3.SetActive(true);
            }
            else
            {
                grp3.SetActive(false);
                GlobalVar.isTuring = true;
                GlobalVar.partnerFound = true;
                GlobalVar.playerFaction = GlobalVar.Faction.F1;
                SceneManager.LoadScene("Brawl_1");
            }
        }
            
	}
}
