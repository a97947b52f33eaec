/*
 * Runs the per-frame bookkeeping for all factions, plus the player's speed keys and the cheat
 * keys. Start fills the faction list in GlobalVar.Faction order, so each list index equals the
 * enum value that other code casts to int, and it looks up the UI windows. Update then advances
 * cooldowns, research costs and attack timers scaled by GlobalVar.GameSpeed, recounts living
 * factions into GlobalVar.aliveFactions and raises the end-of-game notification.
 * GlobalFunctions.Offer_Peace sets countdownDelay and isAccepted, which Update uses to announce
 * the AI's answer to a player offer after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScript : MonoBehaviour
{
    public GameObject TrustStatsWindow;
    public GameObject ResearchWindow;
    /// <summary>
    /// Set by GlobalFunctions.Offer_Peace when the player makes an offer; while true, Update runs
    /// the delay down.
    /// </summary>
    public bool countdownDelay = false;
    /// <summary>
    /// Holds the answer until the delay expires, then picks the accepted or rejected message and
    /// cooldown in Update.
    /// </summary>
    public bool isAccepted = false;
    public List<Faction> faction = new List<Faction>(); //List of all current factions
    /// <summary>
    /// Seconds left before the held answer is shown; reset to a random 2 to 7 seconds after each
    /// answer.
    /// </summary>
    public float delay = 5.0f;

    // Use this for initialization
    void Start()
    {
        //Init Factions
        faction.Add(new Faction(GlobalVar.Faction.Neutral));
        faction.Add(new Faction(GlobalVar.Faction.F1));
        faction.Add(new Faction(GlobalVar.Faction.F2));
        faction.Add(new Faction(GlobalVar.Faction.F3));
        faction.Add(new Faction(GlobalVar.Faction.F4));
        faction.Add(new Faction(GlobalVar.Faction.F5));
        faction.Add(new Faction(GlobalVar.Faction.F6));
        faction.Add(new Faction(GlobalVar.Faction.F7));
        faction.Add(new Faction(GlobalVar.Faction.F8));

        // GameObject.Find only returns active objects, so each window is found before it is
        // hidden.
        TrustStatsWindow = GameObject.Find("imageTrustStatsWindow");
        TrustStatsWindow.SetActive(false);
        ResearchWindow = GameObject.Find("imageResearchWindow");
        // Total as playerFaction means no faction belongs to the player, so the research window is
        // hidden.
        if (GlobalVar.playerFaction == GlobalVar.Faction.Total)
        {
            ResearchWindow.SetActive(false);
        }
        // Turing mode hides the return-to-menu button and the speed text, and Controls ignores the
        // speed keys there.
        if (GlobalVar.isTuring)
        {
            GameObject.Find("buttonReturnToMenu").SetActive(false);
            GameObject.Find("textGameSpeed").SetActive(false);
        }

        // Overrides GlobalVar's default of 1 at the start of every match.
        GlobalVar.GameSpeed = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        // Real time, not scaled by GameSpeed, drives the answer delay.
        if (countdownDelay)
        {
            delay -= Time.deltaTime;
        }
        if (delay <= 0.0f)
        {
             // An accepted offer sets the player's ally cooldown to its full o_allyCooldown value,
             // and a rejected one to half of it, e.g. 20 becomes 10.
             if (isAccepted)
            {
                faction[(int)GlobalVar.playerFaction].allyCooldown = faction[(int)GlobalVar.playerFaction].o_allyCooldown;
                GlobalFunctions.Push_Notification("ALLIANCE ACCEPTED!", "New Alliance Formed.", 0);
            }
            else
            {
                faction[(int)GlobalVar.playerFaction].allyCooldown = faction[(int)GlobalVar.playerFaction].o_allyCooldown * 0.5f;
                GlobalFunctions.Push_Notification("OFFER REJECTED", "Your offer to form an alliance has been rejected.", 0);
            }
            delay = Random.Range(2.0f, 7.0f);
            countdownDelay = false;
        }
        int count = 0;
        // Index 0 is Neutral and is skipped, so it never counts as alive and its cooldowns are
        // never updated.
        for (int i = 1; i < (int)GlobalVar.Faction.Total; i++)
        {
            //Update Research Cost
            for (int x = 0; x < (int)ResearchInfo.ResearchType.Total; x++)
            {
                // Cost grows linearly with the level already reached: level 2 with base cost 10
                // gives (2+1) * 10 * 1.25 = 37.5. Needs a ResearchInfo on this same GameObject.
                faction[i].researchCost[x] = (faction[i].Research[x]+1) * GetComponent<ResearchInfo>().Research_[x].cost * 1.25f;
            }
            //Update time since attacked
            for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
            {
                // Timers against every other non-neutral faction grow in game time; a faction
                // never tracks itself.
                if (i != j)
                {
                    faction[i].timeSinceAttacked[j] += Time.deltaTime * GlobalVar.GameSpeed;
                }
            }
            //Update Cool Downs
            if (faction[i].rivalCooldown > 0)
            {
                // Cooldowns tick down in game time only while positive, so the last frame can
                // leave them slightly below zero.
                faction[i].rivalCooldown -= Time.deltaTime * GlobalVar.GameSpeed;
            }
            if (faction[i].allyCooldown > 0)
            {
                faction[i].allyCooldown -= Time.deltaTime * GlobalVar.GameSpeed;
            }
            //Faction Dead if no owned worlds
            if (faction[i].ownedWorlds == 0)
            {
                // Recomputed every frame, so a faction that regains a world counts as alive again.
                faction[i].isAlive = false;
            }
            else
            {
                faction[i].isAlive = true;
            }

            if (faction[i].isAlive)
            {
                count++;
            }
            //Broken Ally
            if (faction[i].ally != 99)
            {
                // 99 means no ally; an alliance with a dead faction is dropped here, on the
                // survivor's side.
                if (!faction[faction[i].ally].isAlive)
                {
                    faction[i].ally = 99;
                }
            }
        }
        GlobalVar.aliveFactions = count;

        //Victory Condition
        if (GlobalVar.aliveFactions == 1)
        {
            // This runs every frame once one faction remains, but Push_Notification does nothing
            // while a NotificationBox exists, so only one end message appears.
            if (GlobalVar.isTuring)
            {
                GlobalFunctions.Push_Notification("Turing Test", "Press OK to Load Next Match", 0);
            }
            else
            {
                GlobalFunctions.Push_Notification("Game Over", "Press Ok To Return To Menu", 0);
            }
        }

        //Game Controls
        Controls();

        // Cheat keys are read only when GlobalVar.devMode is set.
        if (GlobalVar.devMode) { Cheats(); }
    }

    void Controls()
    {
        // Number keys 1 to 5 set the game speed directly.
        if (!GlobalVar.isTuring)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                GlobalVar.GameSpeed = 1f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                GlobalVar.GameSpeed = 2f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                GlobalVar.GameSpeed = 3f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                GlobalVar.GameSpeed = 4f;
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                GlobalVar.GameSpeed = 5f;
            }
        }
    }

    void Cheats()
    {
        //Research Point
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            faction[(int)GlobalVar.playerFaction].researchPoints += 100;
        }
        //Unit
        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            // Adds units to the planet whose object name is built from GlobalVar.selectedPlanet;
            // for example, 3 gives "3_Planet".
            GameObject.Find(GlobalVar.selectedPlanet + "_Planet").GetComponent<PlanetScript>().units += 100;
        }
        //Game Speed
        if (Input.GetKey(KeyCode.Keypad8))
        {
            // GetKey repeats every frame while held. The +1 test allows increases only from a
            // speed of 49 or less, so keypad 9 reaches at most 50 and keypad 8 at most about
            // 49.01.
            if ((GlobalVar.GameSpeed + 1) <= 50)
            {
                GlobalVar.GameSpeed += 0.01f;
            }
        }
        if (Input.GetKey(KeyCode.Keypad9))
        {
            if ((GlobalVar.GameSpeed + 1) <= 50)
            {
                GlobalVar.GameSpeed ++;
            }
        }
        if (Input.GetKey(KeyCode.Keypad7))
        {
            // Decreases only while the result stays above zero, so these keys never bring the
            // speed to zero or below.
            if ((GlobalVar.GameSpeed - 1) > 0)
            {
                GlobalVar.GameSpeed --;
            }
        }
        if (Input.GetKey(KeyCode.Keypad5))
        {
            if ((GlobalVar.GameSpeed - 0.01f) > 0)
            {
                GlobalVar.GameSpeed -= 0.01f;
            }
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            TrustStatsWindow.SetActive(!TrustStatsWindow.activeInHierarchy);
        }
    }
}
