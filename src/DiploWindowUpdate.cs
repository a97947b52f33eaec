/*
 * Fills and maintains the diplomacy window for the faction chosen in the balance bar, whose index
 * is kept in GlobalVar.diploSelectedFaction. SetInfo writes that faction's details when the window
 * opens. Update refreshes the player's rival and ally cooldowns and button states every frame. The
 * button handlers declare a rival, break an alliance or offer peace through GlobalFunctions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DiploWindowUpdate : MonoBehaviour
{
    private GameScript GS;
    public Button buttonRival, buttonAlly;
    void Start()
    {
        GS = GameObject.Find("Scripts").GetComponent<GameScript>();
    }

    void Update()
    {
        if (GlobalVar.playerFaction != GlobalVar.Faction.Total)
        {
            // Cooldowns are shown rounded to whole numbers, e.g. 119.6 as "120".
            transform.GetChild(6).GetComponent<Text>().text = GS.faction[((int)GlobalVar.playerFaction)].rivalCooldown.ToString("0");
            transform.GetChild(7).GetComponent<Text>().text = GS.faction[((int)GlobalVar.playerFaction)].allyCooldown.ToString("0");
        }
        if (GS.faction[((int)GlobalVar.playerFaction)].allyCooldown > 0)
        {
            buttonAlly.interactable = false;
        }
        else
        {
            buttonAlly.interactable = true;
        }

        if (GS.faction[((int)GlobalVar.playerFaction)].rivalCooldown > 0)
        {
            buttonRival.interactable = false;
        }
        else
        {
            buttonRival.interactable = true;
        }
        // Runs after the cooldown checks. When the selected faction is the player's ally, the
        // rival button is therefore enabled whatever its cooldown, and it breaks the alliance.
        if (GlobalVar.diploSelectedFaction == GS.faction[((int)GlobalVar.playerFaction)].ally)
        {
            buttonRival.interactable = true;
            buttonRival.gameObject.transform.GetChild(0).GetComponent<Text>().text = "BREAK ALLIANCE";
        }
        else
        {
            buttonRival.gameObject.transform.GetChild(0).GetComponent<Text>().text = "Declare Rival";
        }
    }

    public void SetInfo(GlobalVar.Faction faction)
    {
        if (faction != GlobalVar.Faction.Neutral)
        {
            // SetInfo is called straight after the window is activated and can run before this
            // component's Start, so the GameScript is looked up here too.
            GS = GameObject.Find("Scripts").GetComponent<GameScript>();
            GlobalVar.diploSelectedFaction = ((int)faction);

            //NAME
            transform.GetChild(0).GetComponent<Text>().text = GS.faction[GlobalVar.diploSelectedFaction].name;
            //OWNED WORLDS
            transform.GetChild(1).GetComponent<Text>().text = GS.faction[GlobalVar.diploSelectedFaction].ownedWorlds.ToString();
            //MILITARY POWER
            transform.GetChild(2).GetComponent<Text>().text = GS.faction[GlobalVar.diploSelectedFaction].militaryPower.ToString();
            //TRUST
            if (GlobalVar.playerFaction != GlobalVar.Faction.Total)
            {
                // Trust is not shown as a number; the field is filled with dashes.
                transform.GetChild(3).GetComponent<Text>().text = "---------------";
            }

            //RIVAL
            transform.GetChild(4).GetComponent<Text>().text = GS.faction[GS.faction[GlobalVar.diploSelectedFaction].rival].name;
            //ALLY
            if (GS.faction[GlobalVar.diploSelectedFaction].ally != 99)
            {
                // An ally value of 99 marks no ally, matching the Faction default, and is checked
                // before it is used as an index.
                transform.GetChild(5).GetComponent<Text>().text = GS.faction[GS.faction[GlobalVar.diploSelectedFaction].ally].name;
            }
            else
            {
                transform.GetChild(5).GetComponent<Text>().text = "None";
            }


        }
    }


    public void F_Close_Window()
    {
        // This object is the grandchild of the diplomacy canvas, so this hides the whole canvas.
        transform.parent.parent.gameObject.SetActive(false);
    }

    public void F_SetRival()
    {
        if (GlobalVar.diploSelectedFaction == GS.faction[((int)GlobalVar.playerFaction)].ally)
        {
            GlobalFunctions.Break_Alliance(GS, ((int)GlobalVar.playerFaction), GlobalVar.diploSelectedFaction);
        }
        else
        {
            // Declaring a rival restarts the rival cooldown from its full length, o_rivalCooldown.
            GS.faction[((int)GlobalVar.playerFaction)].rivalCooldown = GS.faction[((int)GlobalVar.playerFaction)].o_rivalCooldown;
            GS.faction[((int)GlobalVar.playerFaction)].rival = GlobalVar.diploSelectedFaction;
            TempNotifications.Push(GS.faction[((int)GlobalVar.playerFaction)].colour, GS.faction[((int)GlobalVar.playerFaction)].name + " has declared " + GS.faction[GS.faction[((int)GlobalVar.playerFaction)].rival].name + " their Rival");
        }
    }

    public void F_OfferPeace()
    {
        GlobalFunctions.Offer_Peace(GS, ((int)GlobalVar.playerFaction), GlobalVar.diploSelectedFaction);
    }

}
