using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules under jobs 12-16: how SpawnShip sizes and refuses sends, what arriving and meeting ships do, and what each planet type costs and sets.
    /// </summary>
    public class PlanetRuleTests
    {
        /// <summary>
        /// TestGame with F1 as the player, F1's and F2's ships at the given Warp Drive level.
        /// </summary>
        static void Campaign(int warp = 1)
        {
            Play.Scene("TestGame");
            GlobalVar.playerFaction = GlobalVar.Faction.F1;
            Play.Do("run 0.1");
            Play.Game.faction[1].Research[(int)ResearchInfo.ResearchType.WarpDrive] = warp;
            Play.Game.faction[2].Research[(int)ResearchInfo.ResearchType.WarpDrive] = warp;
        }

        static bool Send(int from, int to, float percent)
        {
            return Play.Planet(from).SpawnShip(Play.Planet(from).gameObject, Play.Planet(to).gameObject, percent);
        }

        static string Label(GameObject ship)
        {
            return ship.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text;
        }

        [Fact]
        public void A_send_rounds_the_units_then_the_share_and_caps_the_percent_at_100()
        {
            Campaign();
            GlobalVar.SendPercent = 50;
            Play.Planet(1).units = 47.6f;
            Assert.True(Send(1, 6, 50));
            Assert.Equal("24", Label(Play.Planet(6).ship[0]));
            Assert.Equal(23.6f, Play.Planet(1).units, 3);
            Play.Planet(1).units = 30;
            Assert.True(Send(1, 8, 250));
            Assert.Equal("30", Label(Play.Planet(8).ship[0]));
            Assert.Equal(0f, Play.Planet(1).units);
        }

        [Fact]
        public void A_send_is_refused_unless_units_at_the_slider_percent_exceed_one_and_an_empty_ship_vanishes()
        {
            Campaign();
            Play.Planet(1).units = 1;
            Assert.False(Send(1, 6, 100));
            GlobalVar.SendPercent = 50;
            Play.Planet(1).units = 1.5f;
            Assert.False(Send(1, 6, 100));
            // The slider value decides, not the percent asked for: an auto-deploy at 100 is refused too.
            GlobalVar.SendPercent = 10;
            Play.Planet(1).units = 5;
            Assert.False(Send(1, 6, 100));
            Assert.Empty(Play.Planet(6).ship);
            GlobalVar.SendPercent = 100;
            Play.Planet(1).units = 2;
            Assert.True(Send(1, 6, 10));
            Assert.Equal("0", Label(Play.Planet(6).ship[0]));
            Play.Do("run 0.1");
            Assert.Empty(Play.Planet(6).ship);
            Assert.Null(GameObject.Find("1_6_SHIP"));
            Assert.Equal(2f, Play.Planet(1).units);
        }

        [Fact]
        public void Arriving_ships_reinforce_own_worlds_hit_shields_before_units_and_capture_below_zero()
        {
            Campaign(5);
            Play.Do("key Alpha5");
            Play.Planet(10).ownedBy = 1;
            Play.Planet(5).ownedBy = 2;
            Play.Planet(5).units = 5;
            Play.Planet(5).shields = 30;
            Play.Planet(1).units = 100;
            Assert.True(Send(1, 5, 20));
            Assert.True(Send(1, 10, 25));
            Play.Do("run 1.5");
            Assert.Equal(20f, Play.Planet(10).units);
            Assert.Equal((2, 5f, 10f), (Play.Planet(5).ownedBy, Play.Planet(5).units, Play.Planet(5).shields));
            // Large world: the defender's trust in the attacker drops by units / 5 + 50.
            Assert.Equal(-54f, Play.Game.faction[2].trust[1]);
            Assert.True(Send(1, 5, 50));
            Play.Do("run 1.5");
            Assert.Equal((1, 15f, 0f), (Play.Planet(5).ownedBy, Play.Planet(5).units, Play.Planet(5).shields));
            Assert.Equal(-54f - 2 * 56f, Play.Game.faction[2].trust[1]);
            Assert.Equal(GlobalVar.Colour[1], Play.Planet(5).transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_TintColor"));
        }

        [Fact]
        public void Ships_of_two_factions_meeting_in_flight_leave_the_bigger_one_with_the_difference()
        {
            // Warp Drive 2 at speed 3 moves 3 units a frame, so the two ships cannot pass through each other.
            // The ship launched first has its handler run first; a ship already beaten does nothing in its own.
            foreach (bool biggerFirst in new[] { true, false })
            {
                Campaign(2);
                Play.Planet(8).ownedBy = 2;
                Play.Planet(1).units = 30;
                Play.Planet(8).units = 20;
                Assert.True(biggerFirst ? Send(1, 8, 100) : Send(8, 1, 100));
                Assert.True(biggerFirst ? Send(8, 1, 100) : Send(1, 8, 100));
                Play.Do("run 1.8");
                GameObject ship = Assert.Single(GameObject.FindGameObjectsWithTag("Ship"));
                Assert.Equal("1_8_SHIP", ship.transform.parent.name);
                Assert.Equal("10", ship.transform.GetChild(0).GetComponent<TextMesh>().text);
            }
            // With the smaller ship's handler first, each side loses a fifth of its own ship's units in trust toward the
            // other; neighbouring worlds cost about 2 more.
            Assert.InRange(Play.Game.faction[1].trust[2], -9f, -6f);
            Assert.InRange(Play.Game.faction[2].trust[1], -6f, -4f);
        }

        [Fact]
        public void Each_planet_type_costs_ten_units_and_sets_shields_and_research_rate()
        {
            Campaign();
            Play.Planet(1).units = 100;
            Play.Planet(1).shields = 25;
            Play.Do("click 1_Planet", "click buttonTypeDefensive");
            Assert.Equal((90f, 35f), (Play.Planet(1).units, Play.Planet(1).shields));
            Play.Do("click buttonTypeAggressive");
            Assert.Equal((80f, 0f), (Play.Planet(1).units, Play.Planet(1).shields));
            Assert.Equal(Faction.o_researchRate, Play.Game.faction[1].researchRate);
            Play.Planet(1).shields = 25;
            Play.Do("click buttonTypeResearch");
            Assert.Equal((70f, 0f), (Play.Planet(1).units, Play.Planet(1).shields));
            Assert.Equal(0.4f, Play.Game.faction[1].researchRate);
            Play.Do("click buttonTypeBalanced");
            Assert.Equal(PlanetScript.Type.Balanced, Play.Planet(1)._type);
            Assert.Equal(60f, Play.Planet(1).units);
        }
    }
}
