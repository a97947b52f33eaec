/*
 * Makes a faction's segment in the balance bar react to the mouse. Hovering shows a stat box for
 * that faction, leaving removes it, and clicking opens the diplomacy window filled for that
 * faction. The collider is resized to the segment's rect every frame, so hits follow the segment's
 * current width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DiploMouseOver : MonoBehaviour
{
    //FACTION
    public GlobalVar.Faction faction;

    public Canvas canvasDiplo;

    //VARIABLES
    string title;
    int worlds, power, trust;
    bool isMouseOver = false;

    void Start ()
    {
        title = GameObject.Find("Scripts").GetComponent<GameScript>().faction[((int)faction)].name;
    }

    void Update ()
    {
        
        GetComponent<BoxCollider2D>().size = new Vector2(GetComponent<RectTransform>().rect.width, GetComponent<RectTransform>().rect.height); 
        // The box is centred half a width right of the transform, so it covers from the
        // transform's x to x + width.
        GetComponent<BoxCollider2D>().offset = new Vector2(GetComponent<RectTransform>().rect.width*0.5f,0);

        if (isMouseOver == true && faction != GlobalVar.Faction.Neutral)
        {
            // Looking the box up by name stops hovering from creating a new one every frame.
            if (GameObject.Find("StatBox") == null)
            {
                //create box
                GameObject statBox = (GameObject)Instantiate(Resources.Load("StatBox"));
                statBox.transform.SetParent(GameObject.Find("imageBalanceWindow").transform);
                statBox.name = "StatBox";
                statBox.transform.localPosition = new Vector2(transform.localPosition.x + (GetComponent<RectTransform>().rect.width * 0.5f), -100);
                statBox.transform.localScale = new Vector2(1, 1);

                //update name
                statBox.transform.GetChild(0).GetComponent<Text>().text = title;

                //update trait to be displayed
                statBox.GetComponent<StatBoxUpdate>().faction_ = faction;
            }
        }
    }

    void OnMouseEnter()
    {
        isMouseOver = true;
    }

    void OnMouseExit()
    {
        isMouseOver = false;
        if (faction != GlobalVar.Faction.Neutral)
        {
            // Neutral never creates a box, so it never destroys one either; the box is found by
            // name.
            Destroy(GameObject.Find("StatBox"));
        }
    }

    void OnMouseDown()
    {

        if(GlobalVar.playerFaction != GlobalVar.Faction.Total && GlobalVar.AIType_ != GlobalVar.AIType.S_FuzzyLogic && GlobalVar.AIType_ != GlobalVar.AIType.S_RuleBase)
        {
            canvasDiplo.gameObject.SetActive(true);
            canvasDiplo.gameObject.transform.GetChild(0).GetChild(0).GetComponent<DiploWindowUpdate>().SetInfo(faction);
        }
    }
}
