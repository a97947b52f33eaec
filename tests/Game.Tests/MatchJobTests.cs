/*
 * Exercises a running match through the Play helper: each test loads a scene, writes GlobalVar
 * fields or faction research directly, then types commands such as run, key, click, scroll and
 * drag. It checks the printed screen text or the live objects. Scene resets GlobalVar, so any
 * setting a test needs is written after Scene and before the first "run", when the match reads it.
 * Faction 0 is Neutral and faction 1 is F1, the player, so ownedBy 1 means the player owns a
 * planet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 9-16: match setup, speed and clock, planets, selecting and sending, the send percentage, routes, ships and planet types.
    /// </summary>
    public class MatchJobTests
    {
        /// <summary>
        /// TestGame as the campaign's Play button leaves it: the player is F1.
        /// </summary>
        static void Campaign()
        {
            Play.Scene("TestGame");
            // Scene has just reset playerFaction to Total, so the player must be set here, before
            // the first frame runs.
            GlobalVar.playerFaction = GlobalVar.Faction.F1;
            Play.Do("run 0.1");
        }

        /// <summary>
        /// F1 indexes the faction array. The first test shows this faction is set to Human while
        /// the others follow the menu's AI settings.
        /// </summary>
        static Faction Blue { get { return Play.Game.faction[(int)GlobalVar.Faction.F1]; } }

        static Color Ring(int planet)
        {
            // The ring's tint colour is read from the planet's first child. The tests compare it
            // with GlobalVar.Colour[owner], for example Colour[0] for a neutral planet.
            return Play.Planet(planet).transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_TintColor");
        }

        [Fact]
        public void A_match_sets_up_nine_factions_with_the_menu_or_Turing_AI_settings()
        {
            Play.Scene("TestGame");
            GlobalVar.playerFaction = GlobalVar.Faction.F1;
            GlobalVar.AIType_ = GlobalVar.AIType.A_FuzzyLogic;
            GlobalVar.SkillLevel = AI_Controller.SkillLevel.Pro;
            string screen = Play.Do("run 0.1", "show");
            // The names are in faction index order, so index 0 is Neutral and index 1 is the
            // player's Lt. Blue.
            string[] names = { "Neutral", "Lt. Blue", "Red", "Green", "Pink", "Yellow", "Blue", "Orange", "Purple" };
            Assert.Equal(names, Play.Game.faction.Select(f => f.name));
            Assert.Equal(GlobalVar.Colour, Play.Game.faction.Select(f => f.colour).ToArray());
            Assert.Equal(GlobalVar.AIType.Human, Blue.AIType);
            // Skip(2) passes over Neutral and the player, so every AI faction must carry the
            // menu's AI type and skill.
            Assert.All(Play.Game.faction.Skip(2), f => Assert.Equal((GlobalVar.AIType.A_FuzzyLogic, AI_Controller.SkillLevel.Pro), (f.AIType, f.AISkill)));
            // The label reads 3 even though Scene left GameSpeed at 1.
            Assert.Contains("textGameSpeed: 3", screen);
            Assert.Contains("buttonResearch: Research", screen);

            Play.Scene("Brawl_1");
            GlobalVar.isTuring = true;
            GlobalVar.playerFaction = GlobalVar.Faction.F1;
            screen = Play.Do("run 0.1", "show");
            // In a Turing match, faction 2 gets S_FuzzyLogic at FIXED skill, whatever
            // GlobalVar.AIType_ and SkillLevel hold after the reset.
            Assert.Equal((GlobalVar.AIType.S_FuzzyLogic, AI_Controller.SkillLevel.FIXED), (Play.Game.faction[2].AIType, Play.Game.faction[2].AISkill));
            Assert.DoesNotContain("buttonReturnToMenu", screen);
            Assert.DoesNotContain("textGameSpeed", screen);

            // No player faction is set here, because Scene reset it to Total, and then the
            // Research button is not shown.
            Play.Scene("TestGame");
            Assert.DoesNotContain("buttonResearch: Research", Play.Do("run 0.1", "show"));
        }

        [Fact]
        public void Number_keys_set_the_speed_and_the_clock_counts_seconds()
        {
            Campaign();
            // After 0.1 + 2.9 s of run the clock reads 3, even though the match runs at speed 3.
            Assert.Contains("textGameTime: 3", Play.Do("run 2.9", "show"));
            Assert.Contains("textGameSpeed: 5", Play.Do("key Alpha5", "show"));
            Assert.Contains("textGameSpeed: 1", Play.Do("key Alpha1", "show"));

            // In a Turing match the number keys leave GameSpeed at 3.
            Play.Scene("Brawl_1");
            GlobalVar.isTuring = true;
            Play.Do("run 0.1", "key Alpha5");
            Assert.Equal(3f, GlobalVar.GameSpeed);
        }

        [Fact]
        public void Planets_grow_with_research_and_show_owner_labels_and_links()
        {
            Play.Scene("TestGame");
            GlobalVar.playerFaction = GlobalVar.Faction.F1;
            GlobalVar.isBeacons = true;
            // A planet with no links still runs its labels.
            Play.Planet(4).connections.Clear();
            Play.Do("run 0.1");
            // Level 10 in both research types gives the growth rates that the asserts below check.
            Blue.Research[(int)ResearchInfo.ResearchType.ShipConstruction] = 10;
            Blue.Research[(int)ResearchInfo.ResearchType.PlanetShields] = 10;
            string screen = Play.Do("run 3", "show");
            // Medium planet, 3 s at speed 3: units grow 0.075 * level and shields 0.15 * level / 2 a game second.
            Assert.InRange(Play.Planet(1).units, 6.7f, 6.8f);
            // 3 s at speed 3 is 9 game seconds. 9 × 0.075 × 10 and 9 × 0.15 × 10 / 2 both give
            // 6.75, so both values are expected just under 6.8.
            Assert.InRange(Play.Planet(1).shields, 6.7f, 6.8f);
            Assert.Equal(0f, Play.Planet(2).units);
            // Carriage returns are stripped so that "\n" matches on either line ending. The "\n"
            // also makes sure the label is exactly 7 and not a longer number.
            Assert.Contains("1_Planet/textUnits: 7\n", screen.Replace("\r", ""));
            Assert.Contains("1_Planet/textShields: 7\n", screen.Replace("\r", ""));
            Assert.Contains("1_Planet/textType: B", screen);
            Assert.Contains("1_Planet/textNeedHelp: 0", screen);
            Assert.Contains("4_Planet/textType: B", screen);
            // The planet whose connections were cleared must not put anything into Engine.Errors.
            Assert.Empty(Engine.Errors);
            Assert.Equal(GlobalVar.Colour[1], Ring(1));
            Assert.Equal(GlobalVar.Colour[0], Ring(5));
            // This count of LineRenderer objects is checked after planet 4's links were cleared.
            Assert.Equal(14, Engine.Objects.Count(go => go.GetComponent<LineRenderer>() != null));
        }

        [Fact]
        public void Clicking_your_planet_then_a_linked_one_sends_a_ship()
        {
            Campaign();
            Play.Planet(1).units = 40;
            // With no Warp Drive research the two clicks send nothing.
            Play.Do("click 1_Planet", "click 6_Planet");
            Assert.Empty(Play.Planet(6).ship);
            Blue.Research[(int)ResearchInfo.ResearchType.WarpDrive] = 1;
            Play.Do("click 1_Planet");
            Assert.Equal(1, GlobalVar.selectedPlanet);
            Assert.True(Play.Planet(1).selected);
            // A second click on the selected planet deselects it.
            Play.Do("click 1_Planet");
            Assert.Equal(0, GlobalVar.selectedPlanet);
            // A click at a screen point that holds no planet clears the selection.
            Play.Do("click 1_Planet", "click 1200 700");
            Assert.Equal(0, GlobalVar.selectedPlanet);
            Assert.False(Play.Planet(1).selected);
            string screen = Play.Do("click 1_Planet", "click 6_Planet", "show");
            // The ship is named "from_to_SHIP" and is listed on the target planet. SendPercent is
            // 100 after Scene, so all 40 units leave.
            Assert.Equal("1_6_SHIP", Assert.Single(Play.Planet(6).ship).name);
            Assert.Contains("Ship/textShipUnits: 40", screen);
            Assert.Equal(0f, Play.Planet(1).units);
            Assert.Equal(0, GlobalVar.selectedPlanet);

            // A second ship sent at once from the same planet is not hit by the first.
            Play.Planet(1).units = 100;
            Play.Do("click 1_Planet", "click 10_Planet", "run 11");
            // The 100 units arrive at neutral planet 10 and it ends owned by faction 1 with all of
            // them.
            Assert.Equal((1, 100f), (Play.Planet(10).ownedBy, Play.Planet(10).units));
        }

        [Fact]
        public void Send_percentage_scrolls_between_10_and_100_wraps_on_click_and_sets_the_share_sent()
        {
            Campaign();
            Blue.Research[(int)ResearchInfo.ResearchType.WarpDrive] = 1;
            Play.Planet(1).units = 40;
            // Scrolling up from 100 stays at 100.
            Assert.Contains("textSendPercent: 100%", Play.Do("scroll 1", "show"));
            // Five steps down from 100 reach 50, so each step is 10.
            Assert.Contains("textSendPercent: 50%", Play.Do("scroll -1", "scroll -1", "scroll -1", "scroll -1", "scroll -1", "show"));
            string screen = Play.Do("click 1_Planet", "click 6_Planet", "show");
            // 50% of 40 units gives a ship of 20, and 20 units stay on planet 1.
            Assert.Contains("Ship/textShipUnits: 20", screen);
            Assert.Equal(20f, Play.Planet(1).units);
            Play.Do(Enumerable.Repeat("scroll -1", 5).ToArray());
            // Five steps down from 50 already reach 10, and one more step stays at 10.
            Assert.Contains("textSendPercent: 10%", Play.Do("scroll -1", "show"));
            Play.Do(Enumerable.Repeat("scroll 1", 9).ToArray());
            // Nine steps up bring 10 back to 100, and a click on the image then wraps 100 around
            // to 10.
            Assert.Contains("textSendPercent: 10%", Play.Do("click imageSendPercent", "show"));
            Assert.Equal(10, GlobalVar.SendPercent);
        }

        [Fact]
        public void Dragging_to_a_linked_planet_sets_a_route_that_auto_deploys()
        {
            Campaign();
            Blue.Research[(int)ResearchInfo.ResearchType.WarpDrive] = 1;
            Play.Planet(1).units = 40;
            Play.Do("drag 1_Planet 6_Planet");
            // Without AutoDeploy research the drag leaves the route at 0.
            Assert.Equal(0, Play.Planet(1).route);
            Blue.Research[(int)ResearchInfo.ResearchType.AutoDeploy] = 1;
            Play.Do("drag 1_Planet 6_Planet");
            Assert.Equal(6, Play.Planet(1).route);
            // A route also creates a "1_Pointer" object, but it sends no ship until the timer runs
            // out.
            Assert.NotNull(Play.Find("1_Pointer"));
            Assert.Empty(Play.Planet(6).ship);
            // The auto-deploy timer is 10 game seconds, 3.3 s at speed 3.
            Play.Do("run 3.4");
            Assert.Equal("1_6_SHIP", Assert.Single(Play.Planet(6).ship).name);
            // The auto-deployed ship takes all 40 units, because SendPercent is 100.
            Assert.Equal(0f, Play.Planet(1).units);
        }

        [Fact]
        public void A_ship_flies_at_warp_speed_and_captures_a_neutral_planet()
        {
            Campaign();
            Blue.Research[(int)ResearchInfo.ResearchType.WarpDrive] = 5;
            Play.Planet(1).units = 60;
            // This is the width of faction 1's bar before the capture. It doubles to 280 once
            // planet 6 is taken.
            Assert.Equal(140f, Play.Find("bar_1").GetComponent<RectTransform>().sizeDelta.x);
            Play.Do("click 1_Planet", "click 6_Planet");
            // Distance is measured on the ship's first child, which is the part that moves.
            Transform ship = Play.Planet(6).ship[0].transform.GetChild(0);
            Vector3 from = ship.position;
            Play.Do("run 0.5");
            // 25 * 0.6 * Warp Drive 5 * speed 3 = 225 a second.
            Assert.InRange(Vector3.Distance(from, ship.position), 112f, 113f);
            Play.Do("run 2");
            // Neutral planet 6 ends owned by faction 1 with all 60 units, and its ship list is
            // empty again.
            Assert.Equal(1, Play.Planet(6).ownedBy);
            Assert.Equal(60f, Play.Planet(6).units);
            Assert.Empty(Play.Planet(6).ship);
            Assert.Equal(GlobalVar.Colour[1], Ring(6));
            Assert.Equal(280f, Play.Find("bar_1").GetComponent<RectTransform>().sizeDelta.x);
        }

        [Fact]
        public void Upgrade_panel_changes_your_selected_planets_type_for_ten_units()
        {
            Campaign();
            RectTransform panel = Play.Find("panelUpgrade").GetComponent<RectTransform>();
            // The panel sits at x = -73 until a planet is selected, then moves to x = 73.
            Assert.Equal(new Vector2(-73, -100), panel.anchoredPosition);
            Play.Planet(1).units = 5;
            string screen = Play.Do("click 1_Planet", "show");
            Assert.Equal(new Vector2(73, -100), panel.anchoredPosition);
            // Aggressive is disabled with only 5 units, less than the 10 a type change costs.
            Assert.Contains("buttonTypeAggressive: Aggressive [disabled]", screen);
            Play.Planet(1).units = 30;
            // A frame is run so the buttons are refreshed for 30 units. Balanced, the current
            // type, stays disabled.
            screen = Play.Do("run 0.1", "show");
            Assert.Contains("buttonTypeBalanced: Balanced [disabled]", screen);
            Assert.DoesNotContain("buttonTypeResearch: Research [disabled]", screen);
            screen = Play.Do("click buttonTypeResearch", "show");
            Assert.Equal(PlanetScript.Type.Research, Play.Planet(1)._type);
            // The change costs 10 units, leaving 20. The faction's research rate becomes 0.4, and
            // the new current type is disabled.
            Assert.Equal(20f, Play.Planet(1).units);
            Assert.Equal(0.4f, Blue.researchRate);
            Assert.Contains("1_Planet/textType: R", screen);
            Assert.Contains("buttonTypeResearch: Research [disabled]", screen);
        }
    }
}
