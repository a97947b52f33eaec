// Stand-in for the Unity player, not Unity's code: builds the game scenes and the Resources
// prefabs in code, holding the objects, children and wiring that the scripts in src/ look up.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class GameScenes
    {
        // The map: planet id = index + 1. The camera shows 1 world unit as 1 screen pixel.
        static readonly Vector2[] planetAt =
        {
            new Vector2(-450, 250), new Vector2(450, 250), new Vector2(-450, -250), new Vector2(450, -250),
            new Vector2(0, 0), new Vector2(0, 300), new Vector2(0, -300), new Vector2(-250, 0),
            new Vector2(250, 0), new Vector2(-250, 130)
        };
        static readonly PlanetScript.Size[] planetSize =
        {
            PlanetScript.Size.Medium, PlanetScript.Size.Medium, PlanetScript.Size.Medium, PlanetScript.Size.Medium,
            PlanetScript.Size.Large, PlanetScript.Size.Small, PlanetScript.Size.Small, PlanetScript.Size.Medium,
            PlanetScript.Size.Medium, PlanetScript.Size.Small
        };
        static readonly int[] planetOwner = { 1, 2, 3, 4, 0, 0, 0, 0, 0, 0 };
        static readonly int[,] links =
        {
            { 1, 6 }, { 1, 8 }, { 1, 10 }, { 2, 6 }, { 2, 9 }, { 3, 7 }, { 3, 8 }, { 4, 7 }, { 4, 9 },
            { 5, 6 }, { 5, 7 }, { 5, 8 }, { 5, 9 }, { 8, 10 }
        };

        public static void AddResources()
        {
            // NotificationBox: 0 title, 1 body, 2 OK group, 3 Accept/Decline group.
            GameObject box = UiImage("NotificationBox", null, 0, 0, 500, 220);
            AddText(box.transform, "textTitle", "", 0, 75, 460, 40);
            AddText(box.transform, "textBody", "", 0, 15, 460, 80);
            GameObject ok = UiRect("groupOK", box.transform, 0, -70, 460, 50);
            AddButton(ok.transform, "buttonOK", "OK", 0, 0, 120, 40, null);
            ok.SetActive(false);
            GameObject answer = UiRect("groupAcceptDecline", box.transform, 0, -70, 460, 50);
            AddButton(answer.transform, "buttonAccept", "Accept", -80, 0, 120, 40, null);
            AddButton(answer.transform, "buttonDecline", "Decline", 80, 0, 120, 40, null);
            answer.SetActive(false);
            Engine.AddResource("NotificationBox", Engine.Template(box));

            // StatBox: 0 name, 1 worlds, 2 power, 3 trust, 4 AI skill, 5 ally, 6 rival, 7-11 captions, 12 AI type.
            GameObject stat = UiImage("StatBox", null, 0, 0, 240, 300);
            stat.AddComponent<StatBoxUpdate>();
            string[] names = { "textName", "textWorlds", "textPower", "textTrust", "textSkill", "textAlly", "textRival" };
            for (int i = 0; i < names.Length; i++)
            {
                AddText(stat.transform, names[i], "", 50, 120 - 35 * i, 120, 30);
            }
            string[] captions = { "Worlds", "Power", "Trust", "Ally", "Rival" };
            for (int i = 0; i < captions.Length; i++)
            {
                AddText(stat.transform, "caption" + captions[i], captions[i], -60, 85 - 35 * i, 100, 30);
            }
            AddText(stat.transform, "textAIType", "", 50, -125, 120, 30);
            Engine.AddResource("StatBox", Engine.Template(stat));

            GameObject temp = UiImage("TempNotification", null, 0, 0, 300, 40);
            temp.AddComponent<TempNotUpdate>();
            AddText(temp.transform, "textTempNotification", "", 0, 0, 290, 36);
            Engine.AddResource("TempNotification", Engine.Template(temp));

            // _Ship: the root is renamed "<from>_<to>_SHIP"; ShipScript sits on the child "Ship".
            GameObject shipRoot = new GameObject("_Ship");
            GameObject ship = Child("Ship", shipRoot.transform);
            ship.tag = "Ship";
            ship.AddComponent<ShipScript>();
            ship.AddComponent<MeshRenderer>();
            ship.AddComponent<SphereCollider>().radius = 5;
            Label("textShipUnits", ship.transform);
            Engine.AddResource("_Ship", Engine.Template(shipRoot));

            GameObject pointer = new GameObject("_Pointer");
            pointer.AddComponent<MeshRenderer>();
            Engine.AddResource("_Pointer", Engine.Template(pointer));

            // Material is built here with no arguments, which this stub allows, unlike Unity,
            // whose Material constructors need a Shader or a Material to copy.
            Engine.AddResource("lineMAT", new Material());
        }

        public static void Build(string sceneName)
        {
            // Created first, so its scripts start before every other object's.
            GameObject scripts = new GameObject("Scripts");
            scripts.AddComponent<ResearchInfo>();
            scripts.AddComponent<GameScript>();
            scripts.AddComponent<AI_Controller>();
            scripts.AddComponent<Stats>();
            BalanceOfPower balance = scripts.AddComponent<BalanceOfPower>();
            F_Research research = scripts.AddComponent<F_Research>();
            F_Game game = scripts.AddComponent<F_Game>();

            GameObject cameraObject = new GameObject("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0, 0, -100);
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            cameraObject.AddComponent<CameraController>();
            cameraObject.AddComponent<FPSDisplay>();

            GameObject catcher = new GameObject("Deselect");
            catcher.AddComponent<BoxCollider2D>().size = new Vector2(100000, 100000);
            catcher.AddComponent<Deselect>();

            GameObject background = new GameObject("background");
            background.transform.position = new Vector3(0, 0, 900);
            background.transform.localScale = new Vector3(2000, 1200, 1);
            background.AddComponent<MeshRenderer>();
            background.AddComponent<DayNightCycle>();

            BuildMap();

            // canvasUI: the HUD, in screen pixels from the screen centre.
            GameObject ui = UiCanvas("canvasUI");
            AddText(ui.transform, "textGameTime", "0", -880, 500, 120, 30).gameObject.AddComponent<GameTime>();
            AddText(ui.transform, "textGameSpeed", "3", -880, 465, 120, 30).gameObject.AddComponent<UpdateGameSpeed>();
            AddButton(ui.transform, "buttonReturnToMenu", "Menu", 870, 500, 140, 40, game.Load_MainMenu);

            // The diplomacy canvas is made here for the bars to point at; its window is built below.
            GameObject diplo = UiCanvas("canvasDiplo");
            GameObject balanceWindow = UiImage("imageBalanceWindow", ui.transform, 0, 500, 1400, 40);
            balance.FactionBar = new RawImage[9];
            for (int i = 0; i < 9; i++)
            {
                GameObject bar = UiImage("bar_" + i, balanceWindow.transform, -700, 0, 0, 30);
                bar.AddComponent<BoxCollider2D>().size = new Vector2(0, 30);
                DiploMouseOver over = bar.AddComponent<DiploMouseOver>();
                over.faction = (GlobalVar.Faction)i;
                over.canvasDiplo = diplo.GetComponent<Canvas>();
                balance.FactionBar[i] = bar.GetComponent<RawImage>();
            }

            // Active at start: GameScript finds it, then hides it.
            GameObject trust = UiImage("imageTrustStatsWindow", ui.transform, -780, 150, 300, 460);
            AddText(trust.transform, "textTrustCurrent", "", 0, 200, 100, 30).gameObject.AddComponent<TrustCurrent>();
            AddButton(trust.transform, "buttonTrustLeft", "<", -100, 200, 50, 30, () => game.ChangeCurrentTrustStat(true));
            AddButton(trust.transform, "buttonTrustRight", ">", 100, 200, 50, 30, () => game.ChangeCurrentTrustStat(false));
            string[] trustLabels = { "1", "2", "3", "4", "5", "6", "7", "8", "Ally", "Desired", "Rival" };
            for (int i = 0; i < trustLabels.Length; i++)
            {
                AddText(trust.transform, "caption" + trustLabels[i], trustLabels[i], -70, 160 - 35 * i, 100, 30);
                AddText(trust.transform, "_" + trustLabels[i], "", 60, 160 - 35 * i, 120, 30).gameObject.AddComponent<TrustStats>();
            }

            // Children as CurResearchUpdate reads them: 0 name, 1 text, 2 bar, 3 frame, 4 cancel.
            GameObject current = UiImage("imageResearchWindow", ui.transform, -720, -430, 440, 180);
            AddText(current.transform, "textResearchName", "", 0, 65, 400, 30);
            AddText(current.transform, "textResearchInfo", "", 0, 35, 400, 30);
            UiImage("imageResearchBar", current.transform, 0, 0, 300, 20);
            UiImage("imageResearchFrame", current.transform, 0, 0, 300, 20);
            AddButton(current.transform, "buttonCancelResearch", "Cancel", 110, -55, 140, 40, research.Cancel_Research);
            AddButton(current.transform, "buttonResearch", "Research", -110, -55, 140, 40, research.Toggle_ResearchWindow);
            current.AddComponent<CurResearchUpdate>().ScriptHolder = scripts;

            UiRect("groupTempNotifications", ui.transform, 770, 100, 300, 400).AddComponent<TempNotifications>();

            // UpgradeScript moves its panel by anchoredPosition (hidden x -73, shown x 73), so the
            // panel sits in a holder at the left screen edge.
            GameObject upgradeHolder = UiRect("groupUpgrade", ui.transform, -960, 0, 0, 0);
            GameObject upgrade = UiImage("panelUpgrade", upgradeHolder.transform, -73, -100, 146, 220);
            string[] types = { "Balanced", "Research", "Defensive", "Aggressive" };
            for (int i = 0; i < types.Length; i++)
            {
                int type = i;
                AddButton(upgrade.transform, "buttonType" + types[i], types[i], 0, 75 - 50 * i, 140, 40,
                    () => upgrade.GetComponent<UpgradeScript>().SetType(type));
            }
            upgrade.AddComponent<UpgradeScript>();

            GameObject send = UiImage("imageSendPercent", ui.transform, 860, -480, 120, 50);
            send.AddComponent<BoxCollider2D>().size = new Vector2(120, 50);
            AddText(send.transform, "textSendPercent", "100%", 0, 0, 110, 40);
            send.AddComponent<UnitPercentage>();

            // canvasResearch: a card per research type, children 0 name, 1 desc, 2 button, 3 level, 4 cost.
            GameObject cards = UiCanvas("canvasResearch");
            for (int i = 0; i < (int)ResearchInfo.ResearchType.Total; i++)
            {
                int type = i;
                string name = ((ResearchInfo.ResearchType)i).ToString();
                GameObject card = UiImage("card" + name, cards.transform, -450 + 300 * i, 0, 280, 380);
                AddText(card.transform, "textName" + name, "", 0, 150, 260, 30);
                AddText(card.transform, "textDesc" + name, "", 0, 60, 260, 120);
                AddButton(card.transform, "button" + name, "Research", 0, -140, 200, 40, () => research.Set_Research(type));
                AddText(card.transform, "textLevel" + name, "", 0, 115, 260, 30);
                AddText(card.transform, "textCost" + name, "", 0, -90, 260, 30);
                ResearchUpdate update = card.AddComponent<ResearchUpdate>();
                update.Type = (ResearchInfo.ResearchType)i;
                update.ScriptHolder = scripts;
            }
            AddButton(cards.transform, "buttonCloseResearch", "Close", 0, -240, 140, 40, research.Toggle_ResearchWindow);
            research.canvasResearch = cards.GetComponent<Canvas>();
            cards.SetActive(false);

            // canvasDiplo -> panel -> window, as DiploMouseOver and F_Close_Window expect.
            GameObject panel = UiImage("panelDiplo", diplo.transform, 0, 0, 520, 420);
            GameObject window = UiImage("imageDiploWindow", panel.transform, 0, 0, 500, 400);
            string[] diploTexts = { "Name", "Worlds", "Power", "Trust", "Rival", "Ally", "RivalCooldown", "AllyCooldown" };
            for (int i = 0; i < diploTexts.Length; i++)
            {
                AddText(window.transform, "textDiplo" + diploTexts[i], "", 0, 170 - 35 * i, 400, 30);
            }
            DiploWindowUpdate diploWindow = window.AddComponent<DiploWindowUpdate>();
            diploWindow.buttonRival = AddButton(window.transform, "buttonRival", "Declare Rival", -130, -140, 200, 40, diploWindow.F_SetRival);
            diploWindow.buttonAlly = AddButton(window.transform, "buttonAlly", "Offer Alliance", 130, -140, 200, 40, diploWindow.F_OfferPeace);
            AddButton(window.transform, "buttonCloseDiplo", "Close", 0, -185, 140, 35, diploWindow.F_Close_Window);
            diplo.SetActive(false);

            if (sceneName == "Level_4")
            {
                Tutorial tutorial = scripts.AddComponent<Tutorial>();
                tutorial.Tutorial_1 = Panel(ui.transform, "Tutorial_1", "Welcome, commander: your worlds are Lt. Blue. Press Space to begin.", true);
                tutorial.Tutorial_2 = Panel(ui.transform, "Tutorial_2", "Worlds build ships only with research: open the research window.", false);
                tutorial.Tutorial_3 = Panel(ui.transform, "Tutorial_3", "Your worlds now build ships. Research Warp Drive, click your world, then a linked one to send ships. Press Space.", false);
                tutorial.Tutorial_4 = Panel(ui.transform, "Tutorial_4", "You hold two worlds. Take every world to win. Press Space.", false);
                tutorial.canvasResearch = cards;
            }
            else if (sceneName == "DiploTutorial")
            {
                TutorialDiplo tutorial = scripts.AddComponent<TutorialDiplo>();
                tutorial.Tutorial_1 = Panel(ui.transform, "Tutorial_1", "Diplomacy: hover a faction's bar for its stats, click it to declare a rival or offer an alliance. Press Space to start.", true);
            }
        }

        static void BuildMap()
        {
            for (int i = 0; i < planetAt.Length; i++)
            {
                GameObject planet = new GameObject((i + 1) + "_Planet");
                planet.tag = "Planet";
                planet.transform.position = new Vector3(planetAt[i].x, planetAt[i].y, 0);
                PlanetScript script = planet.AddComponent<PlanetScript>();
                script.ownedBy = planetOwner[i];
                script._size = planetSize[i];
                for (int l = 0; l < links.GetLength(0); l++)
                {
                    if (links[l, 0] == i + 1)
                    {
                        script.connections.Add(links[l, 1]);
                    }
                    if (links[l, 1] == i + 1)
                    {
                        script.connections.Add(links[l, 0]);
                    }
                }
                planet.AddComponent<SphereCollider>().radius = 4;

                // Children: 0 ring, 1 units, 2 shields, 3 needHelp, 4 type.
                GameObject ring = Child("ring", planet.transform);
                ring.transform.localScale = new Vector3(1.01f, 1.01f, 1.01f);
                ring.AddComponent<MeshRenderer>();
                Label("textUnits", planet.transform);
                Label("textShields", planet.transform);
                Label("textNeedHelp", planet.transform);
                Label("textType", planet.transform);
            }

            // Global orbits about the centre planet 5 (with the menu's global orbit option) and a
            // local orbit of planet 10 about planet 1 (with the local option), a centre that stands still.
            AddOrbit(8, 5, true);
            AddOrbit(9, 5, true);
            AddOrbit(10, 1, false);
        }

        static void AddOrbit(int planet, int centre, bool isGlobal)
        {
            Orbit orbit = GameObject.Find(planet + "_Planet").AddComponent<Orbit>();
            orbit.orbit = centre;
            orbit.isGlobal = isGlobal;
        }

        static GameObject Child(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        static void Label(string name, Transform parent)
        {
            GameObject go = Child(name, parent);
            go.AddComponent<TextMesh>();
            go.AddComponent<Billboard>();
        }

        static GameObject UiCanvas(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Canvas>();
            go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return go;
        }

        static GameObject UiRect(string name, Transform parent, float x, float y, float w, float h)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            go.transform.localPosition = new Vector3(x, y, 0);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
            return go;
        }

        static GameObject UiImage(string name, Transform parent, float x, float y, float w, float h)
        {
            GameObject go = UiRect(name, parent, x, y, w, h);
            go.AddComponent<RawImage>();
            return go;
        }

        static Text AddText(Transform parent, string name, string text, float x, float y, float w, float h)
        {
            Text t = UiRect(name, parent, x, y, w, h).AddComponent<Text>();
            t.text = text;
            return t;
        }

        static Button AddButton(Transform parent, string name, string label, float x, float y, float w, float h, UnityAction onClick)
        {
            Button b = UiRect(name, parent, x, y, w, h).AddComponent<Button>();
            if (onClick != null)
            {
                b.onClick.AddListener(onClick);
            }
            AddText(b.transform, "Text", label, 0, 0, w, h);
            return b;
        }

        // A tutorial panel along the bottom of the screen, clear of the planets.
        static GameObject Panel(Transform parent, string name, string text, bool active)
        {
            GameObject go = UiImage(name, parent, 0, -450, 900, 110);
            AddText(go.transform, "text" + name.Replace("_", ""), text, 0, 0, 880, 100);
            go.SetActive(active);
            return go;
        }
    }
}
