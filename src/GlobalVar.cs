/*
 * Static settings and state read and written across scripts: faction and AI type enums, selection,
 * orbit, Turing and diplomacy flags, faction colours and game speed. Being static, the values stay
 * set across scene loads.
 */
using UnityEngine;

public static class GlobalVar
{
    /// <summary>
    /// Total serves as the faction count that sizes arrays and loops, and, as playerFaction, as the
    /// marker for no player faction.
    /// </summary>
    public enum Faction { Neutral, F1, F2, F3, F4, F5, F6, F7, F8, Total }
    public static int selectedPlanet = 0;
    public static int selectedPlanet2 = 0;
    public static Faction playerFaction = Faction.Total;
    public static bool isOrbitG = false;
    public static bool isOrbitL = false;
    public static int currentTrustStat = 1;
    /// <summary>
    /// Starts at 99 so the checks for one remaining faction cannot fire before GameScript's first
    /// count.
    /// </summary>
    public static int aliveFactions = 99;
    public static int diploAsker = 0;
    public static int diploSelectedFaction = 0;
    public static bool isTuring = false; //true = Launch Scene is TuringTest
    public static int turingLevel = 0;
    public static bool partnerFound = false;
    public static bool isBeacons = false;

    public static bool devMode = false;

    public static int selectedMap = 0;
    public static bool isBrawl = false;

    public enum AIType { Human, S_RuleBase, A_RuleBase, S_FuzzyLogic, A_FuzzyLogic, SA_FuzzyLogic, Total }
    public static AIType AIType_ = AIType.A_RuleBase;

    public static AI_Controller.SkillLevel SkillLevel = AI_Controller.SkillLevel.Total;
    public static float basicAISkill = 1.0f;


    /// <summary>
    /// One colour per faction index, all at 0.25 alpha, indexed with (int)Faction.
    /// </summary>
    public static Color[] Colour = new Color[(int)Faction.Total]
    {
        new Color(0.5f, 0.5f, 0.5f, 0.25f),  //Neutral
        new Color(0f, 1f, 1f, 0.25f),        //1
        new Color(1f, 0f, 0f, 0.25f),        //2
        new Color(0f, 1f, 0f, 0.25f),        //3
        new Color(1f, 0f, 0.8f, 0.25f),      //4
        new Color(1f, 0.92f, 0f, 0.25f),     //5
        new Color(0f, 0.1f, 1f, 0.25f),      //6
        new Color(0.7f, 0.2f, 0f, 0.25f),    //7
        new Color(0.2f, 0.05f, 1f, 0.25f)    //8
    };

    public static int SendPercent = 100;
    /// <summary>
    /// Multiplier on game-time cooldowns and timers; GameScript sets it to 3 at the start of each
    /// match.
    /// </summary>
    public static float GameSpeed = 1;
}
