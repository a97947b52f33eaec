/*
 * Static helpers for Roman numeral conversion, the single on-screen notification box and alliance
 * diplomacy. The diplomacy methods take the GameScript and faction indices and change its ally,
 * trust and allyCooldown fields, with 99 as the no-ally value; a faction's trust[x] is its trust
 * toward faction x. Offer_Peace is the entry point. It either shows the player an accept/decline
 * prompt through Push_Notification, whose buttons call Form_Alliance or Decline_Alliance, or
 * decides directly for an AI receiver. Close_Notification removes the box and changes scene once
 * one faction is left.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GlobalFunctions : MonoBehaviour
{
    static UnityEngine.Events.UnityAction action;

    /// <summary>
    /// Works digit by digit. 1994 is reversed to 4,9,9,1 and then read from the thousands place
    /// down as M, CM, XC, IV, giving MCMXCIV. Covers 0 to 3999: 0 gives an empty string, and a
    /// larger value or a minus sign throws when indexing or parsing.
    /// </summary>
    public static string IntToRoman(int number)
    {
        string[][] Decode_Key = new string[][]
        {
            new string[] { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX" },
            new string[] { "", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC" },
            new string[] { "", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM" },
            new string[] { "", "M", "MM", "MMM" }
        };
        char[] Digits = number.ToString().Reverse().ToArray();
        int digit = Digits.Length;
        string Number = string.Empty;
        // digit-- > 0 tests before decrementing, so the body sees place indexes from Length-1 down
        // to 0.
        while (digit-- > 0)
        {
            Number += Decode_Key[digit][Int32.Parse(Digits[digit].ToString())];
        }

        return Number;
    }

    /// <summary>
    /// Reads right to left and subtracts any numeral smaller than the one to its right: MCMXCIV
    /// gives 5, 4, 104, 94, 1094, 994, 1994. An empty string returns 0.
    /// </summary>
    public static int RomanToInt(string s)
    {
        int number = 0, value = 0, previousValue = 0;
        
        for (int i = s.Length - 1; i >= 0; i--)
        {
          switch (s[i])
          {
            case 'I':
              value = 1;
              break;
            case 'V':
              value = 5;
              break;
            case 'X':
              value = 10;
              break;
            case 'L':
              value = 50;
              break;
            case 'C':
              value = 100;
              break;
            case 'D':
              value = 500;
              break;
            case 'M':
              value = 1000;
              break;
            default:
              break;
          }        
          number += (value < previousValue) ? -1 * value : value;
          previousValue = value; 
        }
        return number;
    }

    /// <summary>
    /// Shows at most one notification at a time: if an object named NotificationBox exists, the
    /// call does nothing. fromFaction 0 gives a plain message with an OK button; any other value
    /// makes it an alliance offer from that faction to the player.
    /// </summary>
    public static void Push_Notification(string Title, string Body, int fromFaction)
    {
        if (GameObject.Find("NotificationBox") == null)
        {
            //Spawn in Notification Window
            GameObject notif = Instantiate(Resources.Load("NotificationBox")) as GameObject;
            // The prefab's children are used by position: 0 is the title, 1 the body, 2 holds the
            // OK button, and 3 the accept and decline buttons.
            notif.transform.SetParent(GameObject.Find("canvasUI").transform);
            // The fixed name is what later calls and Close_Notification use to find the box.
            notif.name = "NotificationBox";
            notif.transform.localPosition = new Vector2(0f, 0f);
            notif.transform.localScale = new Vector2(1f, 1f);
            //Setup Notification
            notif.transform.GetChild(0).GetComponent<Text>().text = Title;
            notif.transform.GetChild(1).GetComponent<Text>().text = Body;
            //If this is the final notification (i.e. Win Game)
            if (GlobalVar.aliveFactions == 1)
            {
                // When one faction remains, the body also shows the elapsed time from the
                // textGameTime label.
                notif.transform.GetChild(1).GetComponent<Text>().text += "\n-GAME TIME: " + GameObject.Find("textGameTime").GetComponent<Text>().text;
            }
            //Dip Messages
            if (fromFaction == 0)
            {
                //OK Button
                notif.transform.GetChild(2).gameObject.SetActive(true);
                notif.transform.GetChild(2).GetChild(0).GetComponent<Button>().onClick.AddListener(Close_Notification);
            }
            else
            {
                notif.transform.GetChild(1).GetComponent<Text>().text += " -- " + GameObject.Find("Scripts").GetComponent<GameScript>().faction[fromFaction].name;
                //Accept/Decline Alliance
                notif.transform.GetChild(3).gameObject.SetActive(true);
                // Accepting passes the offering faction as asker and the player as receiver.
                // Declining lowers the offerer's trust toward the player by 100.
                notif.transform.GetChild(3).GetChild(0).GetComponent<Button>().onClick.AddListener(() => { Form_Alliance(GameObject.Find("Scripts").GetComponent<GameScript>(), fromFaction, (int)GlobalVar.playerFaction); Close_Notification(); });
                notif.transform.GetChild(3).GetChild(1).GetComponent<Button>().onClick.AddListener(() => { Decline_Alliance(GameObject.Find("Scripts").GetComponent<GameScript>(), fromFaction, (int)GlobalVar.playerFaction); Close_Notification(); });
            }
        }
    }

    public static void Close_Notification()
    {
        // In Turing mode each finished match raises turingLevel. The third one returns to the main
        // menu; earlier ones reload TuringTest.
        if (GlobalVar.isTuring && GlobalVar.aliveFactions == 1)
        {
            GlobalVar.turingLevel += 1;
            if (GlobalVar.turingLevel == 3)
            {
                SceneManager.LoadScene("MainMenu");
            }
            else
            {
                SceneManager.LoadScene("TuringTest");
            }
        }
        else if(GlobalVar.aliveFactions == 1)
        {
            SceneManager.LoadScene("MainMenu");
        }
        // Runs after LoadScene too, and removes the box by name so a new one can be pushed.
        Destroy(GameObject.Find("NotificationBox")); 
    }

    public static void Offer_Peace(GameScript GS, int asker, int receiver)
    {
        //AI accept or declines based on trust
        if (receiver == (int)GlobalVar.playerFaction)
        {
            // The player only sees the offer if the asker's trust toward the player is above -50;
            // otherwise nothing happens. diploAsker records who asked.
            if (GS.faction[asker].trust[receiver] > -50f)
            {
                GlobalVar.diploAsker = asker;
                Push_Notification("PEACE OFFERING", "Will you become my Ally?", asker);
            }
        }
        else
        {
            //AI Controlled auto-accept/decline (Player is always Human)

            //AI Decline their options are "limited"
            if (GS.faction[receiver].AIType == GlobalVar.AIType.S_FuzzyLogic || GS.faction[receiver].AIType == GlobalVar.AIType.S_RuleBase)
            {
                //AI Countdown if Player
                if (asker == (int)GlobalVar.playerFaction)
                {
                    // When the player is the asker, the decision takes effect now, but
                    // GameScript.Update announces it only after its delay.
                    GS.countdownDelay = true;
                    GS.isAccepted = false;
                }

                // Receivers of these two AI types refuse every offer, costing the asker 100 trust
                // toward them.
                Decline_Alliance(GS, asker, receiver);
                return;
            }

            //Dont process if already allies
            if (GS.faction[asker].ally == receiver) { return; }

            //After all checks
            //Accept or Decline based on trust and their desiredally
            if (GS.faction[receiver].desiredAlly == asker)
            {                
                //AI Countdown if Player
                if (asker == (int)GlobalVar.playerFaction)
                {
                    GS.countdownDelay = true;
                    GS.isAccepted = true;
                }

                // An AI accepts only the faction it currently wants as ally; trust is not checked
                // on this path.
                Form_Alliance(GS, asker, receiver);
            }
            else
            {
                //AI Countdown if Player
                if (asker == (int)GlobalVar.playerFaction)
                {
                    GS.countdownDelay = true;
                    GS.isAccepted = false;
                }

                Decline_Alliance(GS, asker, receiver);
            }
        }
    }

    /// <summary>
    /// Ends each side's previous alliance first. The asker's old ally loses 250 trust toward the
    /// asker, while the receiver's old ally is released with no penalty. Only the receiver's
    /// cooldown is reset.
    /// </summary>
    public static void Form_Alliance(GameScript GS, int asker, int receiver)
    {
        //If asking faction is already allied to someone else
        if (GS.faction[asker].ally != 99)
        {
            //Breaking Alliance to accept someone else
            GS.faction[GS.faction[asker].ally].ally = 99;
            // Still reaches the asker's old ally, because the line above cleared only that other
            // faction's ally field.
            GS.faction[GS.faction[asker].ally].trust[asker] -= (100 + 150);
        }
        if (GS.faction[receiver].ally != 99)
        {
            GS.faction[GS.faction[receiver].ally].ally = 99;
        }
        //Alliance Formed
        GS.faction[asker].ally = receiver;
        GS.faction[receiver].ally = asker;
        GS.faction[receiver].allyCooldown = GS.faction[receiver].o_allyCooldown;
        if (asker == (int)GlobalVar.playerFaction)
        {
            TempNotifications.Push(GS.faction[asker].colour, GS.faction[asker].name + " FORMED ALLIANCE WITH " + GS.faction[receiver].name);
        }
    }

    public static void Decline_Alliance(GameScript GS, int asker, int receiver)
    {
        // Declining costs the asker 100 trust toward the receiver; for example, 30 becomes -70.
        GS.faction[asker].trust[receiver] -= 100;
    }

    /// <summary>
    /// The broken party loses 250 trust toward the breaker, and only the breaker's cooldown is
    /// reset. The player is notified only when they are the one left.
    /// </summary>
    public static void Break_Alliance(GameScript GS, int breaker, int broken)
    {
        TempNotifications.Push(GS.faction[breaker].colour, GS.faction[breaker].name + " BROKE ALLIANCE WITH " + GS.faction[broken].name);
        //Cool down
        GS.faction[breaker].allyCooldown = GS.faction[breaker].o_allyCooldown;
        //New
        GS.faction[breaker].ally = 99;
        GS.faction[broken].ally = 99;
        GS.faction[broken].trust[breaker] -= (100+150);

        if (broken == (int)GlobalVar.playerFaction)
        {
            Push_Notification("ALLIANCE BROKEN!", GS.faction[breaker].name + " has ended their alliance with you.", 0);
        }
    }
}
