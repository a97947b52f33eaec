/*
 * Button handlers that open and close the research window and set or clear the current research of
 * the player's faction on this object's GameScript.
 */
using UnityEngine;

public class F_Research : MonoBehaviour
{
    public Canvas canvasResearch;

    public void Toggle_ResearchWindow()
    {
        canvasResearch.gameObject.SetActive(!canvasResearch.gameObject.activeInHierarchy);
    }

    public void Set_Research(int Type)//Type is from enum ResearchType
    {
        Toggle_ResearchWindow();

        gameObject.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch = (ResearchInfo.ResearchType)Type;
    }

    public void Cancel_Research()
    {
        // Total means no research is selected; researchPoints are left as they are.
        gameObject.GetComponent<GameScript>().faction[((int)GlobalVar.playerFaction)].currentResearch = ResearchInfo.ResearchType.Total;
    }
}
