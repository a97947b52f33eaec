/*
 * A static harness that the test classes share. Scene initialises Player.Program once, puts the
 * static GlobalVar fields and Engine's error and quit state back to fixed values, and loads a
 * scene. Do sends command lines to Player.Program.Execute and returns their printed output, while
 * Find, Game and Planet look up live objects by name. Because this state is static, the assembly
 * turns off parallel test runs.
 */
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Drives the game as stubs/Player does: the same scenes, typed commands and frames.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// This makes Init run only once per test process.
        /// </summary>
        static bool ready;

        /// <summary>
        /// Puts GlobalVar back as the program starts, then loads the scene at once.
        /// </summary>
        public static void Scene(string name)
        {
            if (!ready)
            {
                Player.Program.Init();
                ready = true;
            }
            // GlobalVar outlives each scene, so every field a test depends on is reset here, for
            // example SendPercent to 100 and GameSpeed to 1.
            GlobalVar.selectedPlanet = 0;
            GlobalVar.selectedPlanet2 = 0;
            GlobalVar.playerFaction = GlobalVar.Faction.Total;
            GlobalVar.isOrbitG = false;
            GlobalVar.isOrbitL = false;
            GlobalVar.currentTrustStat = 1;
            GlobalVar.aliveFactions = 99;
            GlobalVar.diploAsker = 0;
            GlobalVar.diploSelectedFaction = 0;
            GlobalVar.isTuring = false;
            GlobalVar.turingLevel = 0;
            GlobalVar.partnerFound = false;
            GlobalVar.isBeacons = false;
            GlobalVar.devMode = false;
            GlobalVar.selectedMap = 0;
            GlobalVar.isBrawl = false;
            GlobalVar.AIType_ = GlobalVar.AIType.A_RuleBase;
            GlobalVar.SkillLevel = AI_Controller.SkillLevel.Total;
            GlobalVar.basicAISkill = 1.0f;
            GlobalVar.SendPercent = 100;
            GlobalVar.GameSpeed = 1;
            // Errors are cleared so that an Engine.Errors check sees only this test's errors. Load
            // comes last so that the scene starts from the reset values.
            Engine.Errors.Clear();
            Engine.QuitRequested = false;
            Engine.Load(name);
        }

        /// <summary>
        /// Runs the commands; returns what they printed.
        /// </summary>
        public static string Do(params string[] lines)
        {
            // A single writer collects output from every line, so a "show" after other commands
            // returns all of the text.
            StringWriter output = new StringWriter();
            foreach (string line in lines)
            {
                Player.Program.Execute(line, output);
            }
            return output.ToString();
        }

        public static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        /// <summary>
        /// The object is looked up on each access, so the value always comes from the scene that is
        /// currently loaded.
        /// </summary>
        public static GameScript Game { get { return GameObject.Find("Scripts").GetComponent<GameScript>(); } }

        public static PlanetScript Planet(int id)
        {
            // Planets are found by the "id_Planet" name, for example "6_Planet".
            return GameObject.Find(id + "_Planet").GetComponent<PlanetScript>();
        }
    }
}
