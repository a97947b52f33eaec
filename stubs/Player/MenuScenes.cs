// A stand-in for the Unity player, not Unity's code: builds in code the menu scenes the Unity editor would hold.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class MenuScenes
    {
        public static void MainMenu()
        {
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraControls>();
            camera.transform.position = new Vector3(0, 0, -10);

            F_MainMenu menu = new GameObject("MainMenu").AddComponent<F_MainMenu>();
            menu.canvasAnyKey = Canvas("canvasAnyKey", true);
            menu.canvasMain = Canvas("canvasMain", false);
            menu.canvasStart = Canvas("canvasStart", false);
            menu.canvasCampaign = Canvas("canvasCampaign", false);

            // Splash: a title and a backdrop mesh with vertex handles.
            Transform splash = menu.canvasAnyKey.transform;
            Text("textAnyKey", splash, "Press any key");
            GameObject backdrop = Add<MeshFilter>("Backdrop", splash).gameObject;
            Vector3[] corners = { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) };
            backdrop.GetComponent<MeshFilter>().mesh = new Mesh { vertices = corners };
            backdrop.AddComponent<MeshRenderer>();
            backdrop.AddComponent<VertHandler>();

            Transform main = menu.canvasMain.transform;
            Button("buttonStart", main, "Start", menu.Toggle_Main_Start);
            Button("buttonSettings", main, "Settings", menu.Load_Settings);
            Button("buttonExit", main, "Exit", menu.Exit);
            Button("buttonDevMode", main, "Dev Mode", menu.Toggle_DevMode);

            Transform start = menu.canvasStart.transform;
            Button("buttonBack", start, "Back", menu.Toggle_Main_Start);
            Button("buttonCampaign", start, "Campaign", menu.Toggle_Start_Campaign);
            Button("buttonAIOnly", start, "AI Only", menu.Load_AIOnly);
            Button("buttonTutorial", start, "Tutorial", menu.Load_Tutorial);
            for (int i = 1; i <= 5; i++)
            {
                int id = i;
                Button("buttonTest" + i, start, "Test " + i, () => menu.Load_Test(id));
            }
            for (int i = 1; i <= 3; i++)
            {
                int id = i;
                Button("buttonBrawl" + i, start, "Brawl " + i, () => menu.Load_Brawl(id));
            }
            Button("buttonMultiplayer", start, "Multiplayer", () => menu.Load_Multiplayer((int)GlobalVar.Faction.F2));
            Toggle("toggleOG", start, "Global Orbits", on => menu.Toggle_Orbit(true));
            Toggle("toggleOL", start, "Local Orbits", on => menu.Toggle_Orbit(false));
            Toggle("toggleBeacons", start, "Beacons", on => menu.Toggle_Beacons());

            Transform campaign = menu.canvasCampaign.transform;
            Button("buttonPrevious", campaign, "<", () => menu.Campaign_FactionSelect(false));
            Button("buttonNext", campaign, ">", () => menu.Campaign_FactionSelect(true));
            Button("buttonPlay", campaign, "Play", menu.Load_Campaign);
            Button("buttonCampaignBack", campaign, "Back", menu.Toggle_Start_Campaign);
            for (int i = 0; i < menu.Faction.Length; i++)
            {
                menu.Faction[i] = Text("Faction_" + (i + 1), campaign, "Faction " + (i + 1)).gameObject;
                GameObject image = Add<RawImage>("Image", menu.Faction[i].transform).gameObject;
                image.AddComponent<FactionColourChange>();
                menu.Faction[i].SetActive(i == 0);
            }

            List<string> types = new List<string>();
            for (GlobalVar.AIType type = GlobalVar.AIType.S_RuleBase; type < GlobalVar.AIType.Total; type++)
            {
                types.Add(type.ToString());
            }
            menu.dropdownAIType = Dropdown("dropdownAIType", campaign, types);
            menu.groupBasicSkill = Add<RectTransform>("groupBasicSkill", campaign).gameObject;
            menu.dropdownSimpleSkill = Dropdown("dropdownSimpleSkill", menu.groupBasicSkill.transform, new List<string> { "1", "2", "3" });
            menu.groupAdvancedSkill = Add<RectTransform>("groupAdvancedSkill", campaign).gameObject;
            List<string> skills = new List<string> { "Default" };
            for (AI_Controller.SkillLevel skill = AI_Controller.SkillLevel.Noob; skill < AI_Controller.SkillLevel.Total; skill++)
            {
                skills.Add(skill.ToString());
            }
            menu.dropdownAdvancedSkill = Dropdown("dropdownAdvancedSkill", menu.groupAdvancedSkill.transform, skills);
            menu.groupAdvancedSkill.SetActive(false);
            menu.dropdownMap = Dropdown("dropdownMap", campaign, new List<string> { "Brawl_0", "Brawl_1", "Brawl_2", "Brawl_3", "TestGame" });
        }

        public static void Settings()
        {
            F_Settings settings = new GameObject("Settings").AddComponent<F_Settings>();
            Button("buttonBack", Canvas("canvasSettings", true).transform, "Back", settings.OpenMainMenu);
        }

        public static void TuringTest()
        {
            TuringTest turing = new GameObject("TuringTest").AddComponent<TuringTest>();
            Transform canvas = Canvas("canvasTuring", true).transform;
            turing.grp1 = Text("grp1", canvas, "Searching for an opponent...").gameObject;
            turing.grp2 = Text("grp2", canvas, "Opponent found").gameObject;
            turing.grp2.SetActive(false);
            turing.grp3 = Text("grp3", canvas, "Starting the match...").gameObject;
            turing.grp3.SetActive(false);
        }

        static Canvas Canvas(string name, bool active)
        {
            GameObject go = new GameObject(name);
            Canvas canvas = go.AddComponent<Canvas>();
            go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            go.SetActive(active);
            return canvas;
        }

        /// <summary>
        /// A new UI object under parent, stacked below its earlier children.
        /// </summary>
        static T Add<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            T component = go.AddComponent<T>();
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 30);
            Vector3 position = new Vector3(0, 400 - 40 * parent.childCount, 0);
            go.transform.SetParent(parent);
            go.transform.localPosition = position;
            return component;
        }

        static void Button(string name, Transform parent, string label, UnityAction action)
        {
            Button button = Add<Button>(name, parent);
            button.onClick.AddListener(action);
            Label(button.transform, label);
        }

        static void Toggle(string name, Transform parent, string label, UnityAction<bool> action)
        {
            Toggle toggle = Add<Toggle>(name, parent);
            toggle.onValueChanged.AddListener(action);
            Label(toggle.transform, label);
        }

        static Text Text(string name, Transform parent, string text)
        {
            Text component = Add<Text>(name, parent);
            component.text = text;
            return component;
        }

        static void Label(Transform parent, string label)
        {
            Text("Text", parent, label).transform.localPosition = new Vector3();
        }

        static Dropdown Dropdown(string name, Transform parent, List<string> options)
        {
            Dropdown dropdown = Add<Dropdown>(name, parent);
            // Options are plain strings in this stub, unlike Unity's Dropdown, whose options list
            // holds Dropdown.OptionData entries.
            dropdown.options = options;
            return dropdown;
        }
    }
}
