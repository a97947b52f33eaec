/*
 * Drives the main menu scene. Each frame it moves from the any-key screen to the main canvas,
 * copies dropdown choices into the static GlobalVar settings and watches for a typed key sequence.
 * The public methods are button and toggle handlers that set GlobalVar fields and then load a
 * scene, so GlobalVar is the shared state the loaded scene reads. Start resets the brawl and
 * turing flags and the player faction, so values from an earlier run don't carry over.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class F_MainMenu : MonoBehaviour
{
    public Canvas canvasAnyKey;
    public Canvas canvasMain;
    public Canvas canvasStart;
    public Canvas canvasCampaign;

    public GameObject groupAdvancedSkill;
    public GameObject groupBasicSkill;
    
    /// <summary>
    /// Index into Faction of the faction shown in the campaign view; it starts at 0 and wraps in
    /// Campaign_FactionSelect.
    /// </summary>
    private int currSelection;
    /// <summary>
    /// Count of letters matched so far in T-U-R-I-N-G; set back to 0 whenever the start canvas is
    /// not shown.
    /// </summary>
    private int turingStart;

    public Dropdown dropdownAIType;
    public Dropdown dropdownSimpleSkill;
    public Dropdown dropdownAdvancedSkill;
    public Dropdown dropdownMap;
    public GameObject[] Faction = new GameObject[8];

    void Start()
    {
        GlobalVar.isBrawl = false;
        GlobalVar.isTuring = false;
        GlobalVar.playerFaction = GlobalVar.Faction.F1;
    }

    private void Update()
    {
        // Any held key swaps the any-key canvas for the main canvas. Escape on the start canvas
        // returns to the any-key canvas, not to the main one.
        if (canvasAnyKey.gameObject.activeInHierarchy)
        {
            if (Input.anyKey)
            {
                canvasAnyKey.gameObject.SetActive(false);
                canvasMain.gameObject.SetActive(true);
            }
        }
        else if(Input.GetKeyDown(KeyCode.Escape) && canvasStart.gameObject.activeInHierarchy)
        {
            canvasAnyKey.gameObject.SetActive(true);
            canvasStart.gameObject.SetActive(false);
        }

        // Set_Skill reads which of these groups is active to pick the dropdown it uses.
        if (dropdownAIType.value == 0)
        {
            groupBasicSkill.SetActive(true);
            groupAdvancedSkill.SetActive(false);
        }
        else
        {
            groupBasicSkill.SetActive(false);
            groupAdvancedSkill.SetActive(true);
        }

        if (canvasStart.gameObject.activeInHierarchy)
        {
            // A letter counts only when the count equals its position, so wrong keys are ignored
            // rather than resetting it: T, X, U still reaches 2.
            if (Input.GetKeyDown(KeyCode.T) && turingStart == 0)
            {
                turingStart++;
            }
            if (Input.GetKeyDown(KeyCode.U) && turingStart == 1)
            {
                turingStart++;
            }
            if (Input.GetKeyDown(KeyCode.R) && turingStart == 2)
            {
                turingStart++;
            }
            if (Input.GetKeyDown(KeyCode.I) && turingStart == 3)
            {
                turingStart++;
            }
            if (Input.GetKeyDown(KeyCode.N) && turingStart == 4)
            {
                turingStart++;
            }
            if (Input.GetKeyDown(KeyCode.G) && turingStart == 5)
            {
                turingStart++;
            }

            if (turingStart == 6)
            {
                SceneManager.LoadScene("TuringTest");
            }
        }
        else
        {
            turingStart = 0;
        }

        // Written every frame, so Load_Test always sees the current dropdown choice.
        GlobalVar.selectedMap = dropdownMap.value;

        Set_Skill();

    }

    /// <summary>
    /// Flips both canvases, so they swap only if exactly one is active on entry.
    /// </summary>
    public void Toggle_Main_Start()
    {
        canvasMain.gameObject.SetActive(!canvasMain.gameObject.activeInHierarchy);
        canvasStart.gameObject.SetActive(!canvasStart.gameObject.activeInHierarchy);
    }

    public void Load_Settings()
    {
        SceneManager.LoadScene("Settings");
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void Toggle_Start_Campaign()
    {
        canvasStart.gameObject.SetActive(!canvasStart.gameObject.activeInHierarchy);
        canvasCampaign.gameObject.SetActive(!canvasCampaign.gameObject.activeInHierarchy);
    }

    public void Load_Campaign()
    {
        SceneManager.LoadScene("TestGame");
    }

    /// <summary>
    /// Steps one way and wraps: with 8 entries, -1 becomes 7 and 8 becomes 0. Only the selected
    /// entry stays active, and the stored faction is the index plus one, so index 0 gives enum
    /// value 1.
    /// </summary>
    public void Campaign_FactionSelect(bool forward)
    {
        if (forward)
        {
            currSelection++;
        }
        else
        {
            currSelection--;
        }

        if (currSelection < 0)
        {
            currSelection = Faction.Length - 1;
        }
        if (currSelection > Faction.Length - 1)
        {
            currSelection = 0;
        }

        for (int i = 0; i <= Faction.Length - 1; i++)
        {
            if (i == currSelection)
            {
                Faction[i].gameObject.SetActive(true);
            }
            else
            {
                Faction[i].gameObject.SetActive(false);
            }
        }

        GlobalVar.playerFaction =(GlobalVar.Faction) (currSelection+1);
    }

    public void Load_AIOnly()
    {
        GlobalVar.playerFaction = GlobalVar.Faction.Total;
        SceneManager.LoadScene("TestGame");
    }

    /// <summary>
    /// Writes only while the campaign canvas is shown. Advanced index 0 maps to SkillLevel.Total
    /// and index n to enum value n-1; basic index 0 is stored as 1. The AI type is the dropdown
    /// index plus one.
    /// </summary>
    public void Set_Skill()
    {
        if (canvasCampaign.gameObject.activeInHierarchy)
        {
            if (groupAdvancedSkill.activeInHierarchy)
            {
                if (dropdownAdvancedSkill.value == 0)
                {
                    GlobalVar.SkillLevel = AI_Controller.SkillLevel.Total;
                }
                else
                {
                    GlobalVar.SkillLevel = (AI_Controller.SkillLevel)(dropdownAdvancedSkill.value - 1);
                }
            }
            else
                GlobalVar.basicAISkill = dropdownSimpleSkill.value + 1f;

            GlobalVar.AIType_ = (GlobalVar.AIType)(dropdownAIType.value + 1);
        }
    }

    /// <summary>
    /// The toggle is found by scene object name, so an object with that name must exist when the
    /// handler runs.
    /// </summary>
    public void Toggle_Orbit(bool isGlobal)
    {
        if (isGlobal)
        {
            GlobalVar.isOrbitG = GameObject.Find("toggleOG").GetComponent<Toggle>().isOn;
        }
        else
        {
            GlobalVar.isOrbitL = GameObject.Find("toggleOL").GetComponent<Toggle>().isOn;
        }
    }

    public void Toggle_Beacons()
    {
        GlobalVar.isBeacons = GameObject.Find("toggleBeacons").GetComponent<Toggle>().isOn;
    }

    /// <summary>
    /// Loads by build index 3 rather than by name.
    /// </summary>
    public void Load_Multiplayer(int faction)
    {
        GlobalVar.playerFaction = (GlobalVar.Faction)faction;

        SceneManager.LoadScene(3);
    }

    public void Toggle_DevMode()
    {
        GlobalVar.devMode = !GlobalVar.devMode;
    }

    public void Load_Tutorial()
    {
        GlobalVar.playerFaction = GlobalVar.Faction.F1;
        GlobalVar.AIType_ = GlobalVar.AIType.S_RuleBase;
        SceneManager.LoadScene("Level_4");
    }

    /// <summary>
    /// testID 1 to 5 picks the AI type; other values leave it unchanged. Map values 0 to 3 load
    /// Brawl_0 to Brawl_3, 4 loads TestGame, and any other value loads nothing.
    /// </summary>
    public void Load_Test(int testID)
    {
        GlobalVar.playerFaction = GlobalVar.Faction.F1;

        switch (testID)
        {
            case 1:
                GlobalVar.AIType_ = GlobalVar.AIType.S_RuleBase;
                break;
            case 2:
                GlobalVar.AIType_ = GlobalVar.AIType.A_RuleBase;
                break;
            case 3:
                GlobalVar.AIType_ = GlobalVar.AIType.S_FuzzyLogic;
                break;
            case 4:
                GlobalVar.AIType_ = GlobalVar.AIType.A_FuzzyLogic;
                break;
            case 5:
                GlobalVar.AIType_ = GlobalVar.AIType.SA_FuzzyLogic;
                break;
            default:
                break;
        }

        switch (GlobalVar.selectedMap)
        {
            case 0:
                SceneManager.LoadScene("Brawl_0");
                break;
            case 1:
                SceneManager.LoadScene("Brawl_1");
                break;
            case 2:
                SceneManager.LoadScene("Brawl_2");
                break;
            case 3:
                SceneManager.LoadScene("Brawl_3");
                break;
            case 4:
                SceneManager.LoadScene("TestGame");
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// brawlID 1, 2 and 3 load Brawl_1, Brawl_3 and TestGame; other IDs only set the flags.
    /// </summary>
    public void Load_Brawl(int brawlID)
    {
        GlobalVar.isBrawl = true;
        GlobalVar.playerFaction = GlobalVar.Faction.Total;
        switch (brawlID)
        {
            case 1:
                SceneManager.LoadScene("Brawl_1");
                break;
            case 2:
                SceneManager.LoadScene("Brawl_3");
                break;
            case 3:
                SceneManager.LoadScene("TestGame");
                break;
            default:
                break;
        }
    }

}
