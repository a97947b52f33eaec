/*
 * Fills one faction's stat panel, using fixed child indices for each field. Start sets the AI info
 * once. Update then redraws owned worlds, military power, trust toward the player, and the ally
 * and rival names and colours each frame from GameScript's faction data.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBoxUpdate : MonoBehaviour {

    public GameObject ScriptHolder;
    public GlobalVar.Faction faction_;

	void Start ()
    {
        ScriptHolder = GameObject.Find("Scripts");

        // AI skill and type are shown only for non-player factions in dev mode. Otherwise child 4
        // is blanked, and child 12 keeps whatever it already held.
        if (faction_ != GlobalVar.playerFaction && GlobalVar.devMode)
        {
            transform.GetChild(4).GetComponent<Text>().text = ((int)ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].AISkill).ToString();
            transform.GetChild(12).GetComponent<Text>().text = ((int)ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].AIType).ToString();
        }
        else
        {
            transform.GetChild(4).GetComponent<Text>().text = " ";
        }
    }
	
	void Update ()
    {
        transform.GetChild(1).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].ownedWorlds.ToString();
        transform.GetChild(2).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].militaryPower.ToString();

        // When the player faction is Total, meaning no player, the trust field is left untouched.
        if (GlobalVar.playerFaction != GlobalVar.Faction.Total)
            transform.GetChild(3).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].trust[(int)GlobalVar.playerFaction].ToString();

        if (ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].ally == 99)
            transform.GetChild(5).GetComponent<Text>().text = "0";
        else
            transform.GetChild(5).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].ally].name;

        // A rival value of 0 means no rival.
        if (ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].rival == 0)
        {
            transform.GetChild(6).GetComponent<Text>().text = "0";
            transform.GetChild(6).GetComponent<Text>().color = Color.white;
        }
        else
        {
            transform.GetChild(6).GetComponent<Text>().text = ScriptHolder.GetComponent<GameScript>().faction[ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].rival].name;
            // Adding the colour raises the faction colour's alpha by 0.75 so the name stays
            // readable.
            transform.GetChild(6).GetComponent<Text>().color = ScriptHolder.GetComponent<GameScript>().faction[ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].rival].colour + new Color(0,0,0,0.75f);
        }

        if (ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].ally != 99)
            transform.GetChild(5).GetComponent<Text>().color = ScriptHolder.GetComponent<GameScript>().faction[ScriptHolder.GetComponent<GameScript>().faction[(int)faction_].ally].colour + new Color(0, 0, 0, 0.75f);
        else
            transform.GetChild(5).GetComponent<Text>().color = Color.white;
    }
}
