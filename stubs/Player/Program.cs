// A stand-in for the Unity player, not Unity's code: registers the scenes, then plays typed commands frame by frame.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        public static void Main(string[] args)
        {
            Init();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null && Execute(line, Console.Out))
            {
            }
        }

        /// <summary>
        /// Registers the resources and the scenes in build order, then loads MainMenu.
        /// </summary>
        public static void Init()
        {
            GameScenes.AddResources();
            // Stats recounts the worlds after the planets have changed owner in the frame.
            Engine.ExecutionOrder[typeof(Stats)] = 1;
            Engine.AddScene("MainMenu", MenuScenes.MainMenu);
            Engine.AddScene("Settings", MenuScenes.Settings);
            Engine.AddScene("TuringTest", MenuScenes.TuringTest);
            foreach (string name in new[] { "TestGame", "Brawl_0", "Brawl_1", "Brawl_2", "Brawl_3", "Level_4", "DiploTutorial" })
            {
                Engine.AddScene(name, () => GameScenes.Build(name));
            }
            Engine.Load("MainMenu");
        }

        /// <summary>
        /// Runs one command line; returns false on quit.
        /// </summary>
        public static bool Execute(string line, TextWriter output)
        {
            string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
            {
                return true;
            }
            string arg = word.Length > 1 ? word[1] : "";
            float number;
            bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            KeyCode key;
            GameObject target, to;

            switch (word[0])
            {
                case "run":
                case "scroll":
                    if (!isNumber)
                    {
                        output.WriteLine("not a number: " + arg);
                        return true;
                    }
                    if (word[0] == "scroll")
                    {
                        Input.Scroll(number);
                    }
                    int frames = word[0] == "run" ? Mathf.RoundToInt(number / FrameTime) : 1;
                    for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                    {
                        Frame();
                    }
                    break;
                case "key":
                case "hold":
                case "release":
                    if (!Enum.TryParse(arg, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                    {
                        output.WriteLine("unknown key: " + arg);
                        return true;
                    }
                    // Input.Press, Hold, Release and Scroll are members of this stub only; Unity's
                    // Input class only reads the device and has no way to feed it keys or
                    // scrolling.
                    if (word[0] == "key")
                        Input.Press(key);
                    else if (word[0] == "hold")
                        Input.Hold(key);
                    else
                        Input.Release(key);
                    Frame();
                    break;
                case "click":
                    float y;
                    if (isNumber && word.Length > 2 && float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                    {
                        Press(new Vector3(number, y, 0), new Vector3(number, y, 0));
                    }
                    else if (Find(arg, output, out target))
                    {
                        Click(target, output);
                    }
                    break;
                case "drag":
                    if (Find(arg, output, out target) && Find(word.Length > 2 ? word[2] : "", output, out to))
                    {
                        Press(Engine.ScreenPointOf(target), Engine.ScreenPointOf(to));
                    }
                    break;
                case "hover":
                    if (Find(arg, output, out target))
                    {
                        Input.mousePosition = Engine.ScreenPointOf(target);
                        Frame();
                    }
                    break;
                case "choose":
                    int index;
                    if (!Find(arg, output, out target))
                    {
                        return true;
                    }
                    if (target.GetComponent<Dropdown>() == null || word.Length < 3 || !int.TryParse(word[2], out index))
                    {
                        output.WriteLine("usage: choose DROPDOWN INDEX");
                        return true;
                    }
                    target.GetComponent<Dropdown>().value = index;
                    Frame();
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown command: " + word[0]);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Prints the screen as text: scene, active texts, buttons, dropdowns, toggles, planets, the last GUI label.
        /// </summary>
        public static void Show(TextWriter output)
        {
            output.WriteLine("scene: " + Engine.SceneName);
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                // Empty texts are left out; a button's or toggle's label shows on the control's line; a TextMesh is
                // named with its parent (a planet's or ship's labels).
                Text text = go.GetComponent<Text>();
                TextMesh mesh = go.GetComponent<TextMesh>();
                Transform parent = go.transform.parent;
                bool isLabel = parent != null && (parent.GetComponent<Button>() != null || parent.GetComponent<Toggle>() != null);
                if (text != null && !isLabel && text.text != "")
                {
                    output.WriteLine(go.name + ": " + text.text);
                }
                if (mesh != null && mesh.text != "")
                {
                    output.WriteLine((parent != null ? parent.name + "/" : "") + go.name + ": " + mesh.text);
                }
                Selectable selectable = go.GetComponent<Selectable>();
                if (selectable != null)
                {
                    output.WriteLine(go.name + ": " + Describe(selectable) + (selectable.interactable ? "" : " [disabled]"));
                }
            }
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Planet"))
            {
                PlanetScript planet = go.GetComponent<PlanetScript>();
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: owner {1}, units {2:0}, shields {3:0}, type {4}",
                    go.name, planet.ownedBy, planet.units, planet.shields, planet._type));
            }
            // GUI.LastLabel is a member of this stub only; Unity's GUI class has no such property.
            if (!string.IsNullOrEmpty(GUI.LastLabel))
            {
                output.WriteLine("gui: " + GUI.LastLabel);
            }
        }

        static string Describe(Selectable selectable)
        {
            Dropdown dropdown = selectable as Dropdown;
            if (dropdown != null)
            {
                return dropdown.value + (dropdown.value < dropdown.options.Count ? " " + dropdown.options[dropdown.value] : "");
            }
            Toggle toggle = selectable as Toggle;
            string label = Label(selectable.transform);
            return toggle != null ? (toggle.isOn ? "on " : "off ") + label : label;
        }

        static string Label(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).GetComponent<Text>() != null)
                {
                    return t.GetChild(i).GetComponent<Text>().text;
                }
            }
            return "";
        }

        static bool Find(string name, TextWriter output, out GameObject go)
        {
            go = GameObject.Find(name);
            if (go == null)
            {
                output.WriteLine("no active object named: " + name);
            }
            return go != null;
        }

        static void Click(GameObject go, TextWriter output)
        {
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            if (button != null)
            {
                if (button.interactable)
                    button.onClick.Invoke();
                else
                    output.WriteLine(go.name + " is disabled");
                Frame();
            }
            else if (toggle != null)
            {
                toggle.isOn = !toggle.isOn;
                Frame();
            }
            else
            {
                Vector3 point = Engine.ScreenPointOf(go);
                Press(point, point);
            }
        }

        /// <summary>
        /// Mouse button down at from, one frame, pointer to to (one more frame if it moved), release, one frame.
        /// </summary>
        static void Press(Vector3 from, Vector3 to)
        {
            // Input.mousePosition can be set in this stub, and Input.SetMouseButton exists, unlike
            // Unity, where mousePosition is read-only and there is no SetMouseButton.
            Input.mousePosition = from;
            Input.SetMouseButton(0, true);
            Frame();
            if (to != from)
            {
                Input.mousePosition = to;
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        static void Frame()
        {
            Engine.Step(FrameTime);
        }
    }
}
