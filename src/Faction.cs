/*
 * Holds one faction's data: its identity, research state, statistics, trust and diplomacy values,
 * and the kind of controller and skill level that drives it. The constructor picks a name and
 * description from the faction enum value and copies the colour from GlobalVar.Colour. It also
 * marks whether this is the player's faction, zeroes the per-faction arrays and assigns the AI
 * type. The research panel reads and advances the research levels, current research and points.
 * The diplomacy window reads and changes ally, rival and the cooldowns.
 */
using UnityEngine;

//---------------FACTION CLASS(STRUCT)---------------
[System.Serializable]
public class Faction
{
    //data for factions only
    public string name, desc;
    public Color colour;
    public bool isPlayer;

    //RESEARCH
    public int[] Research = new int[(int)ResearchInfo.ResearchType.Total];
    /// <summary>
    /// ResearchType.Total stands for no research selected.
    /// </summary>
    public ResearchInfo.ResearchType currentResearch = ResearchInfo.ResearchType.Total;//only need size of ResearchType-1
    public float researchPoints;
    /// <summary>
    /// Starting value for researchRate; the research panel adds rate × frame time × game speed to
    /// researchPoints each frame.
    /// </summary>
    public const float o_researchRate = 0.2f;
    public float researchRate = o_researchRate;
    /// <summary>
    /// Cost per research type, indexed by ResearchType; research completes when the points reach
    /// the entry for the current type.
    /// </summary>
    public float[] researchCost = new float[(int)ResearchInfo.ResearchType.Total];

    //STATS
    public int ownedWorlds, militaryPower;
    public AI_Controller.SkillLevel AISkill;

    //TRUST
    public float[] trust = new float[(int)GlobalVar.Faction.Total];
    public int desiredAlly;//the faction that they would like to allt with
    public int rival;
    /// <summary>
    /// 99 means no ally; the diplomacy window checks for it before indexing faction names.
    /// </summary>
    public int ally = 99;
    public float allyTimer_MAX = 10;
    public float allyTimer = 10;

    //suprise attack react system
    public float[] timeSinceAttacked = new float[(int)GlobalVar.Faction.Total];

    //Calculating desiredAlly
    public float[] AI_allyDesire = new float[(int)GlobalVar.Faction.Total];

    //Rival and ally cooldown
    public float o_rivalCooldown = 120;//2 mins
    /// <summary>
    /// The o_ values are the full lengths; declaring a rival resets rivalCooldown to
    /// o_rivalCooldown.
    /// </summary>
    public float rivalCooldown = 120;//2 mins
    public float o_allyCooldown = 150;//2.5 mins
    public float allyCooldown = 150;//2.5 mins

    //AI INFO
    public bool isAlive;
    public GlobalVar.AIType AIType;



    public Faction(GlobalVar.Faction _faction)
    {
        //assign faction name, and info
        switch (_faction)
        {
            case GlobalVar.Faction.Neutral:
                name = "Neutral";
                desc = "_";
            break;
            case GlobalVar.Faction.F1:
                name = "Lt. Blue";
                desc = "Trump's Paradise";
            break;
            case GlobalVar.Faction.F2:
                name = "Red";
                desc = "blah blah";
            break;
            case GlobalVar.Faction.F3:
                name = "Green";
                desc = "blah blah 3";
            break;
            case GlobalVar.Faction.F4:
                name = "Pink";
                desc = "blah blah 4";
                break;
            case GlobalVar.Faction.F5:
                name = "Yellow";
                desc = "blah blah 5";
                break;
            case GlobalVar.Faction.F6:
                name = "Blue";
                desc = "blah blah 6";
                break;
            case GlobalVar.Faction.F7:
                name = "Orange";
                desc = "blah blah 7";
                break;
            case GlobalVar.Faction.F8:
                name = "Purple";
                desc = "blah blah 8";
                break;

            // Any value outside Neutral and F1 to F8, such as Total, leaves name and desc null and
            // logs an error.
            default:
                Debug.Log("Error in _faction switch in FactionClass");
                break;

        }

        isAlive = true;

        colour = GlobalVar.Colour[((int)_faction)];

        //check if is players faction or AI faction
        if (GlobalVar.playerFaction == _faction)
        {
            // isPlayer is decided once here from GlobalVar.playerFaction, so playerFaction has to
            // be set before factions are built.
            isPlayer = true;
        }
        else
        {
            isPlayer = false;
        }

        //initailise all stats
        for (int j = 0; j < (int)ResearchInfo.ResearchType.Total; j++)
        {
            Research[j] = 0;
        }
        for (int j = 0; j < (int)GlobalVar.Faction.Total; j++)
        {
            timeSinceAttacked[j] = 0;
            AI_allyDesire[j] = 0;
        }

        //ASSIGN AI TYPE
        if(!isPlayer)
        {

            //TESTING AI MATCHES
            if(GlobalVar.isTuring == true || GlobalVar.isBrawl == true)
            {
                // Test matches give F2 to F6 each a fixed type and skill. F1 gets one only in a
                // brawl, and F7, F8 and any other value keep their field defaults.
                switch (_faction)
                {
                case GlobalVar.Faction.F1://single 

                    if (GlobalVar.isBrawl == true)
                    {
                        AIType = GlobalVar.AIType.SA_FuzzyLogic;
                        AISkill = AI_Controller.SkillLevel.Elite;
                    }
                    else
                    {
                        //leave for client
                    }

                    break;

                case GlobalVar.Faction.F2://single
                    AIType = GlobalVar.AIType.S_FuzzyLogic;
                    AISkill = AI_Controller.SkillLevel.FIXED;
                    break;

                case GlobalVar.Faction.F3://standard
                    AIType = GlobalVar.AIType.A_FuzzyLogic;
                    AISkill = AI_Controller.SkillLevel.Pro;
                    break;

                case GlobalVar.Faction.F4://single
                    AIType = GlobalVar.AIType.SA_FuzzyLogic;
                    AISkill = AI_Controller.SkillLevel.Elite;
                    break;

                case GlobalVar.Faction.F5://standard
                    AIType = GlobalVar.AIType.A_RuleBase;
                    AISkill = AI_Controller.SkillLevel.Pro;
                    break;

                case GlobalVar.Faction.F6://single
                    AIType = GlobalVar.AIType.S_RuleBase;
                    AISkill = AI_Controller.SkillLevel.FIXED;
                    break;

                default:

                    break;
                }
            }
            else
            {
                AIType = GlobalVar.AIType_;

                // A SkillLevel of Total in GlobalVar means no level was chosen, so one is picked
                // below.
                if (GlobalVar.SkillLevel != AI_Controller.SkillLevel.Total)
                {
                    AISkill = GlobalVar.SkillLevel;
                }
                else//do random
                {
                    if (AIType == GlobalVar.AIType.S_RuleBase || AIType == GlobalVar.AIType.S_FuzzyLogic)
                    {
                        AISkill = AI_Controller.SkillLevel.FIXED;
                    }
                    else
                    {
                        // The int overload of Random.Range excludes its upper bound, so 6 is never
                        // returned.
                        AISkill = ((AI_Controller.SkillLevel)Random.Range(2, 6));//between levels 2 to 5
                    }
                }
            }

            
        }
        else
        {
            // The player's faction is always marked Human, whatever the global AI settings.
            AIType = GlobalVar.AIType.Human;
        }

    }
}
