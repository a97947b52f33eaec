/*
 * Drives one research panel for the player faction. Start fills its texts from the ResearchInfo
 * entry chosen by Type; Update moves the level numeral and cost on when the faction's level rises,
 * and enables the button only when no research is running and the maximum level is not reached.
 * Children are fixed: 0 name, 1 description, 2 button, 3 next level as a Roman numeral, 4 cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchUpdate : MonoBehaviour {
    public GameObject ScriptHolder;
    public ResearchInfo.ResearchType Type;
    bool[] isActive = new bool[(int)ResearchInfo.ResearchType.Total];
	// Use this for initialization
	void Start () {
        for (int i = 0; i < (int)ResearchInfo.ResearchType.Total; i++)
            isActive[i] = true;

        // Needs ResearchInfo.Start to have filled Research_ already, or the index is out of range.
        transform.GetChild(0).GetComponent<Text>().text = ScriptHolder.GetComponent<ResearchInfo>().Research_[(int)Type].name;
        transform.GetChild(1).GetComponent<Text>().text = ScriptHolder.GetComponent<ResearchInfo>().Research_[(int)Type].desc;
        transform.GetChild(4).GetComponent<Text>().text = ScriptHolder.GetComponent<ResearchInfo>().Research_[(int)Type].cost.ToString();
        transform.GetChild(3).GetComponent<Text>().text = "I";

	}
	
	// Update is called once per frame
	void Update () {
        // The numeral is the next level, so it moves on once the level reaches it: with "I" and
        // level 1, 1 > 0, and the label becomes "II" with the faction's current cost.
        if (ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].Research[(int)Type] > GlobalFunctions.RomanToInt(transform.GetChild(3).GetComponent<Text>().text) - 1)
        {
            transform.GetChild(1).GetComponent<Text>().text = ScriptHolder.GetComponent<ResearchInfo>().Research_[(int)Type].desc;
            transform.GetChild(4).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].researchCost[(int)Type].ToString();
            transform.GetChild(3).GetComponent<Text>().text = GlobalFunctions.IntToRoman(ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].Research[(int)Type] + 1);
        }
        // Locked while any research is in progress (currentResearch is not Total) or at MaxLevel,
        // read from the object named Scripts.
        if (ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].currentResearch != ResearchInfo.ResearchType.Total || ScriptHolder.GetComponent<GameScript>().faction[(int)GlobalVar.playerFaction].Research[(int)Type] == GameObject.Find("Scripts").GetComponent<ResearchInfo>().Research_[(int)Type].MaxLevel)
            transform.GetChild(2).GetComponent<Button>().interactable = false;
        else
            transform.GetChild(2).GetComponent<Button>().interactable = true;
    }
}
