/*
 * Drives the player's current-research panel. Each frame it adds research points to the player's
 * faction, shows progress as a bar width, and completes the research once the points reach its
 * cost. Children are used by index: 0 is the title text, 1 a second text, 2 the progress bar, and
 * 4 a button that is enabled only while research is selected. Research state is read and written
 * on the GameScript faction array and named through ResearchInfo, both taken from ScriptHolder; a
 * currentResearch of ResearchType.Total means nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;


public class CurResearchUpdate : MonoBehaviour
{

	void Start ()
    {
        // The full bar width is read before the lines below shrink the bar to zero, and every
        // later progress width is scaled from it, so this must come first.
        fullBar =transform.GetChild(2).GetComponent<RectTransform>().rect.width;

        //TEXT
        transform.GetChild(0).GetComponent<Text>().text = "No Research Selected";
        transform.GetChild(1).GetComponent<Text>().text = " ";
				//BAR
        transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(0, transform.GetChild(2).GetComponent<RectTransform>().rect.height);
        //BUTTON
        transform.GetChild(4).GetComponent<Button>().interactable = false;
	}

    void Update()
    {
        // A playerFaction of Total means the player has no faction, and the panel is then left as
        // it is.
        if (GlobalVar.playerFaction != GlobalVar.Faction.Total)
        {
            if (ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch != ResearchInfo.ResearchType.Total)
            {
                transform.GetChild(4).GetComponent<Button>().interactable = true;

                //if newResearch, update text
                if (transform.GetChild(0).GetComponent<Text>().text != ScriptHolder.GetComponent<ResearchInfo>().Research_[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)].name)
                {
                    transform.GetChild(0).GetComponent<Text>().text = ScriptHolder.GetComponent<ResearchInfo>().Research_[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)].name + " " + GlobalFunctions.IntToRoman(ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].Research[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)] + 1);
                }
                // Points grow by rate × frame time × game speed, i.e. 0.2 per second at rate 0.2
                // and speed 1. The bar is then points / cost × full width, so 5 of a 20 cost on a
                // 300-wide bar gives 75.
                ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchPoints += (ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchRate * Time.deltaTime)*GlobalVar.GameSpeed;
                //AQUIRE PERCENTAGE OF RESEARCH BAR
                float barWidth = ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchPoints / ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchCost[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)];
                //MULTIPLY IT BY BAR WIDTH
                barWidth *= fullBar;
                //APPLY IT
                transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(barWidth, transform.GetChild(2).GetComponent<RectTransform>().rect.height);


                //if current research completed
                if (ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchPoints >= ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchCost[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)])
                {
                    //below is for the notification system
                    string _title = "Research Complete!";
                    // Built before the level is incremented, so the numeral is the stored level +
                    // 1, which is the level just finished.
                    string _text = ScriptHolder.GetComponent<ResearchInfo>().Research_[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)].name + " " + GlobalFunctions.IntToRoman(ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].Research[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)]+1) + " has finished being researched.";
                    GlobalFunctions.Push_Notification(_title, _text,0);

                    ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].Research[((int)ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch)]++;//increace research level
                    // Clearing the selection sends the next frame into the else branch below,
                    // which resets the panel; points restart at zero for the next research.
                    ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch = ResearchInfo.ResearchType.Total;//discard research
                    ScriptHolder.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].researchPoints = 0;

                }



            }
            //UPDATE TO --NO RESEARCH SELECTED--
            else if (transform.GetChild(0).GetComponent<Text>().text != "No Research Selected")
            {
                // Runs only while the title still differs, so the reset happens once per change
                // rather than every frame.
                transform.GetChild(0).GetComponent<Text>().text = "No Research Selected";
                transform.GetChild(1).GetComponent<Text>().text = " ";
                transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(0, transform.GetChild(2).GetComponent<RectTransform>().rect.height);


                //BUTTON
                transform.GetChild(4).GetComponent<Button>().interactable = false;

            }
        }
        

    }

    /// <summary>
    /// Not set anywhere in this class; it must carry both a GameScript and a ResearchInfo
    /// component.
    /// </summary>
    public GameObject ScriptHolder;

    private float fullBar;//scale of the bar



}
