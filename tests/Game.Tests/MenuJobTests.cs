/*
 * Walks the main menu from the splash screen through its canvases, dropdowns, toggles and start
 * buttons. Each test begins with Menu, which reloads MainMenu through Play.Scene and so resets
 * GlobalVar. The tests then check the printed screen text, GlobalVar, Engine.SceneName or
 * Engine.QuitRequested. Because every Menu call resets state, a setting chosen in one start
 * sequence does not carry over into the next.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 1-8: splash, menu canvases, campaign setup, options, starts, the Turing code, Settings and the Turing test.
    /// </summary>
    public class MenuJobTests
    {
        /// <summary>
        /// MainMenu is reloaded every time, so each call starts on the splash screen with GlobalVar
        /// reset. The output of all the lines is returned together.
        /// </summary>
        static string Menu(params string[] lines)
        {
            Play.Scene("MainMenu");
            return Play.Do(lines);
        }

        [Fact]
        public void Any_key_opens_the_main_canvas_and_escape_on_start_goes_back_to_the_splash()
        {
            Assert.Contains("textAnyKey: Press any key", Menu("run 0.1", "show"));
            // Any key, here Space, leaves the splash screen for the main canvas.
            string main = Play.Do("key Space", "show");
            Assert.Contains("buttonStart: Start", main);
            Assert.DoesNotContain("textAnyKey", main);
            // Escape on the start canvas goes back to the splash screen, not to the main canvas.
            string splash = Play.Do("click buttonStart", "key Escape", "show");
            Assert.Contains("textAnyKey: Press any key", splash);
            Assert.DoesNotContain("buttonCampaign: Campaign", splash);
        }

        [Fact]
        public void Buttons_switch_main_start_and_campaign_and_the_AI_type_picks_the_skill_group()
        {
            Assert.Contains("buttonCampaign: Campaign", Menu("key Space", "click buttonStart", "show"));
            Assert.Contains("buttonStart: Start", Play.Do("click buttonBack", "show"));
            string campaign = Play.Do("click buttonStart", "click buttonCampaign", "show");
            Assert.Contains("buttonPlay: Play", campaign);
            Assert.Contains("dropdownSimpleSkill", campaign);
            // AI type index 1 swaps the simple skill dropdown for the advanced one. Index 0, used
            // further down, brings the simple one back.
            string advanced = Play.Do("choose dropdownAIType 1", "show");
            Assert.Contains("dropdownAdvancedSkill", advanced);
            Assert.DoesNotContain("dropdownSimpleSkill", advanced);
            Assert.Contains("buttonCampaign: Campaign", Play.Do("click buttonCampaignBack", "show"));
        }

        [Fact]
        public void Campaign_setup_wraps_the_faction_and_writes_AI_type_skill_and_map()
        {
            // Previous from the starting faction wraps around to F8.
            string screen = Menu("key Space", "click buttonStart", "click buttonCampaign", "click buttonPrevious", "show");
            Assert.Contains("Faction_8: Faction 8", screen);
            Assert.DoesNotContain("Faction_1", screen);
            Assert.Equal(GlobalVar.Faction.F8, GlobalVar.playerFaction);
            Play.Do("click buttonNext", "click buttonNext");
            // Two Next steps go from F8 to F1 and then to F2, so the faction wraps both ways.
            Assert.Equal(GlobalVar.Faction.F2, GlobalVar.playerFaction);
            // AI type index 3 gives A_FuzzyLogic, advanced index 3 gives Gamer, and map index 2 is
            // stored as it is.
            Play.Do("choose dropdownAIType 3", "choose dropdownAdvancedSkill 3", "choose dropdownMap 2");
            Assert.Equal(GlobalVar.AIType.A_FuzzyLogic, GlobalVar.AIType_);
            Assert.Equal(AI_Controller.SkillLevel.Gamer, GlobalVar.SkillLevel);
            Assert.Equal(2, GlobalVar.selectedMap);
            Play.Do("choose dropdownAIType 0", "choose dropdownSimpleSkill 2");
            Assert.Equal(GlobalVar.AIType.S_RuleBase, GlobalVar.AIType_);
            // Simple skill index 2 sets basicAISkill to 3.
            Assert.Equal(3f, GlobalVar.basicAISkill);
        }

        [Fact]
        public void Option_toggles_set_orbits_beacons_and_dev_mode()
        {
            Menu("key Space", "click buttonDevMode");
            Assert.True(GlobalVar.devMode);
            // A second dev mode click turns it off again, and each toggle flips only its own flag.
            Play.Do("click buttonDevMode", "click buttonStart", "click toggleOG", "click toggleOL", "click toggleBeacons");
            Assert.False(GlobalVar.devMode);
            Assert.True(GlobalVar.isOrbitG && GlobalVar.isOrbitL && GlobalVar.isBeacons);
            Play.Do("click toggleOL");
            Assert.False(GlobalVar.isOrbitL);
            Assert.True(GlobalVar.isOrbitG);
        }

        [Fact]
        public void Start_buttons_load_their_scenes_with_the_player_and_AI_settings()
        {
            // One Next step from the starting faction leaves F2 as the player in TestGame.
            Menu("key Space", "click buttonStart", "click buttonCampaign", "choose dropdownMap 4", "click buttonNext", "click buttonPlay");
            Assert.Equal("TestGame", Engine.SceneName);
            Assert.Equal(GlobalVar.Faction.F2, GlobalVar.playerFaction);
            Menu("key Space", "click buttonStart", "click buttonAIOnly");
            Assert.Equal("TestGame", Engine.SceneName);
            // AI only leaves no player faction, which is Total.
            Assert.Equal(GlobalVar.Faction.Total, GlobalVar.playerFaction);
            Menu("key Space", "click buttonStart", "click buttonTutorial");
            Assert.Equal("Level_4", Engine.SceneName);
            Assert.Equal(GlobalVar.AIType.S_RuleBase, GlobalVar.AIType_);
            // Map 4 is chosen again here, because Menu reset selectedMap. The Test4 button then
            // starts TestGame with A_FuzzyLogic and F1.
            Menu("key Space", "click buttonStart", "click buttonCampaign", "choose dropdownMap 4", "click buttonCampaignBack", "click buttonTest4");
            Assert.Equal("TestGame", Engine.SceneName);
            Assert.Equal(GlobalVar.AIType.A_FuzzyLogic, GlobalVar.AIType_);
            Assert.Equal(GlobalVar.Faction.F1, GlobalVar.playerFaction);
            Menu("key Space", "click buttonStart", "click buttonTest5");
            Assert.Equal("Brawl_0", Engine.SceneName);
            Menu("key Space", "click buttonStart", "click buttonBrawl2");
            Assert.Equal("Brawl_3", Engine.SceneName);
            // Brawl2 loads Brawl_3, sets isBrawl and leaves no player faction.
            Assert.True(GlobalVar.isBrawl);
            Assert.Equal(GlobalVar.Faction.Total, GlobalVar.playerFaction);
            Menu("key Space", "click buttonStart", "click buttonMultiplayer");
            Assert.Equal("TestGame", Engine.SceneName);
            Assert.Equal(GlobalVar.Faction.F2, GlobalVar.playerFaction);
            Menu("key Space", "click buttonSettings");
            Assert.Equal("Settings", Engine.SceneName);
            Menu("key Space", "click buttonExit");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void Typing_TURING_on_the_start_canvas_opens_the_Turing_test()
        {
            // Five of the six letters leave the menu where it is; only the final G loads the
            // Turing test.
            Menu("key Space", "click buttonStart", "key T", "key U", "key R", "key I", "key N");
            Assert.Equal("MainMenu", Engine.SceneName);
            Play.Do("key G");
            Assert.Equal("TuringTest", Engine.SceneName);
        }

        [Fact]
        public void Settings_goes_back_to_the_main_menu()
        {
            Menu("key Space", "click buttonSettings");
            Assert.Contains("buttonBack: Back", Play.Do("show"));
            Play.Do("click buttonBack");
            Assert.Equal("MainMenu", Engine.SceneName);
        }

        [Fact]
        public void Turing_test_searches_then_plays_three_matches_and_returns_to_the_menu()
        {
            Play.Scene("TuringTest");
            // At 19.9 s the search group grp1 is still showing.
            Assert.Contains("grp1", Play.Do("run 19.9", "show"));
            // The search lasts 20 to 90 s by draw; grp2 shows 10 s and grp3 5 s, so 1 s steps see each.
            string seen = "1";
            // The loop stops once the scene leaves TuringTest, with 100 s as a bound. Each group
            // is added to seen only when it differs from the last one, so "123" means each group
            // showed, in order.
            for (int second = 0; second < 100 && Engine.SceneName == "TuringTest"; second++)
            {
                string screen = Play.Do("show");
                string group = screen.Contains("grp3") ? "3" : screen.Contains("grp2") ? "2" : "1";
                seen += seen.EndsWith(group) ? "" : group;
                Play.Do("run 1");
            }
            Assert.Equal("123", seen);
            foreach (string match in new[] { "Brawl_1", "Brawl_2", "Brawl_3" })
            {
                Assert.Equal(match, Engine.SceneName);
                Assert.True(GlobalVar.isTuring);
                // The player's faction takes every world, as captures would.
                Play.Do("run 0.1");
                foreach (GameObject planet in GameObject.FindGameObjectsWithTag("Planet"))
                {
                    planet.GetComponent<PlanetScript>().ownedBy = (int)GlobalVar.Faction.F1;
                }
                // With every planet owned by F1, the Turing Test title shows within 0.2 s.
                Assert.Contains("textTitle: Turing Test", Play.Do("run 0.2", "show"));
                // After OK, 10.5 s moves on to the next Brawl scene, and after the third match
                // back to MainMenu.
                Play.Do("click buttonOK", "run 10.5");
            }
            Assert.Equal("MainMenu", Engine.SceneName);
        }
    }
}
