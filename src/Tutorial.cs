/*
 * Steps a tutorial through Tutorial_Part 0 to 4 and controls GlobalVar.GameSpeed as it goes. The
 * steps advance on Space, on the research canvas opening, on the player reaching 1 military power,
 * and on the player owning two worlds. The last step runs until a single faction is left and then
 * loads the diplomacy tutorial. It reads faction stats from the GameScript on the same object,
 * which Stats keeps current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {

    public GameObject Tutorial_1;
    public GameObject Tutorial_2;
    public GameObject Tutorial_3;
    public GameObject Tutorial_4;

    int Tutorial_Part = 0;

    public GameObject canvasResearch;

    void Start ()
    {
        // A tiny nonzero speed lets the scene barely tick while the first panel is shown.
        GlobalVar.GameSpeed = 0.001f;
    }

    void Update ()
    {
        switch (Tutorial_Part)
        {
            case 0:
                if(Input.GetKeyDown(KeyCode.Space))
                {
                    Tutorial_1.SetActive(false);
                    Tutorial_2.SetActive(true);
                    Tutorial_Part = 1;
                    GlobalVar.GameSpeed = 0;
                }
                break;
            case 1:
                // The research canvas being open is what moves the tutorial on from panel 2.
                if(canvasResearch.activeInHierarchy)
                {
                    Tutorial_2.SetActive(false);
                    Tutorial_Part = 2;
                }
                break;
            case 2:
                // Panel 3 appears once the player has any military power. While it is visible the
                // game pauses, and Space moves on to part 3; until then the game runs at speed 2.
                if (gameObject.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].militaryPower >= 1)
                {
                    Tutorial_3.SetActive(true);
                }

                if (Tutorial_3.activeInHierarchy)
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        Tutorial_3.SetActive(false);
                        Tutorial_Part = 3;
                    }
                    GlobalVar.GameSpeed = 0f;
                }
                else
                    GlobalVar.GameSpeed = 2.0f;
                break;
            case 3:
                // Panel 4 works the same way and triggers once the player holds two worlds.
                if (gameObject.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].ownedWorlds >= 2)
                {
                    Tutorial_4.SetActive(true);
                }

                if (Tutorial_4.activeInHierarchy)
                {
                    GlobalVar.GameSpeed = 0;
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        Tutorial_4.SetActive(false);
                        Tutorial_Part = 4;
                    }
                }
                else
                    GlobalVar.GameSpeed = 2;
                break;
            case 4:
                GlobalVar.GameSpeed = 2;
                // When only one faction is left, the rule-based AI is chosen before the diplomacy
                // tutorial scene loads.
                if (GlobalVar.aliveFactions == 1)
                {
                    GlobalVar.AIType_ = GlobalVar.AIType.A_RuleBase;
                    SceneManager.LoadScene("DiploTutorial");
                }
                break;
        }
    }
}
