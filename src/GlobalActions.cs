/*
 * Sets a faction's current research on the GameScript found on the object named Scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalActions : MonoBehaviour
{
    public static void Set_Research(GlobalVar.Faction _faction, ResearchInfo.ResearchType _type)
    {
        GameObject.Find("Scripts").GetComponent<GameScript>().faction[(int)_faction].currentResearch = _type;
    }
}
