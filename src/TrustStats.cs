/*
 * Draws one cell of the trust table for the faction selected in GlobalVar.currentTrustStat. The
 * part of the object's name after the underscore chooses the field. A number shows trust toward
 * that faction to two decimals, while "Ally", "Desired" or "Rival" shows that faction index in its
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrustStats : MonoBehaviour {

    GameObject ScriptHolder;
    int faction;

	void Start ()
    {
        ScriptHolder = GameObject.Find("Scripts");
        // Any suffix other than the three keywords must parse as an integer, or Start throws.
        if (gameObject.name.Split('_')[1] != "Ally" && gameObject.name.Split('_')[1] != "Desired" && gameObject.name.Split('_')[1] != "Rival")
        {
            faction = int.Parse(gameObject.name.Split('_')[1]);
            GetComponent<Text>().color = GlobalVar.Colour[faction] + new Color(0, 0, 0, 0.75f);
        }
    }
	
	void Update ()
    {
	    // Keyword labels leave faction at 0 and fall through to the name checks. A numeric suffix
	    // of "_0" matches no branch and shows nothing.
	    if (faction != 0)
        {
            GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].trust[faction].ToString("F2");
        }
        else if (gameObject.name.Split('_')[1] == "Ally")
        {
            GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].ally.ToString();
            // An ally value of 99 means no ally, and the label keeps its previous colour.
            if (ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].ally != 99)
                GetComponent<Text>().color = GlobalVar.Colour[ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].ally] + new Color(0, 0, 0, 0.75f);
        }
        else if (gameObject.name.Split('_')[1] == "Desired")
        {
            GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].desiredAlly.ToString();
            GetComponent<Text>().color = GlobalVar.Colour[ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].desiredAlly] + new Color(0, 0, 0, 0.75f);
        }
        else if (gameObject.name.Split('_')[1] == "Rival")
        {
            GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].rival.ToString();
            GetComponent<Text>().color = GlobalVar.Colour[ScriptHolder.GetComponent<GameScript>().faction[GlobalVar.currentTrustStat].rival] + new Color(0, 0, 0, 0.75f);
        }
    }
}
