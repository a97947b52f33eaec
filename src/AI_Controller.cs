/*
 * Runs the computer-controlled factions of a planet-conquest game. Start indexes planets by id and
 * fills a skill-by-action table of reaction delays. Each frame, Update counts down per-faction
 * timers. For every living non-player faction whose standard timer has run out, it applies one of
 * five decision styles. These pick research, retype owned planets, move units through
 * PlanetScript.SpawnShip and, in the advanced styles, adjust trust, rivals and alliances.
 * Decide_Research picks the next research through GlobalActions.Set_Research. GetPercent sizes a
 * send as a percentage rounded up to a multiple of ten, and research points build up after the
 * decision pass.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Reads GameScript and ResearchInfo with GetComponent on its own GameObject, so it has to share
/// that object with both. The per-faction arrays here are indexed by faction number. Every loop
/// that fills or reads them starts at 1, so Start leaves slot 0 of the per-faction arrays unset.
/// </summary>
public class AI_Controller : MonoBehaviour
{
    /// <summary>
    /// Planet lookup indexed by planet id. Start stores the object named "&lt;id&gt;_Planet" at
    /// index id, so index 0 stays null and every loop that walks planets by id starts at 1.
    /// Connection lists hold planet ids, which is why Planet[connections[j]] resolves a neighbour
    /// directly, with no name search.
    /// </summary>
    GameObject[] Planet;
    /// <summary>
    /// First index of reactionMatrix, read through each faction's AISkill. Noob through Elite get
    /// fixed ranges in Start. FIXED is filled in Start either from the global basic skill or from
    /// random whole-second draws. Total only gives the array size and is not a level a faction
    /// should hold.
    /// </summary>
    public enum SkillLevel { Noob, Beginner, Gamer, SemiPro, Pro, Elite, FIXED, Total }
    /// <summary>
    /// Kinds of decision, each with its own countdown in ReactionTimer. Standard gates every
    /// decision pass. Research, Upgrading, Units and Trust are checked only by the advanced and
    /// weighted-random styles, though Update counts all five down for every AI faction whatever its
    /// style.
    /// </summary>
    private enum ReactionTo { Standard, Research, Upgrading, Units, Trust, Total }
    /// <summary>
    /// Lower and upper bound of the uniform random delay, in seconds, that a timer is redrawn to
    /// after it fires.
    /// </summary>
    private enum ReactionType { Min, Max, Total }

    /// <summary>
    /// Map-wide totals used by the fuzzy research weights in Decide_Research. Update's counting
    /// pass runs on every frame in which totalNonSmallPlanets is still 0, and each run adds to
    /// totalConnections. Decide_Research raises totalNonSmallPlanets to 1 when it finds 0, so its
    /// division has a nonzero divisor; that also stops the counting pass.
    /// </summary>
    private int totalNonSmallPlanets = 0, totalConnections = 0;

    /// <summary>
    /// Delay bounds in seconds, indexed [skill, action, Min or Max], all written in Start before
    /// the first Update. For example, a Gamer faction's Standard delay is drawn from 4.1 to 4.6
    /// seconds, and its Research delay from 4.1 to 50 seconds.
    /// </summary>
    private float[,,] reactionMatrix = new float[(int)SkillLevel.Total, (int)ReactionTo.Total, (int)ReactionType.Total];
    /// <summary>
    /// Per-faction countdowns in seconds, indexed [faction, action]. Update subtracts
    /// Time.deltaTime from all five every frame. A check passes once a value is below 0 and then
    /// redraws it from the faction's reactionMatrix row. With the Elite Standard bounds, a faction
    /// therefore runs a decision pass every 1 to 2.5 seconds.
    /// </summary>
    float[,] ReactionTimer = new float[(int)GlobalVar.Faction.Total, (int)ReactionTo.Total];

    /// <summary>
    /// Scratch lists of alliance-desire terms, one per candidate faction. The trust phase clears
    /// and refills them for the faction being processed, then sums them into AI_allyDesire. Nothing
    /// in them carries over from one faction's pass to the next.
    /// </summary>
    List<float>[] desireValues = new List<float>[(int)GlobalVar.Faction.Total];

    /// <summary>
    /// Copied from the static PlanetScript.upgradeCost when this component is created. The retype
    /// steps compare planet units against it. The rule-based rival check subtracts twice this value
    /// from the faction's military power.
    /// </summary>
    float upgradeCost = PlanetScript.upgradeCost;


    /// <summary>
    /// Base delay for the FIXED skill row. Start multiplies it by GlobalVar.basicAISkill, so a
    /// basic skill of 3 gives 6 seconds for every action. Turing and Brawl modes replace the result
    /// with 3.
    /// </summary>
    float basicAISkillManip = 2;

    /// <summary>
    /// Runs once before the first Update. It builds the Planet lookup, primes every AI timer at 5
    /// seconds, creates the desire lists and writes every reactionMatrix row. Update reads all of
    /// these from its first frame.
    /// </summary>
    void Start()
    {
        // One extra slot so that planet ids, which start at 1, index the array directly. The
        // length comes from the number of objects tagged Planet, so ids above that count are never
        // looked up.
        Planet = new GameObject[GameObject.FindGameObjectsWithTag("Planet").Length + 1];
        // The tagged-object search runs again in the loop condition on every iteration. The loop
        // visits ids 1 up to the tag count inclusive.
        for (int i = 1; i < GameObject.FindGameObjectsWithTag("Planet").Length + 1; i++)
        {
            // Finds the planet by its name: the id followed by "_Planet". GameObject.Find returns
            // null when no active object has that name, and that slot is then left null.
            Planet[i] = GameObject.Find(i + "_Planet");
        }

        // Faction index 0 is skipped, as in Update. Its timers stay at their default of 0 and its
        // desire list is never created.
        for (int i = 1; i < (int)GlobalVar.Faction.Total; i++)
        {
            for(int j = 0; j < (int)ReactionTo.Total; j++)
            {
                // Every action timer starts at 5 seconds. No AI faction makes any decision until
                // about 5 seconds of Time.deltaTime have passed.
                ReactionTimer[i, j] = 5.0f;
            }

            // One empty list per faction. Every trust pass that scores this faction as a possible
            // ally reuses it.
            desireValues[i] = new List<float>();
        }
        // Scales the base of 2 by the global basic skill. The result is used only for the FIXED
        // row below, and only when that skill is nonzero.
        basicAISkillManip *= GlobalVar.basicAISkill;

        // Noob row, the slowest: a decision pass every 4.75 to 5.1 seconds. In every row,
        // Research, Upgrading and Units share the Standard minimum, while Trust starts higher.
        // Here Trust is 9.5 against 4.75.
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Standard, (int)ReactionType.Min] = 4.75f;
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Standard, (int)ReactionType.Max] = 5.1f;

        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Research, (int)ReactionType.Min] = 4.75f;
        // The Research timer keeps counting down while a research is running. So once one
        // finishes, the wait before the next choice is only what remains of a draw of up to 56.2
        // seconds.
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Research, (int)ReactionType.Max] = 56.2f;

        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 4.75f;
        // In the advanced styles this window limits how often a planet retype check can happen.
        // One check is made per expiry for the whole faction.
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 22.48f;

        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Units, (int)ReactionType.Min] = 4.75f;
        // The Units window spaces unit sends in the advanced styles, and the timer is redrawn only
        // when SpawnShip returns true. Update also uses this Max as the exploration scale, chance
        // = Max × 10 / 3, which here is about 112.4.
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Units, (int)ReactionType.Max] = 33.72f;

        // The Trust window spaces full trust recalculations in the advanced styles while more than
        // three factions are alive.
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Trust, (int)ReactionType.Min] = 9.5f;
        reactionMatrix[(int)SkillLevel.Noob, (int)ReactionTo.Trust, (int)ReactionType.Max] = 12;


        // Beginner row: Standard is 4.6 to 4.75 seconds. The exploration scale is 32.16 × 10 / 3 ≈
        // 107.2, so a default send to an empty neutral neighbour comes on about 1 roll in 107.
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Standard, (int)ReactionType.Min] = 4.6f;
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Standard, (int)ReactionType.Max] = 4.75f;

        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Research, (int)ReactionType.Min] = 4.6f;
        // The Research, Upgrading and Units ceilings fall at every step up in skill. Research here
        // drops from Noob's 56.2 to 53.6, and Elite ends at 7.38.
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Research, (int)ReactionType.Max] = 53.6f;

        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 4.6f;
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 21.44f;

        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Units, (int)ReactionType.Min] = 4.6f;
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Units, (int)ReactionType.Max] = 32.16f;

        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Trust, (int)ReactionType.Min] = 9.2f;
        reactionMatrix[(int)SkillLevel.Beginner, (int)ReactionTo.Trust, (int)ReactionType.Max] = 9.5f;


        // Gamer row: Standard is 4.1 to 4.6 seconds. The Units ceiling of 30 gives an exploration
        // scale of exactly 100, so an empty neutral neighbour gets a default send on about 1 roll
        // in 100.
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Standard, (int)ReactionType.Min] = 4.1f;
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Standard, (int)ReactionType.Max] = 4.6f;

        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Research, (int)ReactionType.Min] = 4.1f;
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Research, (int)ReactionType.Max] = 50.0f;

        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 4.1f;
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 20.0f;

        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Units, (int)ReactionType.Min] = 4.1f;
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Units, (int)ReactionType.Max] = 30;

        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Trust, (int)ReactionType.Min] = 8.2f;
        reactionMatrix[(int)SkillLevel.Gamer, (int)ReactionTo.Trust, (int)ReactionType.Max] = 9.2f;


        // SemiPro row: Standard is 3.6 to 4.1 seconds and Trust 7.8 to 8.2 seconds. The Upgrading
        // ceiling of 17.56 lets retype checks come about a fifth sooner than for Gamer at worst.
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Standard, (int)ReactionType.Min] = 3.6f;
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Standard, (int)ReactionType.Max] = 4.1f;

        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Research, (int)ReactionType.Min] = 3.6f;
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Research, (int)ReactionType.Max] = 43.9f;

        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 3.6f;
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 17.56f;

        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Units, (int)ReactionType.Min] = 3.6f;
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Units, (int)ReactionType.Max] = 26.34f;

        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Trust, (int)ReactionType.Min] = 7.8f;
        reactionMatrix[(int)SkillLevel.SemiPro, (int)ReactionTo.Trust, (int)ReactionType.Max] = 8.2f;


        // Pro row: Standard is 3.0 to 3.6 seconds. The Units ceiling of 21.76 makes the
        // exploration scale about 72.5.
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Standard, (int)ReactionType.Min] = 3.0f;
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Standard, (int)ReactionType.Max] = 3.6f;

        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Research, (int)ReactionType.Min] = 3.0f;
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Research, (int)ReactionType.Max] = 36.27f;

        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 3.0f;
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 14.51f;

        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Units, (int)ReactionType.Min] = 3.0f;
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Units, (int)ReactionType.Max] = 21.76f;

        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Trust, (int)ReactionType.Min] = 6.0f;
        reactionMatrix[(int)SkillLevel.Pro, (int)ReactionTo.Trust, (int)ReactionType.Max] = 7.8f;


        // Elite row, with by far the shortest windows: Standard is 1 to 2.5 seconds. Units is at
        // most 4.43, so an exploration roll spans 0 to about 14.8 and picks the default send on
        // roughly 1 roll in 15.
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Standard, (int)ReactionType.Min] = 1.0f;
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Standard, (int)ReactionType.Max] = 2.5f;

        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Research, (int)ReactionType.Min] = 1.0f;
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Research, (int)ReactionType.Max] = 7.38f;

        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = 1.0f;
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = 2.95f;

        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Units, (int)ReactionType.Min] = 1.0f;
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Units, (int)ReactionType.Max] = 4.43f;

        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Trust, (int)ReactionType.Min] = 2.0f;
        reactionMatrix[(int)SkillLevel.Elite, (int)ReactionTo.Trust, (int)ReactionType.Max] = 5;


        // A nonzero global basic skill gives the FIXED row one constant delay for every action.
        // Zero gives each action its own random whole-second delay instead.
        if (GlobalVar.basicAISkill != 0)
        {
            // Turing and Brawl modes replace the scaled value with 3 seconds for all five actions.
            if (GlobalVar.isTuring || GlobalVar.isBrawl)
                basicAISkillManip = 3;

            // Min equals Max, so Random.Range returns exactly that value and a FIXED faction acts
            // on a steady beat.
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Standard, (int)ReactionType.Min] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Standard, (int)ReactionType.Max] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Research, (int)ReactionType.Min] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Research, (int)ReactionType.Max] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Units, (int)ReactionType.Min] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Units, (int)ReactionType.Max] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Trust, (int)ReactionType.Min] = basicAISkillManip;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Trust, (int)ReactionType.Max] = basicAISkillManip;
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so each draw is a whole number from 4
            // to 15 seconds. The draws happen once per game start, so every faction on the FIXED
            // row shares the same five delays.
            int reactionTime = UnityEngine.Random.Range(4, 16);

            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Standard, (int)ReactionType.Min] = reactionTime;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Standard, (int)ReactionType.Max] = reactionTime;

            // A separate draw for Research, independent of the Standard one. Upgrading, Units and
            // Trust likewise each get their own draw.
            reactionTime = UnityEngine.Random.Range(4, 16);

            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Research, (int)ReactionType.Min] = reactionTime;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Research, (int)ReactionType.Max] = reactionTime;

            reactionTime = UnityEngine.Random.Range(4, 16);

            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Upgrading, (int)ReactionType.Min] = reactionTime;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Upgrading, (int)ReactionType.Max] = reactionTime;

            reactionTime = UnityEngine.Random.Range(4, 16);

            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Units, (int)ReactionType.Min] = reactionTime;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Units, (int)ReactionType.Max] = reactionTime;

            reactionTime = UnityEngine.Random.Range(4, 16);

            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Trust, (int)ReactionType.Min] = reactionTime;
            reactionMatrix[(int)SkillLevel.FIXED, (int)ReactionTo.Trust, (int)ReactionType.Max] = reactionTime;
        }
    }

    /// <summary>
    /// Per-frame driver. After the map-count pass it walks factions from 1 upward. For each living
    /// AI faction it runs a decision pass only when the Standard timer is below 0, then always
    /// advances research and decrements all five timers.
    /// </summary>
    void Update()
    {
        // Counting pass for the map totals used by Decide_Research. It reruns on any frame where
        // totalNonSmallPlanets is still 0.
        if (totalNonSmallPlanets == 0)
        {
            // Starts at index 0, which holds null. The Planet[i] truth test skips it, along with
            // any id whose object was not found.
            for (int i = 0; i < Planet.Length; i++)
            {
                // Planets whose PlanetScript id is 0 are left out of both totals.
                if (Planet[i] && Planet[i].GetComponent<PlanetScript>().id != 0)
                {
                    // Counts every planet not of Small size, whoever owns it. Decide_Research
                    // divides by this count times the alive-faction share to rate shield research.
                    if (Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                        totalNonSmallPlanets++;
                    // Adds up the lengths of the counted planets' connection lists. This is the
                    // map-wide figure that the WarpDrive weight divides a faction's connection
                    // count by.
                    totalConnections += Planet[i].GetComponent<PlanetScript>().connections.Count;
                }

            }
        }

        // GameScript holds the shared faction records. Every decision below reads and writes them
        // through GS.faction[index].
        GameScript GS = gameObject.GetComponent<GameScript>();
        // Faction numbers start at 1. The branches below test planet and ship ownership against 0
        // separately from real factions.
        for (int k = 1; k < (int)GlobalVar.Faction.Total; k++)
        {
            // Human-controlled and eliminated factions skip decisions, research progress and timer
            // countdown alike.
            if (GS.faction[k].isAlive && !GS.faction[k].isPlayer)
            {
                // The Standard timer gates the whole decision pass for this faction, so the switch
                // below runs at most once per expiry.
                if (ReactionTimer[k,(int)ReactionTo.Standard] < 0)
                {
                    // Redrawn before any decision, so the next pass comes one full delay later,
                    // for example 3.0 to 3.6 seconds for a Pro faction.
                    ReactionTimer[k, (int)ReactionTo.Standard] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Standard, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Standard, (int)ReactionType.Max]);

                    // Rank by military power: 1 plus the number of other factions with higher
                    // militaryPower. Only the fuzzy branches count it up. For example, two
                    // stronger factions give 3, and a worse rank raises the aggressive weight.
                    int powerRank = 1;

                    // Each AI type has its own case. A type with no case falls to default and only
                    // gets the research and timer steps after the switch.
                    switch (GS.faction[k].AIType)
                    {
                        // Simple rule-based style: acts on every Standard expiry with no
                        // per-action timers. It chooses research, retypes planets and moves units,
                        // with no trust or alliance logic.
                        case GlobalVar.AIType.S_RuleBase:
                            //1. Research Decisions 
                            if (GS.faction[k].currentResearch == ResearchInfo.ResearchType.Total)
                            {
                                // ResearchType.Total stands for "no active research". A choice is
                                // made only after the previous research has finished and been
                                // cleared to Total further down.
                                Decide_Research(GlobalVar.AIType.S_RuleBase, k, GS);
                            }


                            // Walks every planet id and reads Planet[i] for each, so every id from
                            // 1 to the array end needs a found object.
                            for (int i = 1; i < Planet.Length; i++)
                            {
                                // Only planets owned by the acting faction are retyped or send
                                // units.
                                if (Planet[i].GetComponent<PlanetScript>().ownedBy == k)
                                {
                                    //2. Pick Planet Type
                                    if (Planet[i].GetComponent<PlanetScript>().units >= upgradeCost)
                                    {
                                        // True when any connected planet belongs to a faction
                                        // other than this one and other than 0. Each planet's name
                                        // is split at '_' and its id text compared with the
                                        // connection number, so connection 7 matches the object
                                        // named "7_Planet". Every planet is scanned for each
                                        // connection.
                                        bool needsAggressive = false;
                                        for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().connections.Count; x++)
                                        {
                                            for (int y = 1; y < Planet.Length; y++)
                                            {
                                                // The same name comparison gives needsAggressive
                                                // from any single matching neighbour. Later matches
                                                // change nothing once it is true.
                                                if (Planet[y].name.Split('_')[0] == Planet[i].GetComponent<PlanetScript>().connections[x].ToString() && Planet[y].GetComponent<PlanetScript>().ownedBy != k && Planet[y].GetComponent<PlanetScript>().ownedBy != 0)
                                                {
                                                    needsAggressive = true;
                                                }
                                            }
                                        }
                                        // Facing another faction, there are two cases. With
                                        // PlanetShields at level 5 or more on a non-Small planet,
                                        // it goes Defensive until shields reach max_Shields, then
                                        // Balanced. Otherwise it goes Aggressive. Each ChangeType
                                        // call is skipped when the planet already has that type.
                                        if (needsAggressive)
                                        {
                                            if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] >= 5 && Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().shields < Planet[i].GetComponent<PlanetScript>().max_Shields)
                                                {
                                                    if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Defensive)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Defensive);
                                                }
                                                else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                            }
                                            else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                            {
                                                Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                            }
                                        }
                                        else if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] < 5)
                                        {
                                            if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Research)
                                                Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Research);
                                        }
                                        else
                                        {
                                            // True when some other faction has militaryPower above
                                            // this faction's power minus twice upgradeCost, or
                                            // owns at least as many worlds. The !matchedByAnother
                                            // guard stops further updates, so the first match
                                            // sticks. Example: own power 100 and upgradeCost 20
                                            // give a threshold of 60, so a faction at 61 matches.
                                            bool matchedByAnother = false;
                                            for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                            {
                                                if (!matchedByAnother)
                                                {
                                                    if (x != k && ((GS.faction[x].militaryPower > GS.faction[k].militaryPower - (upgradeCost * 2)) || (GS.faction[x].ownedWorlds >= GS.faction[k].ownedWorlds)))
                                                    {
                                                        matchedByAnother = true;
                                                    }
                                                    else
                                                    {
                                                        matchedByAnother = false;
                                                    }
                                                }
                                            }
                                            // A matching competitor pushes the planet to
                                            // Aggressive; a clear lead over everyone leaves it
                                            // Balanced.
                                            if (matchedByAnother)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                            }
                                            else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                        }
                                    }

                                    //3. Unit Movement
                                    if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0)
                                    {
                                        // Unit movement needs WarpDrive at level 1 or more.
                                        // needsTransfer turns true when any listed ship here is
                                        // owned by anyone but this faction, owner 0 included.
                                        // Destroyed entries fail the truth test. A ship's owner
                                        // and units come from the ShipScript on its first child.
                                        bool needsTransfer = false;
                                        if (Planet[i].GetComponent<PlanetScript>().ship.Count != 0)
                                        {
                                            float enemyForce = 0;
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().ship.Count; x++)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                {
                                                    needsTransfer = true;
                                                    // Total units of those ships, the strength this
                                                    // planet is measured against.
                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                }
                                            }
                                            if (needsTransfer)
                                            {
                                                // Only a planet with fewer units than those ships
                                                // gets help. Otherwise needsTransfer is cleared
                                                // below so the attack step still runs this pass.
                                                if (Planet[i].GetComponent<PlanetScript>().units < enemyForce)
                                                {
                                                    // A neighbour can help when this faction owns it and
                                                    // 1.1 times the two planets' combined units beats
                                                    // the hostile total. For example, 40 and 30 units
                                                    // give 44 + 33 = 77 against 75.
                                                    for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                                    {
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k && (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units * 1.1f) + (Planet[i].GetComponent<PlanetScript>().units * 1.1f) > enemyForce)
                                                        {
                                                            // Responds once per hostile ship owned by a faction
                                                            // other than 0, so several sends can be issued to or
                                                            // from the same neighbour in one pass.
                                                            for (int y = 0; y < Planet[i].GetComponent<PlanetScript>().ship.Count; y++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[y] && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != 0)
                                                                {
                                                                    // If the hostile ship is nearer this planet than the
                                                                    // neighbour is, the neighbour's units are pulled in,
                                                                    // unless this planet is already retreating.
                                                                    // Otherwise this planet sends to the neighbour and
                                                                    // is flagged retreating. These calls pass the
                                                                    // sending planet first and the destination second.
                                                                    if (Vector3.Distance(Planet[i].GetComponent<PlanetScript>().ship[y].transform.position, Planet[i].transform.position) < Vector3.Distance(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].transform.position, Planet[i].transform.position))
                                                                    {
                                                                        if (!Planet[i].GetComponent<PlanetScript>().retreating)
                                                                            Planet[i].GetComponent<PlanetScript>().SpawnShip(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], Planet[i]);
                                                                    }
                                                                    else
                                                                    {
                                                                        // Retreat send. The retreating flag set next blocks
                                                                        // further pull-ins to this planet, and the
                                                                        // independent send steps skip planets with it when
                                                                        // choosing a destination.
                                                                        Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]);
                                                                        Planet[i].GetComponent<PlanetScript>().retreating = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The planet can hold on its own units, so the
                                                    // attack and independent steps below run this pass.
                                                    needsTransfer = false;
                                                }
                                            }
                                        }
                                        //3.2 Attacking
                                        if (!needsTransfer)
                                        {
                                            // Attack step. isEnemyConnection records whether any
                                            // neighbour is not owned by this faction. A planet
                                            // whose neighbours are all its own goes to the
                                            // independent send instead.
                                            bool isEnemyConnection = false;
                                            for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                {
                                                    isEnemyConnection = true;
                                                    // Neighbour with owner 0. It is sized by the ships
                                                    // listed there, counting only those owned by neither
                                                    // this faction nor its ally.
                                                    if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == 0)
                                                    {
                                                        bool enemyNearby = false;
                                                        float enemyForce = 0;
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count != 0)
                                                        {
                                                            for (int x = 0; x < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count; x++)
                                                            {
                                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != GS.faction[k].ally)
                                                                {
                                                                    enemyNearby = true;
                                                                    enemyForce += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                                }
                                                            }
                                                        }
                                                        if (enemyNearby)
                                                        {
                                                            // Attack only when this planet's units exceed those
                                                            // ships. GetPercent turns the two forces into a send
                                                            // percentage.
                                                            if (Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                                            {
                                                                Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], GetPercent(Planet[i], enemyForce, Planet[i].GetComponent<PlanetScript>().units));
                                                            }
                                                        }
                                                        else if (!enemyNearby && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count == 0)
                                                        {
                                                            // No ships at the empty neighbour, so a roll
                                                            // decides. chance is the faction's Units ceiling ×
                                                            // 10 / 3, so Gamer's 30 gives 100 and Elite's 4.43
                                                            // gives about 14.8.
                                                            float chance = reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max] * 10 / 3.0f;
                                                            float Exploration = UnityEngine.Random.Range(0, chance);
                                                            // Above 1 with at least 11 units, SpawnShip gets a
                                                            // third argument of 10. Below 1, the default send is
                                                            // used. Exactly 1, or above 1 with fewer than 11
                                                            // units, sends nothing. The default send therefore
                                                            // happens on about 1 roll in chance.
                                                            if (Exploration > 1 && Planet[i].GetComponent<PlanetScript>().units >= 11)
                                                            {
                                                                Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], 10);
                                                            }
                                                            else if (Exploration < 1)
                                                            {
                                                                Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]);
                                                            }
                                                        }
                                                    }
                                                    else if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                    {
                                                        // Needs units at least equal to the target's units
                                                        // plus shields. For example, 50 units may attack 30
                                                        // units with 15 shields.
                                                        if (Planet[i].GetComponent<PlanetScript>().units >= Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields)
                                                        {
                                                            // Before committing, tally ships at this planet not
                                                            // owned by this faction, counting ally and owner-0
                                                            // ships too, to see whether the planet is under
                                                            // pressure.
                                                            bool enemyNearby = false;
                                                            float enemyForce = 0;
                                                            for (int x = 0; x <= Planet[i].GetComponent<PlanetScript>().ship.Count - 1; x++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                                {
                                                                    enemyNearby = true;
                                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                                }
                                                            }
                                                            // Go ahead when no such ships are there or this
                                                            // planet's units still exceed their total.
                                                            if (!enemyNearby || Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                                            {
                                                                // Planets of the current ally are never attacked.
                                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                                {
                                                                    GameObject target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                                    // friendlyForce totals this faction's ships already
                                                                    // listed at the target.
                                                                    float friendlyForce = 0;
                                                                    for (int y = 0; y < target.GetComponent<PlanetScript>().ship.Count; y++)
                                                                    {
                                                                        if (target.GetComponent<PlanetScript>().ship[y] && target.GetComponent<PlanetScript>().ship[y].gameObject.transform.GetChild(0).GetComponent<ShipScript>().ownedBy == k)
                                                                        {
                                                                            friendlyForce += target.GetComponent<PlanetScript>().ship[y].gameObject.transform.GetChild(0).GetComponent<ShipScript>().units;
                                                                        }
                                                                    }
                                                                    // If this faction already has ships at the target,
                                                                    // more are sent only while those ships fall short of
                                                                    // the target's units plus shields. With none there,
                                                                    // the send goes ahead.
                                                                    if (friendlyForce != 0)
                                                                    {
                                                                        if (friendlyForce < target.GetComponent<PlanetScript>().units + target.GetComponent<PlanetScript>().shields)
                                                                        {
                                                                            // The size comes from GetPercent, with the target's
                                                                            // units plus shields as the force to beat and this
                                                                            // planet's units as the supply.
                                                                            Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], target, GetPercent(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units));
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], target, GetPercent(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units));
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count != 0)
                                                    {
                                                        float enemyForce = 0;
                                                        for (int x = 0; x < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count; x++)
                                                        {
                                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                            {
                                                                enemyForce += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                            }
                                                        }
                                                        if (enemyForce != 0 && Planet[i].GetComponent<PlanetScript>().units > enemyForce && !Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().retreating && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                        {
                                                            Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], GetPercent(Planet[i], enemyForce, Planet[i].GetComponent<PlanetScript>().units));
                                                        }
                                                    }
                                                }
                                            }
                                            //3.3 Independent Send
                                            if (!isEnemyConnection)
                                            {
                                                // Independent send for planets with no neighbour
                                                // owned by anyone else. It waits until the planet's
                                                // autoTimer reaches 0.
                                                if (Planet[i].GetComponent<PlanetScript>().autoTimer <= 0)
                                                {

                                                    // Picks the connected planet (c_go) with the highest
                                                    // needHelp that is above both 0 and this planet's
                                                    // own needHelp. On a tie the first one found is
                                                    // kept.
                                                    GameObject request = null;
                                                    int highest = 0;
                                                    foreach (GameObject connection in Planet[i].GetComponent<PlanetScript>().c_go)
                                                    {
                                                        if (connection.GetComponent<PlanetScript>().needHelp > Planet[i].GetComponent<PlanetScript>().needHelp && connection.GetComponent<PlanetScript>().needHelp > highest)
                                                        {
                                                            highest = connection.GetComponent<PlanetScript>().needHelp;
                                                            request = connection;
                                                        }
                                                    }
                                                    // A needy neighbour that is not retreating becomes
                                                    // this planet's route, stored by id. No units are
                                                    // sent here directly.
                                                    if (request)
                                                    {
                                                        if (!request.GetComponent<PlanetScript>().retreating)
                                                        {
                                                            Planet[i].GetComponent<PlanetScript>().route = request.GetComponent<PlanetScript>().id;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With no needy neighbour, one connection is picked
                                                        // uniformly from index 0 to Count − 1. It gets a
                                                        // default send unless it is retreating or marked a
                                                        // dead end.
                                                        int randomConnection = UnityEngine.Random.Range(0, Planet[i].GetComponent<PlanetScript>().connections.Count);

                                                        if (!Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().retreating && !Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().isDeadend)
                                                        {
                                                            Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]]);
                                                        }
                                                    }

                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            break;
                        // Advanced rule-based style. Retype and movement rules match the simple
                        // branch, with these differences: each action waits on its own timer, and
                        // Units timers are redrawn only after a successful send. Attacks can be
                        // redirected by trust, and a trust and alliance phase runs for each owned
                        // planet.
                        case GlobalVar.AIType.A_RuleBase:
                            //1. Decide Research
                            if (GS.faction[k].currentResearch == ResearchInfo.ResearchType.Total)
                            {
                                // Research choice waits on its own timer in addition to there
                                // being no active research.
                                if (ReactionTimer[k, (int)ReactionTo.Research] < 0)
                                {
                                    // The Research timer is redrawn before the choice is made, so
                                    // at most one attempt is made per Research window.
                                    ReactionTimer[k, (int)ReactionTo.Research] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Max]);
                                    Decide_Research(GlobalVar.AIType.A_RuleBase, k, GS);
                                }
                            }

                            for (int i = 1; i < Planet.Length; i++)
                            {
                                if (Planet[i].GetComponent<PlanetScript>().ownedBy == k)
                                {
                                    //2. Pick Planet Type
                                    if (ReactionTimer[k, (int)ReactionTo.Upgrading] < 0)
                                    {
                                        // One Upgrading timer serves all of the faction's planets.
                                        // It is redrawn at the first owned planet reached, before
                                        // the unit check. So at most one planet per expiry, the
                                        // lowest-id owned one, gets a retype check, and the expiry
                                        // is used up even when that planet has too few units.
                                        ReactionTimer[k, (int)ReactionTo.Upgrading] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Max]);
                                        if (Planet[i].GetComponent<PlanetScript>().units >= upgradeCost)
                                        {
                                            // Same hostile-neighbour test as the simple branch,
                                            // matching neighbours by the id prefix of their names.
                                            bool needsAggressive = false;
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().connections.Count; x++)
                                            {
                                                for (int y = 1; y < Planet.Length; y++)
                                                {
                                                    if (Planet[y].name.Split('_')[0] == Planet[i].GetComponent<PlanetScript>().connections[x].ToString() && Planet[y].GetComponent<PlanetScript>().ownedBy != k && Planet[y].GetComponent<PlanetScript>().ownedBy != 0)
                                                    {
                                                        needsAggressive = true;
                                                    }
                                                }
                                            }
                                            // Same outcome table as the simple branch. With
                                            // shields level 5 or more it goes Defensive until
                                            // full, then Balanced; otherwise Aggressive. Research
                                            // while ShipConstruction is below 5. Otherwise
                                            // Aggressive or Balanced by the competitor check.
                                            if (needsAggressive)
                                            {
                                                if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] >= 5 && Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                                                {
                                                    if (Planet[i].GetComponent<PlanetScript>().shields < Planet[i].GetComponent<PlanetScript>().max_Shields)
                                                    {
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Defensive)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Defensive);
                                                    }
                                                    else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                                }
                                                else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                {
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                                }
                                            }
                                            else if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] < 5)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Research)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Research);
                                            }
                                            else
                                            {
                                                // Competitor check identical to the simple branch:
                                                // the first other faction close in power or world
                                                // count sets the flag for good.
                                                bool matchedByAnother = false;
                                                for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                                {
                                                    if (!matchedByAnother)
                                                    {
                                                        if (x != k && ((GS.faction[x].militaryPower > GS.faction[k].militaryPower - (upgradeCost * 2)) || (GS.faction[x].ownedWorlds >= GS.faction[k].ownedWorlds)))
                                                        {
                                                            matchedByAnother = true;
                                                        }
                                                        else
                                                        {
                                                            matchedByAnother = false;
                                                        }
                                                    }
                                                }
                                                // The competitor outcome is the same as in the
                                                // simple branch: Aggressive against a close rival,
                                                // Balanced with a clear lead.
                                                if (matchedByAnother)
                                                {
                                                    if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                                }
                                                else if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                            }
                                        }
                                    }

                                    //3. Unit Movement
                                    if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0)
                                    {
                                        // Unit movement has no timer to enter. Each send inside
                                        // checks the Units timer and redraws it only when
                                        // SpawnShip returns true, so a refused send can be retried
                                        // on the next pass.
                                        bool needsTransfer = false;
                                        if (Planet[i].GetComponent<PlanetScript>().ship.Count != 0)
                                        {
                                            float enemyForce = 0;
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().ship.Count; x++)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                {
                                                    needsTransfer = true;
                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                }
                                            }
                                            if (needsTransfer)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().units < enemyForce)
                                                {
                                                    for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                                    {
                                                        // Same 1.1 combined-strength test as the simple
                                                        // branch picks a neighbour able to help.
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k && (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units * 1.1f) + (Planet[i].GetComponent<PlanetScript>().units * 1.1f) > enemyForce)
                                                        {
                                                            for (int y = 0; y < Planet[i].GetComponent<PlanetScript>().ship.Count; y++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[y] && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != 0)
                                                                {
                                                                    if (Vector3.Distance(Planet[i].GetComponent<PlanetScript>().ship[y].transform.position, Planet[i].transform.position) < Vector3.Distance(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].transform.position, Planet[i].transform.position))
                                                                    {
                                                                        // A pull-in needs this planet not to be retreating
                                                                        // and the Units timer to have run out.
                                                                        if (!Planet[i].GetComponent<PlanetScript>().retreating && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                        {
                                                                            if (Planet[i].GetComponent<PlanetScript>().SpawnShip(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], Planet[i]))
                                                                                ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                        }
                                                                    }
                                                                    else if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                    {
                                                                        // Retreat send. The retreating flag is set whenever
                                                                        // the timer allowed the attempt, whether or not
                                                                        // SpawnShip succeeded.
                                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]))
                                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                        Planet[i].GetComponent<PlanetScript>().retreating = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    needsTransfer = false;
                                                }
                                            }
                                        }
                                        //3.2 Attacking
                                        if (!needsTransfer)
                                        {
                                            // Attack step, entered only when no transfer is
                                            // pending.
                                            bool isEnemyConnection = false;
                                            for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                {
                                                    isEnemyConnection = true;
                                                    if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == 0)
                                                    {
                                                        bool enemyNearby = false;
                                                        float enemyForce = 0;
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count != 0)
                                                        {
                                                            for (int x = 0; x < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count; x++)
                                                            {
                                                                // Ally ships at a neighbour with owner 0 are ignored
                                                                // when sizing the opposition there.
                                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != GS.faction[k].ally)
                                                                {
                                                                    enemyNearby = true;
                                                                    enemyForce += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                                }
                                                            }
                                                        }
                                                        if (enemyNearby)
                                                        {
                                                            // Both the force comparison and the Units timer must
                                                            // pass. The timer is redrawn only on a successful
                                                            // send.
                                                            if (Planet[i].GetComponent<PlanetScript>().units > enemyForce && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                            {
                                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], GetPercent(Planet[i], enemyForce, Planet[i].GetComponent<PlanetScript>().units)))
                                                                    ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                            }
                                                        }
                                                        else if (!enemyNearby && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count == 0)
                                                        {
                                                            // Same exploration roll as the simple branch. Each
                                                            // of its two sends also waits on the Units timer.
                                                            float chance = reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max] * 10 / 3.0f;
                                                            float Exploration = UnityEngine.Random.Range(0, chance);
                                                            if (Exploration > 1 && Planet[i].GetComponent<PlanetScript>().units >= 11)
                                                            {
                                                                if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                {
                                                                    if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], 10))
                                                                        ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                }
                                                            }
                                                            else if (Exploration < 1 && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                            {
                                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]))
                                                                    ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                            }
                                                        }
                                                    }
                                                    else if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                    {
                                                        // Same units-plus-shields threshold against a
                                                        // neighbour owned by another faction.
                                                        if (Planet[i].GetComponent<PlanetScript>().units >= Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields)
                                                        {
                                                            bool enemyNearby = false;
                                                            float enemyForce = 0;
                                                            for (int x = 0; x <= Planet[i].GetComponent<PlanetScript>().ship.Count - 1; x++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                                {
                                                                    enemyNearby = true;
                                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                                }
                                                            }
                                                            if (!enemyNearby || Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                                            {
                                                                // The Units timer is checked only after the pressure
                                                                // tally at this planet has passed.
                                                                if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                {
                                                                    if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                                    {
                                                                        // Retarget by trust. Any neighbour not owned by this
                                                                        // faction or its ally, whose owner is trusted less
                                                                        // than neighbour j's owner, replaces the target, and
                                                                        // the last such neighbour in connection order wins.
                                                                        // Example: trust 10 toward j's owner and −20 toward
                                                                        // x's owner make x the target. The send is still
                                                                        // sized from neighbour j's units and shields.
                                                                        GameObject target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                                        for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().connections.Count; x++)
                                                                        {
                                                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[x]].GetComponent<PlanetScript>().ownedBy != k && GS.faction[k].trust[Planet[Planet[i].GetComponent<PlanetScript>().connections[x]].GetComponent<PlanetScript>().ownedBy] < GS.faction[k].trust[Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy] && GS.faction[k].ally != Planet[Planet[i].GetComponent<PlanetScript>().connections[x]].GetComponent<PlanetScript>().ownedBy)
                                                                            {
                                                                                target = Planet[Planet[i].GetComponent<PlanetScript>().connections[x]];
                                                                            }
                                                                        }
                                                                        // The Units timer is redrawn only when this send
                                                                        // succeeds.
                                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], target, GetPercent(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units)))
                                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count != 0)
                                                    {
                                                        float enemyForce = 0;
                                                        for (int x = 0; x < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship.Count; x++)
                                                        {
                                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                            {
                                                                enemyForce += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                            }
                                                        }
                                                        if (enemyForce != 0 && Planet[i].GetComponent<PlanetScript>().units > enemyForce && !Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().retreating && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                        {
                                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], GetPercent(Planet[i], enemyForce, Planet[i].GetComponent<PlanetScript>().units)))
                                                                ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                        }
                                                    }
                                                }
                                            }
                                            //3.3 Independent Send
                                            if (!isEnemyConnection)
                                            {
                                                // Independent send as in the simple branch. Neither
                                                // the route assignment nor the random send here
                                                // checks the Units timer.
                                                if (Planet[i].GetComponent<PlanetScript>().autoTimer <= 0)
                                                {

                                                    GameObject request = null;
                                                    int highest = 0;
                                                    foreach (GameObject connection in Planet[i].GetComponent<PlanetScript>().c_go)
                                                    {
                                                        if (connection.GetComponent<PlanetScript>().needHelp > Planet[i].GetComponent<PlanetScript>().needHelp && connection.GetComponent<PlanetScript>().needHelp > highest)
                                                        {
                                                            highest = connection.GetComponent<PlanetScript>().needHelp;
                                                            request = connection;
                                                        }
                                                    }
                                                    if (request)
                                                    {
                                                        if (!request.GetComponent<PlanetScript>().retreating)
                                                        {
                                                            Planet[i].GetComponent<PlanetScript>().route = request.GetComponent<PlanetScript>().id;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A uniform pick from index 0 to Count − 1 among
                                                        // this planet's connections, skipping retreating and
                                                        // dead-end planets as in the simple branch.
                                                        int randomConnection = UnityEngine.Random.Range(0, Planet[i].GetComponent<PlanetScript>().connections.Count);
                                                        if (!Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().retreating && !Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().isDeadend)
                                                        {
                                                            Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]]);
                                                        }
                                                    }

                                                }
                                            }

                                        }
                                    }
                                    // 4. Decide Treaty Alliance
                                    if (GlobalVar.aliveFactions > 3)
                                    {
                                        // The trust phase sits inside the planet loop, so this
                                        // block runs for each owned planet. The Trust timer limits
                                        // the full recalculation to the first owned planet after
                                        // each expiry. The alliance offers and the handling for
                                        // three or two factions run for every owned planet in the
                                        // pass.
                                        if (ReactionTimer[k, (int)ReactionTo.Trust] < 0)
                                        {
                                            // Redrawn first, for example 6 to 7.8 seconds for a
                                            // Pro faction.
                                            ReactionTimer[k, (int)ReactionTo.Trust] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Max]);

                                            // strongestEnemy starts at 0, so a faction must have
                                            // militaryPower above faction 0's entry to be picked.
                                            int strongestEnemy = 0;
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                // Every faction except the current rival gains
                                                // timeSinceAttacked / 100; for example, 300 adds 3.
                                                // This faction's entry for itself is included.
                                                if (f1 != GS.faction[k].rival)
                                                {
                                                    GS.faction[k].trust[f1] += GS.faction[k].timeSinceAttacked[f1] / 100;
                                                }

                                                if (k != f1)
                                                {
                                                    // A stronger faction loses trust by its power ratio
                                                    // × 0.1. For example, 90 against own 29 gives 90 /
                                                    // 30 × 0.1 = 0.3. An equal or weaker one gains 0.5.
                                                    // The +1 keeps the divisor nonzero when own power is
                                                    // 0.
                                                    if (GS.faction[k].militaryPower < GS.faction[f1].militaryPower)
                                                    {
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }

                                                    // The same rule for worlds: 12 against own 4 costs
                                                    // 12 / 4 × 0.1 = 0.3, otherwise +0.5. This division
                                                    // has no +1.
                                                    if (GS.faction[k].ownedWorlds < GS.faction[f1].ownedWorlds)
                                                    {
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }
                                                    // The x loop repeats one comparison that does not
                                                    // depend on x, so it acts as a running maximum.
                                                    // strongestEnemy ends as the other faction with the
                                                    // highest militaryPower, with the earlier index
                                                    // winning ties.
                                                    for (int x = 0; x < (int)GlobalVar.Faction.Total; x++)
                                                    {
                                                        if (f1 != x && GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                                        {
                                                            strongestEnemy = f1;
                                                        }
                                                    }
                                                }
                                            }
                                            // Unless it is the ally, the strongest faction loses
                                            // trust by its power ratio scaled by frame time and
                                            // game speed, and being the desired ally halves the
                                            // loss. Example: a ratio of 2 at deltaTime 0.02 and
                                            // speed 1 costs 0.04, or 0.02 if it is the desired
                                            // ally.
                                            if (strongestEnemy != 0 && strongestEnemy != GS.faction[k].ally)
                                            {
                                                if (strongestEnemy == GS.faction[k].desiredAlly)
                                                {
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.5f * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                                else
                                                {
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                            }


                                            // Factions that named this one their rival lose 0.5
                                            // trust toward it.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != k && GS.faction[f1].rival == k)
                                                {
                                                    GS.faction[f1].trust[k] -= 0.5f;
                                                }
                                            }
                                            // 99 is the value meaning "no ally". A current ally
                                            // gets the timeSinceAttacked / 100 bonus again, on top
                                            // of the one above unless it is also the rival.
                                            if (GS.faction[k].ally != 99)
                                            {
                                                GS.faction[k].trust[GS.faction[k].ally] += GS.faction[k].timeSinceAttacked[GS.faction[k].ally] / 100;
                                            }

                                            // rival 0 means none. The rival loses 0.5. Factions
                                            // with the same rival gain 2.5, and factions allied to
                                            // the rival lose 2.5, scanning from index 0 upward.
                                            if (GS.faction[k].rival != 0)
                                            {
                                                GS.faction[k].trust[GS.faction[k].rival] -= 0.5f;
                                                for (int y = 0; y < (int)GlobalVar.Faction.Total; y++)
                                                {
                                                    if (k != y)
                                                    {
                                                        if (GS.faction[k].rival == GS.faction[y].rival)
                                                        {
                                                            GS.faction[k].trust[y] += 2.5f;
                                                        }

                                                        if (GS.faction[k].rival == GS.faction[y].ally)
                                                        {
                                                            GS.faction[k].trust[y] -= 2.5f;
                                                        }
                                                    }
                                                }
                                            }


                                            // Clamps trust to −500…500 after all of this pass's
                                            // changes. Values are bounded between passes, not
                                            // during the adjustments above.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (GS.faction[k].trust[f1] > 500)
                                                {
                                                    GS.faction[k].trust[f1] = 500;
                                                }
                                                else if (GS.faction[k].trust[f1] < -500)
                                                {
                                                    GS.faction[k].trust[f1] = -500;
                                                }
                                            }

                                            // Builds the desire terms for each other faction. Next
                                            // to each rule are its worked numbers.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                // Cleared for every index, including this faction's
                                                // own, whose list then stays empty.
                                                desireValues[f1].Clear();
                                                if (f1 != k)
                                                {

                                                    // Power ratio of the candidate over own power + 1.
                                                    // Above 2.5 it is negated, so 300 against own 99
                                                    // gives 3 and then −3, making a much stronger
                                                    // partner undesirable.
                                                    float dVal = GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1);
                                                    if (dVal > 2.5f)
                                                    {
                                                        dVal = -dVal;
                                                    }
                                                    desireValues[f1].Add(dVal);
                                                    // Research-rate ratio. For example, 6 against own 5
                                                    // adds 1.2, so a faster researcher scores higher.
                                                    float dVal2 = GS.faction[f1].researchRate / GS.faction[k].researchRate;
                                                    desireValues[f1].Add(dVal2);
                                                    // World ratio as a float. For example, 4 worlds
                                                    // against own 5 adds 0.8.
                                                    float dVal3 = ((float)GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds);
                                                    desireValues[f1].Add(dVal3);
                                                    // This faction's trust toward the candidate, divided
                                                    // by 10. For example, 40 adds 4, and the clamp
                                                    // limits this term to ±50.
                                                    float dVal4 = (GS.faction[k].trust[f1] / 10);
                                                    desireValues[f1].Add(dVal4);
                                                    // The current rival costs 20, and the candidate's
                                                    // own alliance adds one more term: −10 if allied
                                                    // elsewhere, +5 if allied to this faction, +2.5 if
                                                    // unallied.
                                                    if (GS.faction[k].rival == f1)
                                                    {
                                                        desireValues[f1].Add(-20);
                                                    }
                                                    // Example total for an unallied candidate: 1.5 + 1.2
                                                    // + 0.8 + 4 + 2.5 = 10.
                                                    if (GS.faction[f1].ally != 99 && GS.faction[f1].ally != k)
                                                    {
                                                        desireValues[f1].Add(-10);
                                                    }
                                                    else if (GS.faction[f1].ally == k)
                                                        desireValues[f1].Add(5);
                                                    else if (GS.faction[f1].ally == 99)
                                                        desireValues[f1].Add(2.5f);

                                                }
                                            }
                                            // Sums the terms into AI_allyDesire. Own entry is 0
                                            // and dead factions are −100, so they lose out to any
                                            // living candidate scoring above −100.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                GS.faction[k].AI_allyDesire[f1] = 0;
                                                if (f1 != k)
                                                {
                                                    for (int x = 0; x < desireValues[f1].Count; x++)
                                                    {
                                                        GS.faction[k].AI_allyDesire[f1] += desireValues[f1][x];
                                                    }
                                                }
                                                // Applied after the sum, so a dead faction's −100
                                                // replaces any score it would otherwise have had.
                                                if (!GS.faction[f1].isAlive)
                                                    GS.faction[k].AI_allyDesire[f1] = -100;
                                            }

                                            // A running maximum that starts from the current
                                            // desiredAlly. It moves only to a faction with
                                            // strictly higher desire, with the lower index winning
                                            // ties.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != k && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] < GS.faction[k].AI_allyDesire[f1])
                                                    GS.faction[k].desiredAlly = f1;
                                            }

                                            // Rival re-pick once rivalCooldown is below 0.
                                            // Starting from faction 1, or 2 when this is faction
                                            // 1, it keeps the least trusted other faction, with
                                            // the earlier index winning ties. For example, trust
                                            // 30, −40 and −10 toward factions 1 to 3 picks faction
                                            // 2.
                                            if (GS.faction[k].rivalCooldown < 0)
                                            {
                                                int current = GS.faction[k].rival;
                                                int potential;
                                                if (k != 1)
                                                {
                                                    potential = 1;
                                                }
                                                else
                                                {
                                                    potential = 2;
                                                }

                                                // A candidate replaces potential only with strictly
                                                // lower trust.
                                                for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                                {
                                                    if (x != k && x != potential && GS.faction[k].trust[potential] > GS.faction[k].trust[x])
                                                    {
                                                        potential = x;
                                                    }
                                                }

                                                // Only a change resets the cooldown from
                                                // o_rivalCooldown and pushes a notice in this
                                                // faction's colour.
                                                if (potential != current)
                                                {
                                                    GS.faction[k].rival = potential;
                                                    GS.faction[k].rivalCooldown = GS.faction[k].o_rivalCooldown;
                                                    TempNotifications.Push(GS.faction[k].colour, GS.faction[k].name + " declares " + GS.faction[potential].name + " its Rival");
                                                }
                                            }
                                        }


                                        //5. Action Decisions
                                        if (GS.faction[k].allyCooldown < 0)
                                        {
                                            // Alliance offers once allyCooldown is below 0. With
                                            // no ally, offer to the desired ally. With an ally,
                                            // offer only when 80% of the desired ally's desire
                                            // still beats the ally's, for example 20 × 0.8 = 16
                                            // against 15. This point is reached for every owned
                                            // planet.
                                            if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].ally == 99)
                                            {
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                            else if (GS.faction[k].ally != 99 && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] * 0.8f > GS.faction[k].AI_allyDesire[GS.faction[k].ally])
                                            {
                                                // Offer_Peace is asked to make the switch. Whether
                                                // the current alliance ends is left to that call.
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 3)
                                    {
                                        // Three factions left. The strongest by militaryPower,
                                        // this faction included, gets trust −500 unless it is this
                                        // faction. Every other living faction is set to mutual
                                        // trust 250.
                                        int strongestEnemy = 0;
                                        for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                        {
                                            if (GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                            {
                                                strongestEnemy = f1;
                                            }
                                        }
                                        // Leading factions skip the −500, so the strongest faction
                                        // never marks itself.
                                        if (strongestEnemy != k)
                                            GS.faction[k].trust[strongestEnemy] = -500;

                                        // Writes both directions, so the two weaker living
                                        // factions trust each other at 250 whichever of them runs
                                        // first.
                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive && x != k && x != strongestEnemy)
                                            {
                                                GS.faction[k].trust[x] = 250;
                                                GS.faction[x].trust[k] = 250;
                                            }
                                        }

                                        // Offer to the desired ally while trust toward it is
                                        // positive. At zero or below, ally is set to 99 directly,
                                        // without Break_Alliance. desiredAlly is not recomputed in
                                        // this case.
                                        if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].trust[GS.faction[k].desiredAlly] > 0)
                                        {
                                            GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                        }
                                        else if (GS.faction[k].trust[GS.faction[k].desiredAlly] <= 0)
                                        {
                                            // Clears only this faction's ally field. The former
                                            // ally's record is left as it is.
                                            GS.faction[k].ally = 99;
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 2)
                                    {
                                        // Two factions left. Every living faction's trust toward
                                        // all factions is set to −500, which trips the break check
                                        // below for any remaining alliance.
                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive)
                                            {
                                                for (int y = 1; y < (int)GlobalVar.Faction.Total; y++)
                                                    GS.faction[x].trust[y] = -500;
                                            }
                                        }
                                    }
                                    // A faction whose trust in its ally is below −100 breaks the
                                    // alliance through GlobalFunctions.Break_Alliance. This is
                                    // checked for every owned planet on every pass.
                                    if (GS.faction[k].ally != 99 && GS.faction[k].trust[GS.faction[k].ally] < -100)
                                    {
                                        GlobalFunctions.Break_Alliance(GS, k, GS.faction[k].ally);
                                    }
                                }
                            }
                            break;
                        // Simple fuzzy style: no per-action timers and no trust phase. Planet
                        // retyping and unit movement come from fuzzy weights resolved by
                        // FuzzyMath.Defuzz.
                        case GlobalVar.AIType.S_FuzzyLogic:
                            // Counts the factions stronger than this one into powerRank. Rank 1
                            // means no other faction has higher militaryPower.
                            for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                            {
                                if (j != k && GS.faction[j].militaryPower > GS.faction[k].militaryPower)
                                    powerRank++;
                            }

                            // As in the simple rule-based branch, research is chosen on every pass
                            // that finds none active.
                            if (GS.faction[k].currentResearch == ResearchInfo.ResearchType.Total)
                            {
                                Decide_Research(GlobalVar.AIType.S_FuzzyLogic, k, GS);
                            }


                            for (int i = 1; i < Planet.Length; i++)
                            {
                                if (Planet[i].GetComponent<PlanetScript>().ownedBy == k)
                                {
                                    //2. Pick Planet Type
                                    if (Planet[i].GetComponent<PlanetScript>().units > upgradeCost)
                                    {
                                        // Retype weights: w1 Defensive, w2 Balanced, w3
                                        // Aggressive, w4 Research. The unit test above is strictly
                                        // greater than upgradeCost, unlike the rule-based ≥.
                                        float w1 = 0, w2 = 0, w3 = 0, w4 = 0;

                                        float fuzz = 0;

                                        // fuzz maps needHelp: 1000 or more gives 1, below 997
                                        // gives 0, and in between it is (needHelp − 997) / 2.5.
                                        // For example, 998 gives 0.4 and 999 gives 0.8.
                                        if (Planet[i].GetComponent<PlanetScript>().needHelp >= 1000)
                                            fuzz = 1;
                                        else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990 + 7)
                                            fuzz = 0;
                                        else
                                        {
                                            fuzz = (Planet[i].GetComponent<PlanetScript>().needHelp - (990 + 7)) / 2.5f;
                                            if (fuzz > 1)
                                                fuzz = 1;
                                        }

                                        // w1 blends fuzz with the PlanetShields level fraction.
                                        // For example, fuzz 0.4 and level 2 of 5 give 0.2 + 0.2 =
                                        // 0.4.
                                        w1 = (fuzz * 0.5f) + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel) * 0.5f;


                                        // No shield research, or a Small planet, rules out
                                        // Defensive.
                                        if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == 0 || Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                        {
                                            w1 = 0;
                                        }

                                        // w2 = 0.75 × shield fill + 0.25 × (1 − powerRank /
                                        // Faction.Total). For example, full shields at rank 1 with
                                        // a Total of 5 give 0.75 + 0.2 = 0.95.
                                        w2 = ((Planet[i].GetComponent<PlanetScript>().shields / Planet[i].GetComponent<PlanetScript>().max_Shields) * 0.75f) + ((1 - ((float)powerRank / (int)GlobalVar.Faction.Total)) * 0.25f);

                                        // Small planets never score Balanced.
                                        if (Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                        {
                                            w2 = 0;
                                        }

                                        // w3 grows with a worse rank and with ShipConstruction
                                        // progress. For example, rank 3 with a Total of 5 and
                                        // level 2 of 4 give 0.36 + 0.2 = 0.56.
                                        w3 = ((float)powerRank / (int)GlobalVar.Faction.Total) * 0.6f + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel) * 0.4f;

                                        // fuzz2 maps needHelp the other way: exactly 1000 gives 0,
                                        // below 990 gives 1, otherwise 1 − (needHelp − 990) / 10.
                                        // For example, 995 gives 0.5.
                                        float fuzz2 = 0;
                                        if (Planet[i].GetComponent<PlanetScript>().needHelp == 1000)
                                            fuzz2 = 0;
                                        else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990)
                                            fuzz2 = 1;
                                        else
                                            fuzz2 = 1 - ((Planet[i].GetComponent<PlanetScript>().needHelp - 990f) / 10f);

                                        // fuzz3 rewards a lead only for the top-ranked faction:
                                        // (own / strongest other − 1) × 1.75, capped at 1. For
                                        // example, 120 against 100 gives 0.35.
                                        float fuzz3 = 0;
                                        if (powerRank == 1)
                                        {
                                            int HighestEnemy = 0;
                                            for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                                            {
                                                if (j != k && GS.faction[j].militaryPower > GS.faction[HighestEnemy].militaryPower)
                                                    HighestEnemy = j;
                                            }
                                            // HighestEnemy starts at 0, so the divisor is the
                                            // highest militaryPower among the others, or faction
                                            // 0's when none is higher.
                                            fuzz3 = ((GS.faction[k].militaryPower / GS.faction[HighestEnemy].militaryPower) - 1) * 1.75f;
                                            if (fuzz3 > 1)
                                                fuzz3 = 1;
                                        }
                                        else
                                        {
                                            fuzz3 = 0;
                                        }

                                        // w4 = 0.3 fuzz2 + 0.7 fuzz3, so calm planets of a leading
                                        // faction lean toward Research.
                                        w4 = (fuzz2 * 0.3f) + (fuzz3 * 0.7f);


                                        // With PlanetShields, ShipConstruction, AutoDeploy and
                                        // WarpDrive all at MaxLevel, w4 is zeroed and the planet
                                        // is never turned to Research.
                                        if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                                            GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                                            GS.faction[k].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                                            GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                                        {
                                            w4 = 0;
                                        }


                                        // Research wins only when w4 is strictly above all three
                                        // others. The single & still evaluates to a plain AND of
                                        // the two comparisons.
                                        if (w4 > w3 & w4 > w1 && w4 > w2)
                                        {
                                            if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Research)
                                                Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Research);
                                        }
                                        else
                                        {
                                            // Defuzz turns the three weights into 0, 1 or 2 for
                                            // Defensive, Balanced or Aggressive. Any other result
                                            // is only logged.
                                            switch (FuzzyMath.Defuzz(w1, w2, w3))
                                            {
                                                case 0:
                                                    if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Defensive)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Defensive);
                                                    break;
                                                case 1:
                                                    if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                                    break;
                                                case 2:
                                                    if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                        Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                                    break;
                                                default:
                                                    Debug.Log("Error in Simple Fuzzy Upgrade Defuzz");
                                                    break;
                                            }
                                        }
                                    }

                                    //3. Unit Movement

                                    if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0)
                                    {
                                        // Movement weights: w1 defend (case 0), w2 redistribute
                                        // (case 1), w3 attack (case 2).
                                        float w1 = 0, w2 = 0, w3 = 0;
                                        bool needsDefense = false;
                                        float enemyForce = 0;
                                        // Hostile ships are any listed here that this faction does
                                        // not own.
                                        if (Planet[i].GetComponent<PlanetScript>().ship.Count != 0)
                                        {
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().ship.Count; x++)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                {
                                                    needsDefense = true;
                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                }
                                            }

                                        }
                                        if (needsDefense)
                                        {
                                            // Under pressure, w2 briefly holds a pressure score
                                            // before it is copied into w1 below.
                                            if (Planet[i].GetComponent<PlanetScript>().shields + Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                            {
                                                // If shields plus units can hold, the score is
                                                // enemyForce / shields. For example, 30 against 60
                                                // shields gives 0.5.
                                                w2 = enemyForce / Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            else
                                            {
                                                // If they cannot hold, the score is units /
                                                // enemyForce, so 20 units against 100 give 0.2 and a
                                                // badly outnumbered planet weighs defence lower.
                                                w2 = Planet[i].GetComponent<PlanetScript>().units / enemyForce;
                                            }
                                        }

                                        // adjacentHealth is 1 when any neighbour owned by another
                                        // nonzero faction has more units than this planet.
                                        float adjacentHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != 0 && Planet[i].GetComponent<PlanetScript>().units < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units)
                                            {
                                                adjacentHealth = 1;
                                            }
                                        }
                                        // With hostile ships, w1 takes the pressure score. Without
                                        // them, w1 is 0.5 next to a larger hostile neighbour and 0
                                        // otherwise. It is capped at 1.
                                        if (needsDefense)
                                            w1 = w2 * 1f;
                                        else
                                            w1 = adjacentHealth * 0.5f;
                                        if (w1 > 1)
                                            w1 = 1f;


                                        // w2 is recomputed as the share of neighbours this faction
                                        // owns.
                                        float percentAllied = 0;
                                        int allied = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k)
                                            {
                                                allied++;
                                            }
                                        }
                                        // For example, 3 owned out of 4 connections gives 0.75.
                                        percentAllied = (float)allied / Planet[i].GetComponent<PlanetScript>().connections.Count;

                                        w2 = percentAllied * 1;
                                        if (w2 > 1)
                                            w2 = 1f;

                                        // Target choice. A neighbour not owned by this faction,
                                        // with fewer units, qualifies when units / (units +
                                        // shields) − 1 is above the current attackStrength. The
                                        // stored attackStrength uses units alone. Example: 60
                                        // against 20 units and 10 shields passes with 1 and stores
                                        // 2, clamped to 1 below.
                                        GameObject target = null;
                                        float attackStrength = 0;
                                        float targetHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().units > Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units && Planet[i].GetComponent<PlanetScript>().units / (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields) - 1 > attackStrength)
                                            {
                                                target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                // The next candidate is compared against this stored
                                                // value, not against the shield-inclusive one that
                                                // let this target in.
                                                attackStrength = Planet[i].GetComponent<PlanetScript>().units / Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units - 1;
                                                targetHealth = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields;
                                            }
                                        }

                                        // Caps the attack term at 1 before it is blended into w3.
                                        if (attackStrength > 1)
                                            attackStrength = 1;
                                        float fuzz = 0;
                                        // fuzz compares this planet's units with the units on the
                                        // target's other neighbours not owned by this faction,
                                        // capped at 1.
                                        if (target)
                                        {
                                            float allyHealth = 0;
                                            for (int j = 0; j < target.GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                // This planet is excluded by object comparison, so
                                                // its units are not counted as opposition.
                                                if (Planet[target.GetComponent<PlanetScript>().connections[j]] != Planet[i] && Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k)
                                                {
                                                    allyHealth += Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            fuzz = Planet[i].GetComponent<PlanetScript>().units / allyHealth;
                                            if (fuzz > 1)
                                                fuzz = 1f;

                                            // Penalty setup: penaltyFactor starts at 1 and
                                            // reinforceMax at 0.
                                            float penaltyFactor = 1;
                                            float connectionHealth = 0;
                                            float reinforceMax = 0;
                                            for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && target != Planet[Planet[i].GetComponent<PlanetScript>().connections[j]])
                                                {
                                                    connectionHealth += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            // reinforceMax is how far the units on other
                                            // neighbours not owned by this faction exceed this
                                            // planet's shields.
                                            if (Planet[i].GetComponent<PlanetScript>().shields < connectionHealth)
                                            {
                                                reinforceMax = connectionHealth - Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            // w3 is halved when the surplus after beating the
                                            // target is under 90% of reinforceMax. Example:
                                            // shields 10 and 50 units nearby give 40, so the limit
                                            // is 36. With 60 units against a 30 target the surplus
                                            // is 30, so the penalty applies.
                                            if (Planet[i].GetComponent<PlanetScript>().units - (target.GetComponent<PlanetScript>().units + target.GetComponent<PlanetScript>().shields) < reinforceMax * 0.9f)
                                            {
                                                penaltyFactor = 0.5f;
                                            }

                                            // w3 = (0.75 attackStrength + 0.25 fuzz) × penalty. It
                                            // stays 0 when no target was found.
                                            w3 = ((attackStrength * 0.75f) + (fuzz * 0.25f)) * penaltyFactor;
                                        }

                                        // Defuzz picks one action per planet per pass.
                                        switch (FuzzyMath.Defuzz(w1, w2, w3))
                                        {
                                            case 0:
                                                // Defend only when hostile ships outnumber units
                                                // plus shields. The pull-in or retreat follows the
                                                // rule-based pattern.
                                                if (needsDefense && Planet[i].GetComponent<PlanetScript>().units + Planet[i].GetComponent<PlanetScript>().shields < enemyForce)
                                                {
                                                    for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                                    {
                                                        // The helper test uses 1.05 instead of the
                                                        // rule-based 1.1. For example, 40 and 30 units give
                                                        // 73.5, enough against 73.
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k && (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units * 1.05f) + (Planet[i].GetComponent<PlanetScript>().units * 1.05f) > enemyForce)
                                                        {
                                                            for (int y = 0; y < Planet[i].GetComponent<PlanetScript>().ship.Count; y++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[y] && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != 0)
                                                                {
                                                                    if (Vector3.Distance(Planet[i].GetComponent<PlanetScript>().ship[y].transform.position, Planet[i].transform.position) < Vector3.Distance(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].transform.position, Planet[i].transform.position))
                                                                    {
                                                                        if (!Planet[i].GetComponent<PlanetScript>().retreating)
                                                                            Planet[i].GetComponent<PlanetScript>().SpawnShip(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], Planet[i]);
                                                                    }
                                                                    else
                                                                    {
                                                                        Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]);
                                                                        Planet[i].GetComponent<PlanetScript>().retreating = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case 1:
                                                // Redistribute, as in the rule-based independent
                                                // send, except that a random send is made only when
                                                // this planet's own needHelp is 0.
                                                if (Planet[i].GetComponent<PlanetScript>().autoTimer <= 0)
                                                {

                                                    GameObject request = null;
                                                    int highest = 0;
                                                    foreach (GameObject connection in Planet[i].GetComponent<PlanetScript>().c_go)
                                                    {
                                                        if (connection.GetComponent<PlanetScript>().needHelp > Planet[i].GetComponent<PlanetScript>().needHelp && connection.GetComponent<PlanetScript>().needHelp > highest)
                                                        {
                                                            highest = connection.GetComponent<PlanetScript>().needHelp;
                                                            request = connection;
                                                        }
                                                    }
                                                    if (request)
                                                    {
                                                        if (!request.GetComponent<PlanetScript>().retreating)
                                                        {
                                                            // Route assignment only. The needy neighbour is not
                                                            // sent anything in this pass.
                                                            Planet[i].GetComponent<PlanetScript>().route = request.GetComponent<PlanetScript>().id;
                                                        }
                                                    }
                                                    else if (Planet[i].GetComponent<PlanetScript>().needHelp == 0)
                                                    {
                                                        // The random pick covers index 0 to Count − 1 and
                                                        // skips retreating and dead-end neighbours.
                                                        int randomConnection = UnityEngine.Random.Range(0, Planet[i].GetComponent<PlanetScript>().connections.Count);

                                                        if (!Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().retreating && !Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().isDeadend)
                                                        {
                                                            Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]]);
                                                        }
                                                    }

                                                }
                                                break;
                                            case 2:
                                                // Attack the target chosen during weighting.
                                                GameObject enemy = target;

                                                if (enemy.GetComponent<PlanetScript>().ownedBy == k && enemy.GetComponent<PlanetScript>().retreating) //Don't Reinforce Retreating Alied Planets
                                                {
                                                }
                                                else if (enemy.GetComponent<PlanetScript>().ownedBy == 0 && enemy.GetComponent<PlanetScript>().ship.Count > 0)
                                                {
                                                    // Target with owner 0 and listed ships: the attack
                                                    // goes ahead only if every listed ship there belongs
                                                    // to this faction.
                                                    bool noEnemy = true;
                                                    foreach (GameObject go in enemy.GetComponent<PlanetScript>().ship)
                                                    {
                                                        if (go && go.transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                        {
                                                            noEnemy = false;
                                                        }
                                                    }

                                                    if (noEnemy)
                                                    {
                                                        // Uniform roll from 0 to 1.
                                                        float exploration = UnityEngine.Random.Range(0f, 1f);
                                                        // The send happens with probability 1 − connections
                                                        // / 10, so a target with 4 connections needs a roll
                                                        // above 0.4. The amount is GetPercent on the
                                                        // target's units times 1 plus FuzzyMath.GetCOG of
                                                        // the three weights.
                                                        if (exploration > enemy.GetComponent<PlanetScript>().connections.Count / 10f)
                                                            enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3)));
                                                    }
                                                }
                                                else
                                                {
                                                    // Every other target, including one with owner 0 and
                                                    // no ships, lands here. enemyForcesNearby sums this
                                                    // faction's own ships already at the target.
                                                    float enemyForcesNearby = 0;
                                                    for (int x = 0; x < enemy.GetComponent<PlanetScript>().ship.Count; x++)
                                                    {
                                                        if (enemy.GetComponent<PlanetScript>().ship[x] && enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().ownedBy == k)
                                                        {
                                                            enemyForcesNearby += enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().units;
                                                        }
                                                    }
                                                    // If some of this faction's ships are already there
                                                    // but fall short of the target's units plus shields,
                                                    // more are sent. With none there, the send goes
                                                    // straight ahead.
                                                    if (enemyForcesNearby != 0)
                                                    {
                                                        if (enemyForcesNearby < enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields)
                                                        {
                                                            // Sized on the target's units only, scaled by 1 plus
                                                            // the GetCOG value.
                                                            enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3)));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3)));
                                                    }
                                                }
                                                break;
                                            default:
                                                Debug.Log("Error in Simple Fuzzy Unit Control");
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        // Advanced fuzzy style: the simple fuzzy retype and movement logic with
                        // per-action timers. Allies count as friendly in the neighbour counts and
                        // target choice, trust breaks ties between targets, and the trust and
                        // alliance phase follows.
                        case GlobalVar.AIType.A_FuzzyLogic:
                            // Same power-rank count as the simple fuzzy branch.
                            for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                            {
                                if (j != k && GS.faction[j].militaryPower > GS.faction[k].militaryPower)
                                    powerRank++;
                            }

                            if (GS.faction[k].currentResearch == ResearchInfo.ResearchType.Total)
                            {
                                if (ReactionTimer[k, (int)ReactionTo.Research] < 0)
                                {
                                    ReactionTimer[k, (int)ReactionTo.Research] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Max]);
                                    // Passes S_FuzzyLogic, but Decide_Research switches on the
                                    // faction's own AIType, so the A_FuzzyLogic research rules
                                    // apply.
                                    Decide_Research(GlobalVar.AIType.S_FuzzyLogic, k, GS);
                                }
                            }


                            for (int i = 1; i < Planet.Length; i++)
                            {
                                if (Planet[i].GetComponent<PlanetScript>().ownedBy == k)
                                {
                                    //2. Pick Planet Type
                                    if (ReactionTimer[k, (int)ReactionTo.Upgrading] < 0)
                                    {
                                        // As in the advanced rule-based branch, the shared
                                        // Upgrading timer is redrawn at the first owned planet
                                        // reached, so one planet per expiry gets a retype check.
                                        ReactionTimer[k, (int)ReactionTo.Upgrading] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Max]);
                                        if (Planet[i].GetComponent<PlanetScript>().units > upgradeCost)
                                        {
                                            float w1 = 0, w2 = 0, w3 = 0, w4 = 0;

                                            float fuzz = 0;

                                            // Same needHelp mapping as the simple fuzzy branch,
                                            // minus the cap at 1. Values from 997 to 999 give at
                                            // most 0.8.
                                            if (Planet[i].GetComponent<PlanetScript>().needHelp >= 1000)
                                                fuzz = 1;
                                            else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990 + 7)
                                                fuzz = 0;
                                            else
                                                fuzz = (Planet[i].GetComponent<PlanetScript>().needHelp - (990 + 7)) / 2.5f;

                                            // w1, w2 and w3 follow the simple fuzzy formulas
                                            // unchanged.
                                            w1 = (fuzz * 0.5f) + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel) * 0.5f;


                                            if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == 0 || Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                            {
                                                w1 = 0;
                                            }

                                            // With full shields at rank 2 of a Total of 5, w2 =
                                            // 0.75 + 0.15 = 0.9.
                                            w2 = ((Planet[i].GetComponent<PlanetScript>().shields / Planet[i].GetComponent<PlanetScript>().max_Shields) * 0.75f) + ((1 - ((float)powerRank / (int)GlobalVar.Faction.Total)) * 0.25f);

                                            if (Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                            {
                                                w2 = 0;
                                            }

                                            // With rank 2 of 5 and ShipConstruction at max, w3 =
                                            // 0.24 + 0.4 = 0.64.
                                            w3 = ((float)powerRank / (int)GlobalVar.Faction.Total) * 0.6f + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel) * 0.4f;

                                            float fuzz2 = 0;
                                            if (Planet[i].GetComponent<PlanetScript>().needHelp == 1000)
                                                fuzz2 = 0;
                                            else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990)
                                                fuzz2 = 1;
                                            else
                                                fuzz2 = 1 - ((Planet[i].GetComponent<PlanetScript>().needHelp - 990f) / 10f);

                                            float fuzz3 = 0;
                                            // Same fuzz3 lead bonus, so only the top-ranked
                                            // faction's calm planets drift toward Research.
                                            if (powerRank == 1)
                                            {
                                                int HighestEnemy = 0;
                                                for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                                                {
                                                    if (j != k && GS.faction[j].militaryPower > GS.faction[HighestEnemy].militaryPower)
                                                        HighestEnemy = j;
                                                }
                                                fuzz3 = ((GS.faction[k].militaryPower / GS.faction[HighestEnemy].militaryPower) - 1) * 1.75f;
                                                if (fuzz3 > 1)
                                                    fuzz3 = 1;
                                            }
                                            else
                                            {
                                                fuzz3 = 0;
                                            }

                                            w4 = (fuzz2 * 0.3f) + (fuzz3 * 0.7f);


                                            if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                                            {
                                                w4 = 0;
                                            }


                                            // Research only when w4 is strictly highest. Otherwise
                                            // Defuzz chooses among the other three types.
                                            if (w4 > w3 & w4 > w1 && w4 > w2)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Research)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Research);
                                            }
                                            else
                                            {
                                                // Same three-way mapping of Defuzz results to
                                                // Defensive, Balanced and Aggressive.
                                                switch (FuzzyMath.Defuzz(w1, w2, w3))
                                                {
                                                    case 0:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Defensive)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Defensive);
                                                        break;
                                                    case 1:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                                        break;
                                                    case 2:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                                        break;
                                                    default:
                                                        Debug.Log("Error in Simple Fuzzy Upgrade Defuzz");
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    //3. Unit Movement

                                    if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0)
                                    {
                                        // Movement setup, as in the simple fuzzy branch.
                                        float w1 = 0, w2 = 0, w3 = 0;
                                        bool needsDefense = false;
                                        float enemyForce = 0;
                                        if (Planet[i].GetComponent<PlanetScript>().ship.Count != 0)
                                        {
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().ship.Count; x++)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                {
                                                    needsDefense = true;
                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                }
                                            }

                                        }
                                        if (needsDefense)
                                        {
                                            if (Planet[i].GetComponent<PlanetScript>().shields + Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                            {
                                                w2 = enemyForce / Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            else
                                            {
                                                w2 = Planet[i].GetComponent<PlanetScript>().units / enemyForce;
                                            }
                                        }

                                        float adjacentHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // Ally planets do not count as threatening neighbours.
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != 0 && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally && Planet[i].GetComponent<PlanetScript>().units < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units)
                                            {
                                                adjacentHealth = 1;
                                            }
                                        }
                                        if (needsDefense)
                                            w1 = w2 * 1f;
                                        else
                                            w1 = adjacentHealth * 0.5f;
                                        if (w1 > 1)
                                            w1 = 1f;

                                        float percentAllied = 0;
                                        int allied = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // Ally planets count toward the allied share, so a
                                            // border with the ally reads as safe and leans toward
                                            // redistribution.
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k || Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == GS.faction[k].ally)
                                            {
                                                allied++;
                                            }
                                        }
                                        // For example, 2 own and 1 ally neighbour out of 4 give
                                        // 0.75.
                                        percentAllied = (float)allied / Planet[i].GetComponent<PlanetScript>().connections.Count;

                                        w2 = percentAllied * 1;
                                        if (w2 > 1)
                                            w2 = 1f;

                                        GameObject target = null;
                                        float attackStrength = 0;
                                        float targetHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // The target excludes ally planets and must pass the
                                            // same attackStrength gate as in the simple branch.
                                            if ((Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally) && Planet[i].GetComponent<PlanetScript>().units > Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units && Planet[i].GetComponent<PlanetScript>().units / (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields) - 1 > attackStrength)
                                            {
                                                if (target)
                                                {
                                                    // A later qualifying neighbour replaces the current
                                                    // target only if its owner is trusted less than the
                                                    // current target's owner.
                                                    if (GS.faction[k].trust[target.GetComponent<PlanetScript>().ownedBy] > GS.faction[k].trust[Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy])
                                                    {
                                                        target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                        attackStrength = Planet[i].GetComponent<PlanetScript>().units / Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units - 1;
                                                        targetHealth = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields;
                                                    }
                                                }
                                                else
                                                {
                                                    target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                    attackStrength = Planet[i].GetComponent<PlanetScript>().units / Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units - 1;
                                                    targetHealth = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields;
                                                }
                                            }
                                        }
                                        if (attackStrength > 1)
                                            attackStrength = 1;


                                        // ATTACK
                                        float fuzz = 0;
                                        if (target)
                                        {
                                            float allyHealth = 0;
                                            for (int j = 0; j < target.GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                // Ally planets are left out of the opposition around
                                                // the target.
                                                if (Planet[target.GetComponent<PlanetScript>().connections[j]] != Planet[i] && Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                {
                                                    allyHealth += Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            fuzz = Planet[i].GetComponent<PlanetScript>().units / allyHealth;
                                            if (fuzz > 1)
                                                fuzz = 1f;

                                            float penaltyFactor = 1;
                                            float connectionHealth = 0;
                                            float reinforceMax = 0;
                                            for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                // Ally planets are also left out of the threat used
                                                // for the reinforcement penalty.
                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && target != Planet[Planet[i].GetComponent<PlanetScript>().connections[j]] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                {
                                                    connectionHealth += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            if (Planet[i].GetComponent<PlanetScript>().shields < connectionHealth)
                                            {
                                                reinforceMax = connectionHealth - Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            if (Planet[i].GetComponent<PlanetScript>().units - (target.GetComponent<PlanetScript>().units + target.GetComponent<PlanetScript>().shields) < reinforceMax * 0.9f)
                                            {
                                                penaltyFactor = 0.5f;
                                            }

                                            w3 = ((attackStrength * 0.75f) + (fuzz * 0.25f)) * penaltyFactor;
                                        }

                                        // Defuzz picks the action, as in the simple fuzzy branch.
                                        switch (FuzzyMath.Defuzz(w1, w2, w3))
                                        {
                                            case 0:
                                                // Defence is the same as in the simple fuzzy branch
                                                // and does not check the Units timer.
                                                if (needsDefense && Planet[i].GetComponent<PlanetScript>().units + Planet[i].GetComponent<PlanetScript>().shields < enemyForce)
                                                {
                                                    for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                                    {
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k && (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units * 1.05f) + (Planet[i].GetComponent<PlanetScript>().units * 1.05f) > enemyForce)
                                                        {
                                                            for (int y = 0; y < Planet[i].GetComponent<PlanetScript>().ship.Count; y++)
                                                            {
                                                                if (Planet[i].GetComponent<PlanetScript>().ship[y] && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != 0)
                                                                {
                                                                    if (Vector3.Distance(Planet[i].GetComponent<PlanetScript>().ship[y].transform.position, Planet[i].transform.position) < Vector3.Distance(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].transform.position, Planet[i].transform.position))
                                                                    {
                                                                        if (!Planet[i].GetComponent<PlanetScript>().retreating)
                                                                            Planet[i].GetComponent<PlanetScript>().SpawnShip(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], Planet[i]);
                                                                    }
                                                                    else
                                                                    {
                                                                        Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]);
                                                                        Planet[i].GetComponent<PlanetScript>().retreating = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            case 1:
                                                // Redistribute. Only the random send waits on the
                                                // Units timer and redraws it after a success.
                                                if (Planet[i].GetComponent<PlanetScript>().autoTimer <= 0)
                                                {

                                                    GameObject request = null;
                                                    int highest = 0;
                                                    foreach (GameObject connection in Planet[i].GetComponent<PlanetScript>().c_go)
                                                    {
                                                        if (connection.GetComponent<PlanetScript>().needHelp > Planet[i].GetComponent<PlanetScript>().needHelp && connection.GetComponent<PlanetScript>().needHelp > highest)
                                                        {
                                                            highest = connection.GetComponent<PlanetScript>().needHelp;
                                                            request = connection;
                                                        }
                                                    }
                                                    if (request)
                                                    {
                                                        if (!request.GetComponent<PlanetScript>().retreating)
                                                        {
                                                            Planet[i].GetComponent<PlanetScript>().route = request.GetComponent<PlanetScript>().id;
                                                        }
                                                    }
                                                    else if (Planet[i].GetComponent<PlanetScript>().needHelp == 0)
                                                    {
                                                        // Uniform pick from index 0 to Count − 1, gated by
                                                        // the retreat, dead-end and Units-timer checks.
                                                        int randomConnection = UnityEngine.Random.Range(0, Planet[i].GetComponent<PlanetScript>().connections.Count);
                                                        if (!Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().retreating && !Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().isDeadend && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                        {
                                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]]))
                                                                ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                        }
                                                    }

                                                }
                                                break;
                                            case 2:
                                                GameObject enemy = target;

                                                if (enemy.GetComponent<PlanetScript>().ownedBy == k && enemy.GetComponent<PlanetScript>().retreating) //Don't Reinforce Retreating Alied Planets
                                                {
                                                }
                                                else if (enemy.GetComponent<PlanetScript>().ownedBy == 0 && enemy.GetComponent<PlanetScript>().ship.Count > 0)
                                                {
                                                    // Target with owner 0 and listed ships. enemyForce1
                                                    // totals the ships there not owned by this faction.
                                                    bool noEnemy = true;
                                                    float enemyForce1 = 0;
                                                    foreach (GameObject go in enemy.GetComponent<PlanetScript>().ship)
                                                    {
                                                        if (go && go.transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                        {
                                                            noEnemy = false;
                                                            enemyForce1 += go.transform.GetChild(0).GetComponent<ShipScript>().units;
                                                        }
                                                    }

                                                    // With none, the roll works as in the simple branch,
                                                    // with the amount sized on the target's units plus
                                                    // shields.
                                                    if (noEnemy)
                                                    {
                                                        float exploration = UnityEngine.Random.Range(0f, 1f);
                                                        // The Units timer must also have run out. For
                                                        // example, a target with 3 connections needs a roll
                                                        // above 0.3.
                                                        if (exploration > enemy.GetComponent<PlanetScript>().connections.Count / 10f && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                        {
                                                            if (enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields + enemyForce1, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                                ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                        }
                                                    }
                                                    else if (Planet[i].GetComponent<PlanetScript>().units > enemyForce1 + enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                    {
                                                        // With foreign ships present, the attack goes ahead
                                                        // only when this planet's units exceed them plus the
                                                        // target's units and shields.
                                                        if (enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields + enemyForce1, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                    }
                                                }
                                                else
                                                {
                                                    // friendlyForce totals this faction's ships already
                                                    // at the target.
                                                    float friendlyForce = 0;
                                                    for (int x = 0; x < enemy.GetComponent<PlanetScript>().ship.Count; x++)
                                                    {
                                                        if (enemy.GetComponent<PlanetScript>().ship[x] && enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().ownedBy == k)
                                                        {
                                                            friendlyForce += enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().units;
                                                        }
                                                    }
                                                    // With some of this faction's ships present, more
                                                    // are sent only while they fall short of the
                                                    // target's units plus shields.
                                                    if (friendlyForce != 0)
                                                    {
                                                        // Because of short-circuit evaluation, SpawnShip is
                                                        // called only after the shortfall and timer checks
                                                        // pass. The timer is redrawn only on success.
                                                        if (friendlyForce < enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields && ReactionTimer[k, (int)ReactionTo.Units] < 0 && enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                    }
                                                    else if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                    {
                                                        // With none of this faction's ships present, the
                                                        // send is sized on units plus shields and scaled by
                                                        // 1 plus GetCOG.
                                                        if (enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                    }
                                                }
                                                break;
                                            default:
                                                Debug.Log("Error in Simple Fuzzy Unit Control");
                                                break;
                                        }
                                    }

                                    // 4. Decide Treaty Alliance
                                    if (GlobalVar.aliveFactions > 3)
                                    {
                                        // Trust and alliance phase identical to the advanced
                                        // rule-based branch, run inside the planet loop.
                                        if (ReactionTimer[k, (int)ReactionTo.Trust] < 0)
                                        {
                                            // A full recalculation happens only at the first owned
                                            // planet after each Trust expiry.
                                            ReactionTimer[k, (int)ReactionTo.Trust] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Max]);

                                            // Running maximum over the other factions'
                                            // militaryPower, starting from faction 0's entry.
                                            int strongestEnemy = 0;
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != GS.faction[k].rival)
                                                {
                                                    GS.faction[k].trust[f1] += GS.faction[k].timeSinceAttacked[f1] / 100;
                                                }

                                                if (k != f1)
                                                {
                                                    // Stronger factions lose trust by power ratio × 0.1.
                                                    // For example, 60 against own 19 gives 60 / 20 × 0.1
                                                    // = 0.3.
                                                    if (GS.faction[k].militaryPower < GS.faction[f1].militaryPower)
                                                    {
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }

                                                    if (GS.faction[k].ownedWorlds < GS.faction[f1].ownedWorlds)
                                                    {
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }
                                                    // Same x-independent comparison. Its net effect is
                                                    // that the strongest other faction is kept, with the
                                                    // earlier index winning ties.
                                                    for (int x = 0; x < (int)GlobalVar.Faction.Total; x++)
                                                    {
                                                        if (f1 != x && GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                                        {
                                                            strongestEnemy = f1;
                                                        }
                                                    }
                                                }
                                            }
                                            // The frame-time-scaled penalty on the strongest
                                            // non-ally, halved when it is the desired ally.
                                            if (strongestEnemy != 0 && strongestEnemy != GS.faction[k].ally)
                                            {
                                                if (strongestEnemy == GS.faction[k].desiredAlly)
                                                {
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.5f * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                                else
                                                {
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                            }


                                            // Factions that picked this one as their rival trust
                                            // it 0.5 less each full pass.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != k && GS.faction[f1].rival == k)
                                                {
                                                    GS.faction[f1].trust[k] -= 0.5f;
                                                }
                                            }
                                            // A standing ally gets the timeSinceAttacked bonus a
                                            // second time.
                                            if (GS.faction[k].ally != 99)
                                            {
                                                GS.faction[k].trust[GS.faction[k].ally] += GS.faction[k].timeSinceAttacked[GS.faction[k].ally] / 100;
                                            }

                                            // The rival loses 0.5. Fellow rivals of the same
                                            // faction gain 2.5, and its allies lose 2.5.
                                            if (GS.faction[k].rival != 0)
                                            {
                                                GS.faction[k].trust[GS.faction[k].rival] -= 0.5f;
                                                for (int y = 0; y < (int)GlobalVar.Faction.Total; y++)
                                                {
                                                    if (k != y)
                                                    {
                                                        if (GS.faction[k].rival == GS.faction[y].rival)
                                                        {
                                                            GS.faction[k].trust[y] += 2.5f;
                                                        }

                                                        if (GS.faction[k].rival == GS.faction[y].ally)
                                                        {
                                                            GS.faction[k].trust[y] -= 2.5f;
                                                        }
                                                    }
                                                }
                                            }


                                            // Clamps each trust value to ±500 after the
                                            // adjustments.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (GS.faction[k].trust[f1] > 500)
                                                {
                                                    GS.faction[k].trust[f1] = 500;
                                                }
                                                else if (GS.faction[k].trust[f1] < -500)
                                                {
                                                    GS.faction[k].trust[f1] = -500;
                                                }
                                            }

                                            // Rebuilds the desire terms with the same weights as
                                            // the advanced rule-based branch.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                desireValues[f1].Clear();
                                                if (f1 != k)
                                                {

                                                    // Power ratio, negated above 2.5. For example, 200
                                                    // against own 99 stays at 2.
                                                    float dVal = GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1);
                                                    if (dVal > 2.5f)
                                                    {
                                                        dVal = -dVal;
                                                    }
                                                    desireValues[f1].Add(dVal);
                                                    // Research-rate ratio, then world ratio and trust /
                                                    // 10, then the rival and alliance terms.
                                                    float dVal2 = GS.faction[f1].researchRate / GS.faction[k].researchRate;
                                                    desireValues[f1].Add(dVal2);
                                                    float dVal3 = ((float)GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds);
                                                    desireValues[f1].Add(dVal3);
                                                    float dVal4 = (GS.faction[k].trust[f1] / 10);
                                                    desireValues[f1].Add(dVal4);
                                                    if (GS.faction[k].rival == f1)
                                                    {
                                                        desireValues[f1].Add(-20);
                                                    }
                                                    if (GS.faction[f1].ally != 99 && GS.faction[f1].ally != k)
                                                    {
                                                        desireValues[f1].Add(-10);
                                                    }
                                                    else if (GS.faction[f1].ally == k)
                                                        desireValues[f1].Add(5);
                                                    else if (GS.faction[f1].ally == 99)
                                                        desireValues[f1].Add(2.5f);

                                                }
                                            }
                                            // Sums each candidate's terms. Dead factions get −100.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                GS.faction[k].AI_allyDesire[f1] = 0;
                                                if (f1 != k)
                                                {
                                                    for (int x = 0; x < desireValues[f1].Count; x++)
                                                    {
                                                        GS.faction[k].AI_allyDesire[f1] += desireValues[f1][x];
                                                    }
                                                }
                                                if (!GS.faction[f1].isAlive)
                                                    GS.faction[k].AI_allyDesire[f1] = -100;
                                            }

                                            // desiredAlly moves only to strictly higher desire.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != k && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] < GS.faction[k].AI_allyDesire[f1])
                                                    GS.faction[k].desiredAlly = f1;
                                            }

                                            // Least-trusted other faction becomes rival when the
                                            // cooldown allows.
                                            if (GS.faction[k].rivalCooldown < 0)
                                            {
                                                int current = GS.faction[k].rival;
                                                int potential;
                                                if (k != 1)
                                                {
                                                    potential = 1;
                                                }
                                                else
                                                {
                                                    potential = 2;
                                                }

                                                // Strictly lower trust replaces the candidate, so
                                                // the first least-trusted faction in index order
                                                // wins.
                                                for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                                {
                                                    if (x != k && x != potential && GS.faction[k].trust[potential] > GS.faction[k].trust[x])
                                                    {
                                                        potential = x;
                                                    }
                                                }

                                                // Only a change of rival restarts the cooldown and
                                                // posts a notification.
                                                if (potential != current)
                                                {
                                                    GS.faction[k].rival = potential;
                                                    GS.faction[k].rivalCooldown = GS.faction[k].o_rivalCooldown;
                                                    TempNotifications.Push(GS.faction[k].colour, GS.faction[k].name + " declares " + GS.faction[potential].name + " its Rival");
                                                }
                                            }
                                        }

                                        //5. Action Decisions
                                        if (GS.faction[k].allyCooldown < 0)
                                        {
                                            // Offers peace on allyCooldown expiry, with the same
                                            // 80% switching rule. This runs for every owned
                                            // planet.
                                            if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].ally == 99)
                                            {
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                            else if (GS.faction[k].ally != 99 && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] * 0.8f > GS.faction[k].AI_allyDesire[GS.faction[k].ally])
                                            {
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 3)
                                    {
                                        // Three-faction handling, the same as in the advanced
                                        // rule-based branch.
                                        int strongestEnemy = 0;
                                        for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                        {
                                            if (GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                            {
                                                strongestEnemy = f1;
                                            }
                                        }
                                        if (strongestEnemy != k)
                                            GS.faction[k].trust[strongestEnemy] = -500;

                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive && x != k && x != strongestEnemy)
                                            {
                                                GS.faction[k].trust[x] = 250;
                                                GS.faction[x].trust[k] = 250;
                                            }
                                        }

                                        // Offer while trust toward the desired ally is positive.
                                        // Otherwise the ally field is cleared to 99.
                                        if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].trust[GS.faction[k].desiredAlly] > 0)
                                        {
                                            GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                        }
                                        else if (GS.faction[k].trust[GS.faction[k].desiredAlly] <= 0)
                                        {
                                            GS.faction[k].ally = 99;
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 2)
                                    {
                                        // Two-faction handling sets every living faction's trust
                                        // to −500.
                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive)
                                            {
                                                for (int y = 1; y < (int)GlobalVar.Faction.Total; y++)
                                                    GS.faction[x].trust[y] = -500;
                                            }
                                        }
                                    }
                                    // Trust below −100 toward the ally ends the alliance through
                                    // Break_Alliance.
                                    if (GS.faction[k].ally != 99 && GS.faction[k].trust[GS.faction[k].ally] < -100)
                                    {
                                        GlobalFunctions.Break_Alliance(GS, k, GS.faction[k].ally);
                                    }
                                }
                            }
                            break;
                        // Weighted-random fuzzy style. Retyping works as in the advanced fuzzy
                        // branch, with every weight capped at 1. Movement is drawn at random in
                        // proportion to w1, w2 and w3 instead of by Defuzz. Timers and the trust
                        // phase are as in the advanced branches.
                        case GlobalVar.AIType.SA_FuzzyLogic:
                            // Same power-rank count as the other fuzzy branches.
                            for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                            {
                                if (j != k && GS.faction[j].militaryPower > GS.faction[k].militaryPower)
                                    powerRank++;
                            }

                            if (GS.faction[k].currentResearch == ResearchInfo.ResearchType.Total)
                            {
                                if (ReactionTimer[k, (int)ReactionTo.Research] < 0)
                                {
                                    ReactionTimer[k, (int)ReactionTo.Research] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Research, (int)ReactionType.Max]);
                                    // Passes S_FuzzyLogic, but Decide_Research switches on the
                                    // faction's own AIType, so the SA_FuzzyLogic research rules
                                    // apply.
                                    Decide_Research(GlobalVar.AIType.S_FuzzyLogic, k, GS);
                                }
                            }


                            for (int i = 1; i < Planet.Length; i++)
                            {
                                if (Planet[i].GetComponent<PlanetScript>().ownedBy == k)
                                {
                                    //2. Pick Planet Type
                                    if (ReactionTimer[k, (int)ReactionTo.Upgrading] < 0)
                                    {
                                        // The shared Upgrading timer is redrawn at the first owned
                                        // planet reached, allowing one retype check per expiry.
                                        ReactionTimer[k, (int)ReactionTo.Upgrading] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Upgrading, (int)ReactionType.Max]);
                                        if (Planet[i].GetComponent<PlanetScript>().units > upgradeCost)
                                        {
                                            float w1 = 0, w2 = 0, w3 = 0, w4 = 0;

                                            float fuzz = 0;

                                            // fuzz is 1 only at exactly 1000. Higher needHelp
                                            // falls through to the formula: 1002 gives 2.0, and
                                            // the w1 cap then holds w1 at 1.
                                            if (Planet[i].GetComponent<PlanetScript>().needHelp == 1000)
                                                fuzz = 1;
                                            else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990 + 7)
                                                fuzz = 0;
                                            else
                                                fuzz = (Planet[i].GetComponent<PlanetScript>().needHelp - (990 + 7)) / 2.5f;

                                            w1 = (fuzz * 0.5f) + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel) * 0.5f;


                                            if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == 0 || Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                            {
                                                w1 = 0;
                                            }
                                            // Caps w1 at 1 so no weight can swamp Defuzz.
                                            if (w1 > 1)
                                                w1 = 1;

                                            w2 = ((Planet[i].GetComponent<PlanetScript>().shields / Planet[i].GetComponent<PlanetScript>().max_Shields) * 0.75f) + ((1 - ((float)powerRank / (int)GlobalVar.Faction.Total)) * 0.25f);

                                            if (Planet[i].GetComponent<PlanetScript>()._size == PlanetScript.Size.Small)
                                            {
                                                w2 = 0;
                                            }
                                            // Caps w2 at 1.
                                            if (w2 > 1)
                                                w2 = 1;

                                            w3 = ((float)powerRank / (int)GlobalVar.Faction.Total) * 0.6f + ((float)GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] / GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel) * 0.4f;
                                            // Caps w3 at 1. The formula already stays at or below
                                            // 1 for ranks up to Faction.Total.
                                            if (w3 > 1)
                                                w3 = 1;

                                            float fuzz2 = 0;
                                            if (Planet[i].GetComponent<PlanetScript>().needHelp == 1000)
                                                fuzz2 = 0;
                                            else if (Planet[i].GetComponent<PlanetScript>().needHelp < 990)
                                                fuzz2 = 1;
                                            else
                                                fuzz2 = 1 - ((Planet[i].GetComponent<PlanetScript>().needHelp - 990f) / 10f);

                                            float fuzz3 = 0;
                                            if (powerRank == 1)
                                            {
                                                int HighestEnemy = 0;
                                                for (int j = 1; j < (int)GlobalVar.Faction.Total; j++)
                                                {
                                                    if (j != k && GS.faction[j].militaryPower > GS.faction[HighestEnemy].militaryPower)
                                                        HighestEnemy = j;
                                                }
                                                // Same lead bonus. For example, 150 against 100
                                                // gives 0.875.
                                                fuzz3 = ((GS.faction[k].militaryPower / GS.faction[HighestEnemy].militaryPower) - 1) * 1.75f;
                                                if (fuzz3 > 1)
                                                    fuzz3 = 1;
                                            }
                                            else
                                            {
                                                fuzz3 = 0;
                                            }

                                            w4 = (fuzz2 * 0.3f) + (fuzz3 * 0.7f);


                                            if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                                                GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                                            {
                                                w4 = 0;
                                            }
                                            // Caps w4 at 1 before the Research comparison.
                                            if (w4 > 1)
                                                w4 = 1;


                                            // Research only when w4 is strictly highest; otherwise
                                            // Defuzz decides.
                                            if (w4 > w3 & w4 > w1 && w4 > w2)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Research)
                                                    Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Research);
                                            }
                                            else
                                            {
                                                switch (FuzzyMath.Defuzz(w1, w2, w3))
                                                {
                                                    case 0:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Defensive)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Defensive);
                                                        break;
                                                    case 1:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Balanced)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Balanced);
                                                        break;
                                                    case 2:
                                                        if (Planet[i].GetComponent<PlanetScript>()._type != PlanetScript.Type.Aggressive)
                                                            Planet[i].GetComponent<PlanetScript>().ChangeType(PlanetScript.Type.Aggressive);
                                                        break;
                                                    default:
                                                        Debug.Log("Error in Simple Fuzzy Upgrade Defuzz");
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    //3. Unit Movement

                                    if (GS.faction[k].Research[(int)ResearchInfo.ResearchType.WarpDrive] > 0)
                                    {
                                        // Movement weights, built as in the advanced fuzzy branch,
                                        // with the ally counted as friendly.
                                        float w1 = 0, w2 = 0, w3 = 0;
                                        bool needsDefense = false;
                                        float enemyForce = 0;
                                        if (Planet[i].GetComponent<PlanetScript>().ship.Count != 0)
                                        {
                                            for (int x = 0; x < Planet[i].GetComponent<PlanetScript>().ship.Count; x++)
                                            {
                                                if (Planet[i].GetComponent<PlanetScript>().ship[x] && Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                {
                                                    needsDefense = true;
                                                    enemyForce += Planet[i].GetComponent<PlanetScript>().ship[x].transform.GetChild(0).GetComponent<ShipScript>().units;
                                                }
                                            }

                                        }
                                        if (needsDefense)
                                        {
                                            if (Planet[i].GetComponent<PlanetScript>().shields + Planet[i].GetComponent<PlanetScript>().units > enemyForce)
                                            {
                                                w2 = enemyForce / Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            else
                                            {
                                                w2 = Planet[i].GetComponent<PlanetScript>().units / enemyForce;
                                            }
                                        }

                                        float adjacentHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // Ally planets are not counted as threatening
                                            // neighbours.
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != 0 && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally && Planet[i].GetComponent<PlanetScript>().units < Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units)
                                            {
                                                adjacentHealth = 1;
                                            }
                                        }
                                        if (needsDefense)
                                            w1 = w2 * 1f;
                                        else
                                            w1 = adjacentHealth * 0.5f;
                                        if (w1 > 1)
                                            w1 = 1f;

                                        float percentAllied = 0;
                                        int allied = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // Ally planets count toward the allied share.
                                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k || Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == GS.faction[k].ally)
                                            {
                                                allied++;
                                            }
                                        }
                                        percentAllied = (float)allied / Planet[i].GetComponent<PlanetScript>().connections.Count;

                                        w2 = percentAllied * 1;
                                        if (w2 > 1)
                                            w2 = 1f;

                                        GameObject target = null;
                                        float attackStrength = 0;
                                        float targetHealth = 0;
                                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                        {
                                            // Target choice excludes allies and breaks ties by
                                            // lower trust, as in the advanced fuzzy branch.
                                            if ((Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally) && Planet[i].GetComponent<PlanetScript>().units > Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units && Planet[i].GetComponent<PlanetScript>().units / (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields) - 1 > attackStrength)
                                            {
                                                if (target)
                                                {
                                                    if (GS.faction[k].trust[target.GetComponent<PlanetScript>().ownedBy] > GS.faction[k].trust[Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy])
                                                    {
                                                        target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                        attackStrength = Planet[i].GetComponent<PlanetScript>().units / Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units - 1;
                                                        targetHealth = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields;
                                                    }
                                                }
                                                else
                                                {
                                                    target = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]];
                                                    attackStrength = Planet[i].GetComponent<PlanetScript>().units / Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units - 1;
                                                    targetHealth = Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units + Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().shields;
                                                }
                                            }
                                        }
                                        if (attackStrength > 1)
                                            attackStrength = 1;


                                        // ATTACK
                                        float fuzz = 0;
                                        if (target)
                                        {
                                            float allyHealth = 0;
                                            for (int j = 0; j < target.GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                // Ally planets are left out of the opposition around
                                                // the target.
                                                if (Planet[target.GetComponent<PlanetScript>().connections[j]] != Planet[i] && Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                {
                                                    allyHealth += Planet[target.GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            fuzz = Planet[i].GetComponent<PlanetScript>().units / allyHealth;
                                            if (fuzz > 1)
                                                fuzz = 1f;

                                            float penaltyFactor = 1;
                                            float connectionHealth = 0;
                                            float reinforceMax = 0;
                                            for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                            {
                                                if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != k && target != Planet[Planet[i].GetComponent<PlanetScript>().connections[j]] && Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy != GS.faction[k].ally)
                                                {
                                                    connectionHealth += Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units;
                                                }
                                            }
                                            if (Planet[i].GetComponent<PlanetScript>().shields < connectionHealth)
                                            {
                                                reinforceMax = connectionHealth - Planet[i].GetComponent<PlanetScript>().shields;
                                            }
                                            // Same halving of w3 when the surplus falls under 90%
                                            // of reinforceMax.
                                            if (Planet[i].GetComponent<PlanetScript>().units - (target.GetComponent<PlanetScript>().units + target.GetComponent<PlanetScript>().shields) < reinforceMax * 0.9f)
                                            {
                                                penaltyFactor = 0.5f;
                                            }

                                            w3 = ((attackStrength * 0.75f) + (fuzz * 0.25f)) * penaltyFactor;
                                        }

                                        // result is uniform over 0 to w1 + w2 + w3, so each action
                                        // is chosen with probability proportional to its weight.
                                        float result = UnityEngine.Random.Range(0, w1 + w2 + w3);
                                        // Sub-ranges: (0, w1) defend, (w1, w1 + w2) redistribute,
                                        // (w1 + w2, total) attack. For example, weights 0.2, 0.5
                                        // and 0.3 with result 0.6 pick redistribute. A result
                                        // exactly on a boundary, or all weights zero, does
                                        // nothing.
                                        if (result > 0 && result < w1)
                                        {
                                            if (needsDefense && Planet[i].GetComponent<PlanetScript>().units + Planet[i].GetComponent<PlanetScript>().shields < enemyForce)
                                            {
                                                for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                                                {
                                                    if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == k && (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().units * 1.05f) + (Planet[i].GetComponent<PlanetScript>().units * 1.05f) > enemyForce)
                                                    {
                                                        for (int y = 0; y < Planet[i].GetComponent<PlanetScript>().ship.Count; y++)
                                                        {
                                                            if (Planet[i].GetComponent<PlanetScript>().ship[y] && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k && Planet[i].GetComponent<PlanetScript>().ship[y].transform.GetChild(0).GetComponent<ShipScript>().ownedBy != 0)
                                                            {
                                                                if (Vector3.Distance(Planet[i].GetComponent<PlanetScript>().ship[y].transform.position, Planet[i].transform.position) < Vector3.Distance(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].transform.position, Planet[i].transform.position))
                                                                {
                                                                    // The pull-in needs the planet not to be retreating
                                                                    // and the Units timer to have run out; the timer is
                                                                    // redrawn on success.
                                                                    if (!Planet[i].GetComponent<PlanetScript>().retreating && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                    {
                                                                        if (Planet[i].GetComponent<PlanetScript>().SpawnShip(Planet[Planet[i].GetComponent<PlanetScript>().connections[j]], Planet[i]))
                                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Retreat path. The retreating flag below is set
                                                                    // even when the Units timer blocks the send.
                                                                    if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                                    {
                                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[j]]))
                                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                                    }
                                                                    // Set on every pass through this path. Later
                                                                    // pull-ins and route choices then skip this planet.
                                                                    Planet[i].GetComponent<PlanetScript>().retreating = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (result > w1 && result < w1 + w2)
                                        {
                                            // Redistribute, as in the advanced fuzzy branch. Only
                                            // the random send uses the Units timer.
                                            if (Planet[i].GetComponent<PlanetScript>().autoTimer <= 0)
                                            {

                                                GameObject request = null;
                                                int highest = 0;
                                                foreach (GameObject connection in Planet[i].GetComponent<PlanetScript>().c_go)
                                                {
                                                    if (connection.GetComponent<PlanetScript>().needHelp > Planet[i].GetComponent<PlanetScript>().needHelp && connection.GetComponent<PlanetScript>().needHelp > highest)
                                                    {
                                                        highest = connection.GetComponent<PlanetScript>().needHelp;
                                                        request = connection;
                                                    }
                                                }
                                                if (request)
                                                {
                                                    if (!request.GetComponent<PlanetScript>().retreating)
                                                    {
                                                        Planet[i].GetComponent<PlanetScript>().route = request.GetComponent<PlanetScript>().id;
                                                    }
                                                }
                                                else if (Planet[i].GetComponent<PlanetScript>().needHelp == 0)
                                                {
                                                    // Uniform pick from index 0 to Count − 1 among this
                                                    // planet's connections.
                                                    int randomConnection = UnityEngine.Random.Range(0, Planet[i].GetComponent<PlanetScript>().connections.Count);
                                                    if (!Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().retreating && !Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().isDeadend && ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                    {
                                                        if (Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]].GetComponent<PlanetScript>().SpawnShip(Planet[i], Planet[Planet[i].GetComponent<PlanetScript>().connections[randomConnection]]))
                                                            ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                    }
                                                }

                                            }
                                        }
                                        else if (result > w1 + w2 && result < w1 + w2 + w3)
                                        {
                                            // This range is non-empty only when w3 is positive. w3
                                            // is set only when a target exists, so enemy refers to
                                            // a found planet here.
                                            GameObject enemy = target;

                                            if (enemy.GetComponent<PlanetScript>().ownedBy == k && enemy.GetComponent<PlanetScript>().retreating) //Don't Reinforce Retreating Alied Planets
                                            {
                                            }
                                            else if (enemy.GetComponent<PlanetScript>().ownedBy == 0 && enemy.GetComponent<PlanetScript>().ship.Count > 0)
                                            {
                                                // Target with owner 0 and ships: the attack goes
                                                // ahead only if every listed ship there belongs to
                                                // this faction.
                                                bool noEnemy = true;
                                                foreach (GameObject go in enemy.GetComponent<PlanetScript>().ship)
                                                {
                                                    if (go && go.transform.GetChild(0).GetComponent<ShipScript>().ownedBy != k)
                                                    {
                                                        noEnemy = false;
                                                    }
                                                }

                                                if (noEnemy)
                                                {
                                                    // The roll must beat connections / 10, and the
                                                    // amount is sized on the target's units plus
                                                    // shields.
                                                    float exploration = UnityEngine.Random.Range(0f, 1f);
                                                    if (exploration > enemy.GetComponent<PlanetScript>().connections.Count / 10f)
                                                        if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                        {
                                                            if (enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                                ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                        }
                                                }
                                            }
                                            else
                                            {
                                                // enemyForcesNearby sums this faction's ships
                                                // already at the target. The send rules match the
                                                // advanced fuzzy branch.
                                                float enemyForcesNearby = 0;
                                                for (int x = 0; x < enemy.GetComponent<PlanetScript>().ship.Count; x++)
                                                {
                                                    if (enemy.GetComponent<PlanetScript>().ship[x] && enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().ownedBy == k)
                                                    {
                                                        enemyForcesNearby += enemy.GetComponent<PlanetScript>().ship[x].gameObject.transform.GetChild(0).GetComponent<ShipScript>().units;
                                                    }
                                                }
                                                if (enemyForcesNearby != 0)
                                                {
                                                    // Short-circuit order: SpawnShip runs only once the
                                                    // shortfall and timer checks pass.
                                                    if (enemyForcesNearby < enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields && ReactionTimer[k, (int)ReactionTo.Units] < 0 && enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                        ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                }
                                                else if (ReactionTimer[k, (int)ReactionTo.Units] < 0)
                                                {
                                                    if (enemy.GetComponent<PlanetScript>().SpawnShip(Planet[i], enemy, GetPercent(Planet[i], enemy.GetComponent<PlanetScript>().units + enemy.GetComponent<PlanetScript>().shields, Planet[i].GetComponent<PlanetScript>().units) * (1 + FuzzyMath.GetCOG(w1, w2, w3))))
                                                        ReactionTimer[k, (int)ReactionTo.Units] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Units, (int)ReactionType.Max]);
                                                }
                                            }
                                        }
                                    }

                                    // 4. Decide Treaty Alliance
                                    if (GlobalVar.aliveFactions > 3)
                                    {
                                        // Trust and alliance phase, identical to the other
                                        // advanced branches, run inside the planet loop.
                                        if (ReactionTimer[k, (int)ReactionTo.Trust] < 0)
                                        {
                                            ReactionTimer[k, (int)ReactionTo.Trust] = UnityEngine.Random.Range(reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Min], reactionMatrix[(int)GS.faction[k].AISkill, (int)ReactionTo.Trust, (int)ReactionType.Max]);

                                            // Running maximum over the others' militaryPower,
                                            // starting from faction 0's entry.
                                            int strongestEnemy = 0;
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != GS.faction[k].rival)
                                                {
                                                    // Time-since-attacked bonus. For example, 500 adds 5
                                                    // for every faction except the rival.
                                                    GS.faction[k].trust[f1] += GS.faction[k].timeSinceAttacked[f1] / 100;
                                                }

                                                if (k != f1)
                                                {
                                                    if (GS.faction[k].militaryPower < GS.faction[f1].militaryPower)
                                                    {
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }

                                                    if (GS.faction[k].ownedWorlds < GS.faction[f1].ownedWorlds)
                                                    {
                                                        // World-count penalty. For example, 9 against own 3
                                                        // costs 0.3.
                                                        GS.faction[k].trust[f1] -= (GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds) * 0.1f;
                                                    }
                                                    else
                                                    {
                                                        GS.faction[k].trust[f1] += 0.5f;
                                                    }
                                                    // Same x-independent maximum search over f1.
                                                    for (int x = 0; x < (int)GlobalVar.Faction.Total; x++)
                                                    {
                                                        if (f1 != x && GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                                        {
                                                            strongestEnemy = f1;
                                                        }
                                                    }
                                                }
                                            }
                                            if (strongestEnemy != 0 && strongestEnemy != GS.faction[k].ally)
                                            {
                                                if (strongestEnemy == GS.faction[k].desiredAlly)
                                                {
                                                    // Halved penalty for a strongest faction that is
                                                    // also the desired ally.
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * 0.5f * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                                else
                                                {
                                                    GS.faction[k].trust[strongestEnemy] -= (GS.faction[strongestEnemy].militaryPower / (GS.faction[k].militaryPower + 1)) * (Time.deltaTime * GlobalVar.GameSpeed);
                                                }
                                            }


                                            // Factions rivalling this one lose 0.5 trust toward
                                            // it.
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                if (f1 != k && GS.faction[f1].rival == k)
                                                {
                                                    GS.faction[f1].trust[k] -= 0.5f;
                                                }
                                            }
                                            if (GS.faction[k].ally != 99)
                                            {
                                                // Second time-since-attacked bonus, for the current
                                                // ally.
                                                GS.faction[k].trust[GS.faction[k].ally] += GS.faction[k].timeSinceAttacked[GS.faction[k].ally] / 100;
                                            }

                                            if (GS.faction[k].rival != 0)
                                            {
                                                // Rival penalty, plus bonuses for shared rivals and
                                                // penalties for the rival's allies.
                                                GS.faction[k].trust[GS.faction[k].rival] -= 0.5f;
                                                for (int y = 0; y < (int)GlobalVar.Faction.Total; y++)
                                                {
                                                    if (k != y)
                                                    {
                                                        if (GS.faction[k].rival == GS.faction[y].rival)
                                                        {
                                                            GS.faction[k].trust[y] += 2.5f;
                                                        }

                                                        if (GS.faction[k].rival == GS.faction[y].ally)
                                                        {
                                                            GS.faction[k].trust[y] -= 2.5f;
                                                        }
                                                    }
                                                }
                                            }


                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                // Clamps trust to ±500 after all changes.
                                                if (GS.faction[k].trust[f1] > 500)
                                                {
                                                    GS.faction[k].trust[f1] = 500;
                                                }
                                                else if (GS.faction[k].trust[f1] < -500)
                                                {
                                                    GS.faction[k].trust[f1] = -500;
                                                }
                                            }

                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                desireValues[f1].Clear();
                                                if (f1 != k)
                                                {

                                                    // Power ratio, negated above 2.5. For example, 350
                                                    // against own 99 gives −3.5.
                                                    float dVal = GS.faction[f1].militaryPower / (GS.faction[k].militaryPower + 1);
                                                    if (dVal > 2.5f)
                                                    {
                                                        dVal = -dVal;
                                                    }
                                                    desireValues[f1].Add(dVal);
                                                    // Research-rate ratio term.
                                                    float dVal2 = GS.faction[f1].researchRate / GS.faction[k].researchRate;
                                                    desireValues[f1].Add(dVal2);
                                                    // World ratio term, computed in float.
                                                    float dVal3 = ((float)GS.faction[f1].ownedWorlds / GS.faction[k].ownedWorlds);
                                                    desireValues[f1].Add(dVal3);
                                                    // Trust / 10. For example, −200 gives −20, which
                                                    // weighs as heavily as being the rival.
                                                    float dVal4 = (GS.faction[k].trust[f1] / 10);
                                                    desireValues[f1].Add(dVal4);
                                                    if (GS.faction[k].rival == f1)
                                                    {
                                                        desireValues[f1].Add(-20);
                                                    }
                                                    // Alliance status term: −10, +5 or +2.5.
                                                    if (GS.faction[f1].ally != 99 && GS.faction[f1].ally != k)
                                                    {
                                                        desireValues[f1].Add(-10);
                                                    }
                                                    else if (GS.faction[f1].ally == k)
                                                        desireValues[f1].Add(5);
                                                    else if (GS.faction[f1].ally == 99)
                                                        desireValues[f1].Add(2.5f);

                                                }
                                            }
                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                // Each candidate's desire is reset to 0 and
                                                // re-summed from this pass's terms.
                                                GS.faction[k].AI_allyDesire[f1] = 0;
                                                if (f1 != k)
                                                {
                                                    for (int x = 0; x < desireValues[f1].Count; x++)
                                                    {
                                                        GS.faction[k].AI_allyDesire[f1] += desireValues[f1][x];
                                                    }
                                                }
                                                // Dead factions are forced to −100.
                                                if (!GS.faction[f1].isAlive)
                                                    GS.faction[k].AI_allyDesire[f1] = -100;
                                            }

                                            for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                            {
                                                // desiredAlly moves only to a strictly higher
                                                // desire.
                                                if (f1 != k && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] < GS.faction[k].AI_allyDesire[f1])
                                                    GS.faction[k].desiredAlly = f1;
                                            }

                                            // Rival re-pick gated by rivalCooldown.
                                            if (GS.faction[k].rivalCooldown < 0)
                                            {
                                                int current = GS.faction[k].rival;
                                                int potential;
                                                if (k != 1)
                                                {
                                                    potential = 1;
                                                }
                                                else
                                                {
                                                    potential = 2;
                                                }

                                                for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                                {
                                                    // Keeps the least trusted other faction.
                                                    if (x != k && x != potential && GS.faction[k].trust[potential] > GS.faction[k].trust[x])
                                                    {
                                                        potential = x;
                                                    }
                                                }

                                                // A rival change restarts the cooldown and posts a
                                                // notice.
                                                if (potential != current)
                                                {
                                                    GS.faction[k].rival = potential;
                                                    GS.faction[k].rivalCooldown = GS.faction[k].o_rivalCooldown;
                                                    TempNotifications.Push(GS.faction[k].colour, GS.faction[k].name + " declares " + GS.faction[potential].name + " its Rival");
                                                }
                                            }
                                        }

                                        //5. Action Decisions
                                        if (GS.faction[k].allyCooldown < 0)
                                        {
                                            // Alliance offers on allyCooldown expiry, using the
                                            // 80% switching rule.
                                            if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].ally == 99)
                                            {
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                            else if (GS.faction[k].ally != 99 && GS.faction[k].AI_allyDesire[GS.faction[k].desiredAlly] * 0.8f > GS.faction[k].AI_allyDesire[GS.faction[k].ally])
                                            {
                                                GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                            }
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 3)
                                    {
                                        // Three factions left: the strongest is marked −500 and
                                        // the other two are set to mutual trust 250.
                                        int strongestEnemy = 0;
                                        for (int f1 = 1; f1 < (int)GlobalVar.Faction.Total; f1++)
                                        {
                                            if (GS.faction[f1].militaryPower > GS.faction[strongestEnemy].militaryPower)
                                            {
                                                strongestEnemy = f1;
                                            }
                                        }
                                        if (strongestEnemy != k)
                                            GS.faction[k].trust[strongestEnemy] = -500;

                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive && x != k && x != strongestEnemy)
                                            {
                                                GS.faction[k].trust[x] = 250;
                                                GS.faction[x].trust[k] = 250;
                                            }
                                        }

                                        // Offer or clear the ally field, as in the other advanced
                                        // branches.
                                        if (GS.faction[k].desiredAlly != GS.faction[k].ally && GS.faction[k].trust[GS.faction[k].desiredAlly] > 0)
                                        {
                                            GlobalFunctions.Offer_Peace(GS, k, GS.faction[k].desiredAlly);
                                        }
                                        else if (GS.faction[k].trust[GS.faction[k].desiredAlly] <= 0)
                                        {
                                            GS.faction[k].ally = 99;
                                        }
                                    }
                                    else if (GlobalVar.aliveFactions == 2)
                                    {
                                        // Two factions left: every living faction's trust is set
                                        // to −500.
                                        for (int x = 1; x < (int)GlobalVar.Faction.Total; x++)
                                        {
                                            if (GS.faction[x].isAlive)
                                            {
                                                for (int y = 1; y < (int)GlobalVar.Faction.Total; y++)
                                                    GS.faction[x].trust[y] = -500;
                                            }
                                        }
                                    }
                                    // Breaks the alliance when trust in the ally falls below −100.
                                    if (GS.faction[k].ally != 99 && GS.faction[k].trust[GS.faction[k].ally] < -100)
                                    {
                                        GlobalFunctions.Break_Alliance(GS, k, GS.faction[k].ally);
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Research runs for every living AI faction on every frame, whether or not a
                // decision pass ran.
                if (GS.faction[k].currentResearch != ResearchInfo.ResearchType.Total)
                {
                    // Points grow at researchRate scaled by frame time and game speed. For
                    // example, rate 5 at speed 1 gains 5 points per second.
                    GS.faction[k].researchPoints += GS.faction[k].researchRate * Time.deltaTime * GlobalVar.GameSpeed;
                    // On reaching the cost for the current type, its level rises by 1. For
                    // example, with rate 5 a cost of 100 takes 20 seconds.
                    if (GS.faction[k].researchPoints >= GS.faction[k].researchCost[(int)GS.faction[k].currentResearch])
                    {
                        // The level goes up by exactly one per completed research.
                        GS.faction[k].Research[(int)GS.faction[k].currentResearch] = GS.faction[k].Research[(int)GS.faction[k].currentResearch] + 1;
                        // Clearing the choice to Total lets the next decision pass call
                        // Decide_Research.
                        GS.faction[k].currentResearch = ResearchInfo.ResearchType.Total;
                        // Points restart at 0, and any amount above the cost is dropped.
                        GS.faction[k].researchPoints = 0;
                    }
                }

                // All five timers count down by Time.deltaTime, without GlobalVar.GameSpeed. AI
                // reaction times therefore do not speed up with game speed, while research does.
                // Timers keep falling below 0 until a check redraws them.
                ReactionTimer[k, (int)ReactionTo.Standard] -= Time.deltaTime;
                ReactionTimer[k, (int)ReactionTo.Research] -= Time.deltaTime;
                ReactionTimer[k, (int)ReactionTo.Upgrading] -= Time.deltaTime;
                ReactionTimer[k, (int)ReactionTo.Units] -= Time.deltaTime;
                ReactionTimer[k, (int)ReactionTo.Trust] -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Sets the faction's next research through GlobalActions.Set_Research. The AIType argument is
    /// not read: the switch uses the faction's own AIType. A type with no case sets nothing.
    /// </summary>
    private void Decide_Research(GlobalVar.AIType AIType, int faction_, GameScript GS_)
    {
        float w1 = 0;
        float w2 = 0;
        float w3 = 0;
        float w4 = 0;
        // Fair share of the map per alive faction. For example, 4 alive gives 0.25. The fuzzy
        // weights compare this faction's holdings against it.
        float maxAmountFactions = 1.0f / GlobalVar.aliveFactions;

        // Counts every connection of every owned planet during the AutoDeploy scan, for the
        // WarpDrive weight.
        int nConnections = 0;
        // Each rule-based and fuzzy case returns or breaks after at most one Set_Research
        // decision, or after the random retries.
        switch (GS_.faction[faction_].AIType)
        {
            // Rule-based order: the first level of ShipConstruction, then WarpDrive, then
            // PlanetShields, then AutoDeploy. The method returns after the first one set.
            case GlobalVar.AIType.S_RuleBase:

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.AutoDeploy);
                    return;
                }

                // Then the tree is levelled: the first type x found below some other type's level,
                // and below its own MaxLevel, is chosen. So lagging types catch up; for example,
                // levels 3 and 1 pick the one at 1.
                for (int i = 0; i < (int)ResearchInfo.ResearchType.Total; i++)
                {
                    for (int x = 0; x < (int)ResearchInfo.ResearchType.Total; x++)
                    {
                        // Pairs are scanned with the leader i in the outer loop, so lower-index
                        // leaders are checked first.
                        if (GS_.faction[faction_].Research[i] > GS_.faction[faction_].Research[x] && GS_.faction[faction_].Research[x] < GetComponent<ResearchInfo>().Research_[x].MaxLevel)
                        {
                            GlobalActions.Set_Research((GlobalVar.Faction)faction_, (ResearchInfo.ResearchType)x);
                            return;
                        }
                    }
                }


                // Fallback: up to 10 random types, stopping once currentResearch is no longer
                // Total. If Set_Research never sets one, the faction stays without research until
                // the next call.
                int ii = 0;
                while (GS_.faction[faction_].currentResearch == ResearchInfo.ResearchType.Total && ii < 10)
                {
                    ii++;
                    // Integer Random.Range gives any index from 0 to ResearchType.Total − 1.
                    int pick = UnityEngine.Random.Range(0, (int)ResearchInfo.ResearchType.Total);
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, (ResearchInfo.ResearchType)pick);
                }

                break;
            // The advanced rule-based style uses the same order, levelling and fallback as the
            // simple one.
            case GlobalVar.AIType.A_RuleBase:

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                    return;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == 0)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.AutoDeploy);
                    return;
                }

                // Same levelling scan, bringing the first lagging, non-maxed type up.
                for (int i = 0; i < (int)ResearchInfo.ResearchType.Total; i++)
                {
                    for (int x = 0; x < (int)ResearchInfo.ResearchType.Total; x++)
                    {
                        if (GS_.faction[faction_].Research[i] > GS_.faction[faction_].Research[x] && GS_.faction[faction_].Research[x] < GetComponent<ResearchInfo>().Research_[x].MaxLevel)
                        {
                            GlobalActions.Set_Research((GlobalVar.Faction)faction_, (ResearchInfo.ResearchType)x);
                            return;
                        }
                    }
                }


                // Same ten-try random fallback.
                int i2 = 0;
                while (GS_.faction[faction_].currentResearch == ResearchInfo.ResearchType.Total && i2 < 10)
                {
                    i2++;
                    int pick = UnityEngine.Random.Range(0, (int)ResearchInfo.ResearchType.Total);
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, (ResearchInfo.ResearchType)pick);
                }

                break;
            // Fuzzy weights: w1 PlanetShields, w2 ShipConstruction, w3 WarpDrive, w4 AutoDeploy. A
            // type already at MaxLevel keeps weight 0, except where it is forced to 1 below.
            case GlobalVar.AIType.S_FuzzyLogic:
                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel)
                {
                    // w1 weighs shield coverage over non-Small owned planets.
                    int TotalPlanets = 0;

                    float SmallShield = 0;

                    for (int i = 1; i < Planet.Length; i++)
                    {
                        if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_ && Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                        {
                            TotalPlanets++;

                            // Defensive planets count 1 and Balanced count 0.25 toward
                            // SmallShield.
                            if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Defensive)
                            {
                                SmallShield++;
                            }
                            else if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Balanced)
                            {
                                SmallShield += 0.25f;
                            }

                        }

                    }
                    // Zero counts are raised to 1. totalNonSmallPlanets is a class field, so this
                    // also ends Update's counting pass.
                    if (totalNonSmallPlanets == 0)
                        totalNonSmallPlanets = 1;
                    if (TotalPlanets == 0)
                        TotalPlanets = 1;

                    // w1 = (own / (map × share)) × (score / own). Example: 20 non-Small planets
                    // and 4 alive give 5 per share. Own 4 with 2 Defensive and 1 Balanced score
                    // 2.25, so w1 = (4/5) × (2.25/4) = 0.45.
                    w1 = (TotalPlanets / (totalNonSmallPlanets * maxAmountFactions)) * (SmallShield / TotalPlanets);
                    if (w1 > 1)
                        w1 = 1;
                }

                // No ShipConstruction yet forces w2 = 1, and that is picked first below.
                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == 0)
                {
                    w2 = 1;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel)
                {
                    // Otherwise w2 = (1 + alive stronger factions) / aliveFactions. For example,
                    // one stronger faction out of 4 alive gives 0.5.
                    int currentAmount = 1;
                    for (int i = 0; i < (int)GlobalVar.Faction.Total; i++)
                    {
                        if (i != faction_ && GS_.faction[i].isAlive && GS_.faction[i].militaryPower > GS_.faction[faction_].militaryPower)
                        {
                            currentAmount++;
                        }
                    }

                    // Float division, so 3 stronger of 4 alive give 1 and force ShipConstruction
                    // again.
                    w2 = (float)currentAmount / GlobalVar.aliveFactions;

                }


                // w4 is the highest share of own neighbours on any owned planet, unless AutoDeploy
                // is maxed.
                for (int i = 1; i < Planet.Length; i++)
                {
                    if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_)
                    {
                        int nAlliedConnections = 0;
                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                        {
                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == faction_)
                                nAlliedConnections++;
                            // Every connection counts, owned or not. For example, 3 owned planets
                            // with 4 links each give 12.
                            nConnections++;
                        }

                        // A planet with 3 of 4 neighbours owned raises w4 to 0.75 if that beats
                        // the current value.
                        if ((float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count > w4 && GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel)
                        {
                            w4 = (float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count;
                        }
                    }
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                {
                    // w3 = owned planets' connections / (totalConnections × share), with no cap.
                    // For example, 12 / (60 × 0.25) = 0.8.
                    w3 = nConnections / (totalConnections * maxAmountFactions);
                }

                // No WarpDrive yet forces w3 to 1, unless ShipConstruction is already forced.
                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == 0 && w2 != 1)
                {
                    w3 = 1;
                }

                // Forced values come first: ShipConstruction, then PlanetShields, then WarpDrive.
                // After that, a strict maximum decides, and ties at the top reach the last branch.
                if (w2 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                }
                else if (w1 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                }
                else if (w3 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                }
                else if (w1 > w2 && w1 > w4 && w1 > w3)
                {
                    // A strict maximum is needed. For example, w1 = 0.6 and w2 = 0.6 match none of
                    // these branches.
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                }
                else if (w2 > w1 && w2 > w4 && w2 > w3)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                }
                else if (w4 > w1 && w4 > w2 && w4 > w3)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.AutoDeploy);
                }
                else if (w3 > w1 && w3 > w2 && w3 > w4)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                }
                else
                {
                    // The tie branch sets nothing and only logs when some type is still below
                    // MaxLevel.
                    if (!(GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel))
                        Debug.Log("Error in Simple Fuzzy Weight Comparison   " + w1 + "_" + w2 + "_" + w4 + "_" + w3);
                }

                break;
            // The advanced fuzzy style computes the same weights as the simple fuzzy one. The
            // difference is in the tie handling at the end.
            case GlobalVar.AIType.A_FuzzyLogic:
                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel)
                {
                    int TotalPlanets = 0;

                    float SmallShield = 0;

                    for (int i = 1; i < Planet.Length; i++)
                    {
                        if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_ && Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                        {
                            TotalPlanets++;

                            if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Defensive)
                            {
                                SmallShield++;
                            }
                            else if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Balanced)
                            {
                                SmallShield += 0.25f;
                            }

                        }

                    }
                    if (totalNonSmallPlanets == 0)
                        totalNonSmallPlanets = 1;
                    if (TotalPlanets == 0)
                        TotalPlanets = 1;

                    // Same shield weight. For example, 3 owned non-Small planets, all Defensive,
                    // on a 12-planet map with 3 alive give (3/4) × 1 = 0.75.
                    w1 = (TotalPlanets / (totalNonSmallPlanets * maxAmountFactions)) * (SmallShield / TotalPlanets);
                    if (w1 > 1)
                        w1 = 1;
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == 0)
                {
                    w2 = 1;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel)
                {
                    int currentAmount = 1;
                    for (int i = 0; i < (int)GlobalVar.Faction.Total; i++)
                    {
                        if (i != faction_ && GS_.faction[i].isAlive && GS_.faction[i].militaryPower > GS_.faction[faction_].militaryPower)
                        {
                            currentAmount++;
                        }
                    }

                    // Same rank-based ShipConstruction weight.
                    w2 = (float)currentAmount / GlobalVar.aliveFactions;

                }


                for (int i = 1; i < Planet.Length; i++)
                {
                    if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_)
                    {
                        int nAlliedConnections = 0;
                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                        {
                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == faction_)
                                nAlliedConnections++;
                            nConnections++;
                        }

                        if ((float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count > w4 && GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel)
                        {
                            w4 = (float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count;
                        }
                    }
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                {
                    // Same uncapped WarpDrive weight.
                    w3 = nConnections / (totalConnections * maxAmountFactions);
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == 0 && w2 != 1)
                {
                    w3 = 1;
                }

                // Same priority: forced weights first, then the strict maximum.
                if (w2 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                }
                else if (w1 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                }
                else if (w3 == 1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                }
                else if (w1 > w2 && w1 > w4 && w1 > w3)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                }
                else if (w2 > w1 && w2 > w4 && w2 > w3)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                }
                else if (w4 > w1 && w4 > w2 && w4 > w3)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.AutoDeploy);
                }
                else if (w3 > w1 && w3 > w2 && w3 > w4)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                }
                else
                {
                    if (!(GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel))
                    {
                        // A tie between w1 and w2 picks ShipConstruction while it is below
                        // MaxLevel. Other ties are only logged.
                        if(w1 == w2)
                        {
                            if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel)
                            {
                                GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                            }
                        }
                        else
                            Debug.Log("Error in Simple Fuzzy Weight Comparison   " + w1 + "_" + w2 + "_" + w4 + "_" + w3);
                    }
                }

                break;
            // Weighted-random style: the same four weights, drawn at random instead of compared.
            case GlobalVar.AIType.SA_FuzzyLogic:
                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel)
                {
                    int TotalPlanets = 0;

                    float SmallShield = 0;

                    for (int i = 1; i < Planet.Length; i++)
                    {
                        if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_ && Planet[i].GetComponent<PlanetScript>()._size != PlanetScript.Size.Small)
                        {
                            TotalPlanets++;

                            if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Defensive)
                            {
                                SmallShield++;
                            }
                            else if (Planet[i].GetComponent<PlanetScript>()._type == PlanetScript.Type.Balanced)
                            {
                                SmallShield += 0.25f;
                            }

                        }

                    }
                    if (totalNonSmallPlanets == 0)
                        totalNonSmallPlanets = 1;
                    if (TotalPlanets == 0)
                        TotalPlanets = 1;

                    // Same shield weight, capped at 1.
                    w1 = (TotalPlanets / (totalNonSmallPlanets * maxAmountFactions)) * (SmallShield / TotalPlanets);
                    if (w1 > 1)
                        w1 = 1;
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == 0)
                {
                    w2 = 1;
                }
                else if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel)
                {
                    int currentAmount = 1;
                    for (int i = 0; i < (int)GlobalVar.Faction.Total; i++)
                    {
                        if (i != faction_ && GS_.faction[i].isAlive && GS_.faction[i].militaryPower > GS_.faction[faction_].militaryPower)
                        {
                            currentAmount++;
                        }
                    }

                    // Same rank-based weight.
                    w2 = (float)currentAmount / GlobalVar.aliveFactions;

                }


                for (int i = 1; i < Planet.Length; i++)
                {
                    if (Planet[i].GetComponent<PlanetScript>().ownedBy == faction_)
                    {
                        int nAlliedConnections = 0;
                        for (int j = 0; j < Planet[i].GetComponent<PlanetScript>().connections.Count; j++)
                        {
                            if (Planet[Planet[i].GetComponent<PlanetScript>().connections[j]].GetComponent<PlanetScript>().ownedBy == faction_)
                                nAlliedConnections++;
                            nConnections++;
                        }

                        if ((float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count > w4 && GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel)
                        {
                            w4 = (float)nAlliedConnections / Planet[i].GetComponent<PlanetScript>().connections.Count;
                        }
                    }
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] != GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel)
                {
                    // Same uncapped WarpDrive weight, which can make WarpDrive more likely than
                    // the others combined.
                    w3 = nConnections / (totalConnections * maxAmountFactions);
                }

                if (GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == 0 && w2 != 1)
                {
                    w3 = 1;
                }

                // Picks at random in proportion to the weights, in the order w1, w2, w4, w3. A
                // forced weight of 1 only raises that type's odds here.
                float result = UnityEngine.Random.Range(0, w1 + w2 + w3 + w4);
                // Example: weights 0.2, 0.5, 0.1 and 0.2 split 0 to 1 into 0–0.2 shields, 0.2–0.7
                // ship construction, 0.7–0.8 auto deploy and 0.8–1 warp drive. So 0.65 picks
                // ShipConstruction.
                if (result > 0 && result < w1)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.PlanetShields);
                }
                else if (result > w1 && result < w1 + w2)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.ShipConstruction);
                }
                else if (result > w1 + w2 && result < w1 + w2 + w4)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.AutoDeploy);
                }
                else if (result > w1 + w2 + w4 && result < w1 + w2 + w3 + w4)
                {
                    GlobalActions.Set_Research((GlobalVar.Faction)faction_, ResearchInfo.ResearchType.WarpDrive);
                }
                else
                {
                    // A boundary hit or all-zero weights set nothing and log, unless all four
                    // types are maxed.
                    if (!(GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.PlanetShields] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.PlanetShields].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.ShipConstruction] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.ShipConstruction].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.AutoDeploy] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.AutoDeploy].MaxLevel &&
                       GS_.faction[faction_].Research[(int)ResearchInfo.ResearchType.WarpDrive] == GetComponent<ResearchInfo>().Research_[(int)ResearchInfo.ResearchType.WarpDrive].MaxLevel))
                        Debug.Log("Error in Simple Fuzzy Weight Comparison   " + w1 + "_" + w2 + "_" + w4 + "_" + w3);
                }

                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Returns the share of origin's units to send, in percent, rounded up to a multiple of 10.
    /// smallForce is what must be beaten and largeForce is the supply. Units on connected planets
    /// owned by anyone else are held back as opposition.
    /// </summary>
    private float GetPercent(GameObject origin, float smallForce, float largeForce)
    {
        // oppForce sums units on every connected planet (c_go) with a different owner, ally and
        // owner 0 included.
        float oppForce = 0;
        foreach (GameObject go in origin.GetComponent<PlanetScript>().c_go)
        {
            // The comparison uses the origin's current owner, so it follows ownership changes.
            if (go.GetComponent<PlanetScript>().ownedBy != origin.GetComponent<PlanetScript>().ownedBy)
            {
                oppForce += go.GetComponent<PlanetScript>().units;
            }
        }
        float force = 0;
        // If what remains after covering oppForce still beats smallForce, that remainder is the
        // force to send.
        if (largeForce - oppForce > smallForce)
        {
            force = largeForce - oppForce;
        }
        // A double is used so Math.Ceiling can round it.
        double percent = 0;
        // force stays 0 when the remainder was not enough, so only smallForce is sent.
        if (force == 0)
        {
            percent = smallForce / largeForce;
        }
        else
        {
            percent = force / largeForce;
        }
        // Adds a 5-point margin. For example, 30 of 60 units gives 0.55, so an exact half is not
        // sent as 50.
        percent += 0.05f;
        // Scales to tenths before rounding: 0.55 becomes 5.5.
        percent *= 10;
        // Rounds up, so 5.5 becomes 6. With 10 opposing units, 50 of 60 gives 0.883, which scales
        // to 8.83 and rounds to 9.
        percent = Math.Ceiling(percent);
        percent *= 10;
        // Back to percent: 6 becomes 60 and 9 becomes 90.
        return (float)percent;
    }
}
