/*
 * xUnit tests that start a match through Match.Campaign or Play.Scene, change factions and
 * GlobalVar fields directly, drive the game with Play.Do commands such as run, click and show,
 * then read state or shown text through Play.Find and Match.Shown. GlobalVar is static, so each
 * test that plays begins by loading its own match. By the notice texts asserted, faction 1 is Lt.
 * Blue and the player in the campaign, 2 is Red, 3 Green and 4 Pink. An ally of 99 is what the
 * asserts expect of a faction with no ally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules under jobs 20-27: fuzzy defuzzing, alliance offers and answers, alliances formed and broken, notices, the end of a Turing match.
    /// </summary>
    public class DiplomacyRuleTests
    {
        [Fact]
        public void Defuzz_splits_the_centre_of_gravity_at_a_quarter_either_side()
        {
            // The third set mirrors the first, since its crossing is taken at its own membership.
            Assert.Equal(-0.65f, FuzzyMath.GetCOG(1, 0, 0), 4);
            Assert.Equal(0.65f, FuzzyMath.GetCOG(0, 0, 1), 4);
            // With most membership in the first set Defuzz gives 0. The asserts below give 1 for a
            // centre of gravity from -0.25 to 0.25 inclusive, and 2 with most membership in the
            // third set.
            Assert.Equal(0, FuzzyMath.Defuzz(0.9f, 0.1f, 0.4f));
            // Exactly a quarter either side falls to the middle; the crossings solve y = mx + c.
            Assert.Equal(-0.25f, FuzzyMath.GetCOG(0.25f, 0.25f, 0.25f));
            Assert.Equal(1, FuzzyMath.Defuzz(0.25f, 0.25f, 0.25f));
            Assert.Equal(0.25f, FuzzyMath.GetCOG(0, 0.25f, 0.5f));
            Assert.Equal(1, FuzzyMath.Defuzz(0, 0.25f, 0.5f));
            Assert.Equal(1, FuzzyMath.Defuzz(0.6f, 0.8f, 0.1f));
            Assert.Equal(2, FuzzyMath.Defuzz(0.3f, 0.1f, 0.9f));
            // No membership at all gives NaN, which falls to the middle.
            Assert.True(float.IsNaN(FuzzyMath.GetCOG(0, 0, 0)));
            Assert.Equal(1, FuzzyMath.Defuzz(0, 0, 0));
        }

        [Fact]
        public void Offers_between_AIs_fail_on_S_types_skip_allies_and_need_the_desired_ally()
        {
            Match.Campaign();
            GameScript game = Play.Game;
            game.faction[3].AIType = GlobalVar.AIType.A_RuleBase;
            game.faction[4].AIType = GlobalVar.AIType.A_FuzzyLogic;

            game.faction[2].desiredAlly = 3;
            GlobalFunctions.Offer_Peace(game, 3, 2);
            // The refused offer sets the first faction's trust in the second to -100 and leaves
            // faction 2 with no ally.
            Assert.Equal(-100f, game.faction[3].trust[2]);
            Assert.Equal(99, game.faction[2].ally);

            game.faction[4].desiredAlly = 3;
            GlobalFunctions.Offer_Peace(game, 3, 4);
            Assert.Equal(4, game.faction[3].ally);
            Assert.Equal(3, game.faction[4].ally);
            // Only faction 4, whose desiredAlly was met, is checked for the 150 cooldown.
            Assert.Equal(150f, game.faction[4].allyCooldown);
            // Offering again to an existing ally leaves 4's trust in 3 at 0, with no -100 as after
            // the refused offers.
            GlobalFunctions.Offer_Peace(game, 3, 4);
            Assert.Equal(0f, game.faction[4].trust[3]);

            // Faction 4 already has ally 3, so the offer from 2 is refused with -100 and the
            // existing alliance stands.
            GlobalFunctions.Offer_Peace(game, 2, 4);
            Assert.Equal(-100f, game.faction[2].trust[4]);
            Assert.Equal(3, game.faction[4].ally);
            // Offers between AIs start no answer countdown and raise neither a notice box nor a
            // short notice.
            Assert.False(game.countdownDelay);
            Play.Do("run 0.1");
            Assert.Null(Play.Find("NotificationBox"));
            Assert.Null(Play.Find("TempNotification_0"));
        }

        [Fact]
        public void With_three_factions_left_an_advanced_AI_asks_its_trusted_desired_ally()
        {
            // Dropdown 1, 3, 4: A_RuleBase, A_FuzzyLogic, SA_FuzzyLogic.
            foreach (int aiType in new[] { 1, 3, 4 })
            {
                // Red wants Lt. Blue as ally, and handing planet 4 to Green leaves three factions
                // alive.
                Match.Campaign(aiType: aiType);
                Play.Game.faction[2].desiredAlly = 1;
                Play.Planet(4).ownedBy = 3;
                Play.Do("run 6");
                Assert.Equal(3, GlobalVar.aliveFactions);
                // After six seconds Red's trust in the player is asserted at 250, well above the
                // -50 bar checked in a later test.
                Assert.Equal(250f, Play.Game.faction[2].trust[1]);
                Assert.Equal("Will you become my Ally? -- Red", Match.Shown("textBody"));
                Play.Do("click buttonAccept");
                Assert.Equal(1, Play.Game.faction[2].ally);
                // Once allied, the AI keeps its ally and does not ask again.
                Play.Do("run 6");
                Assert.Equal(1, Play.Game.faction[2].ally);
                Assert.Null(Play.Find("NotificationBox"));
            }
        }

        [Fact]
        public void A_player_offer_is_answered_after_the_delay_and_sets_the_cooldown()
        {
            Match.Campaign();
            GameScript game = Play.Game;
            game.faction[2].AIType = GlobalVar.AIType.A_RuleBase;
            game.faction[2].desiredAlly = 1;
            // The player's offer to Red makes them allies at once, but countdownDelay holds back
            // the answer.
            GlobalFunctions.Offer_Peace(game, 1, 2);
            Assert.Equal(2, game.faction[1].ally);
            Assert.True(game.countdownDelay);
            Play.Do("run 0.1");
            Assert.Equal("Lt. Blue FORMED ALLIANCE WITH Red", Match.Shown("textTempNotification"));
            // By these runs the answer box appears between 4.8 and 5.1 seconds after the offer,
            // after the short notice.
            Play.Do("run 4.7");
            Assert.Null(Play.Find("NotificationBox"));
            Play.Do("run 0.3");
            Assert.Equal("ALLIANCE ACCEPTED!", Match.Shown("textTitle"));
            // The 149 to 150 range allows for the cooldown having run down a little since it was
            // set to 150.
            Assert.InRange(game.faction[1].allyCooldown, 149f, 150f);
            Assert.False(game.countdownDelay);

            // Green is S_RuleBase: a refusal, then a random 2-7 s wait, then half the cooldown.
            Play.Do("click buttonOK");
            GlobalFunctions.Offer_Peace(game, 1, 3);
            Assert.Equal(-100f, game.faction[1].trust[3]);
            Assert.Equal(2, game.faction[1].ally);
            Play.Do("run 7.1");
            Assert.Equal("OFFER REJECTED", Match.Shown("textTitle"));
            // Half of 150 is 75, the top of the range. The lower bound leaves room for time run
            // after the cooldown is set.
            Assert.InRange(game.faction[1].allyCooldown, 59f, 75f);
        }

        [Fact]
        public void The_player_is_asked_only_while_the_askers_trust_is_above_minus_50()
        {
            Match.Campaign();
            GameScript game = Play.Game;
            // Trust of exactly -50 is not enough: no box is shown and diploAsker stays 0.
            game.faction[3].trust[1] = -50f;
            GlobalFunctions.Offer_Peace(game, 3, 1);
            Play.Do("run 0.1");
            Assert.Null(Play.Find("NotificationBox"));
            Assert.Equal(0, GlobalVar.diploAsker);

            game.faction[2].trust[1] = -49f;
            GlobalFunctions.Offer_Peace(game, 2, 1);
            Play.Do("run 0.1");
            Assert.Equal("Will you become my Ally? -- Red", Match.Shown("textBody"));
            // At -49 Red's offer reaches the player, and diploAsker holds Red's number, 2.
            Assert.Equal(2, GlobalVar.diploAsker);
        }

        [Fact]
        public void New_and_broken_alliances_cost_the_left_partner_250_trust()
        {
            Match.Campaign();
            GameScript game = Play.Game;
            GlobalFunctions.Form_Alliance(game, 2, 3);
            GlobalFunctions.Form_Alliance(game, 2, 4);
            Assert.Equal(4, game.faction[2].ally);
            Assert.Equal(2, game.faction[4].ally);
            Assert.Equal(99, game.faction[3].ally);
            // Green, left behind when Red allies with Pink, ends with trust -250 in Red.
            Assert.Equal(-250f, game.faction[3].trust[2]);

            // After Pink breaks with Red, Red's trust in Pink is -250 and both end with ally 99.
            // The cooldown lands on Pink, and only a short notice appears, with no notice box.
            GlobalFunctions.Break_Alliance(game, 4, 2);
            Play.Do("run 0.1");
            Assert.Equal(99, game.faction[2].ally);
            Assert.Equal(99, game.faction[4].ally);
            Assert.Equal(-250f, game.faction[2].trust[4]);
            Assert.InRange(game.faction[4].allyCooldown, 149f, 150f);
            Assert.Equal("Pink BROKE ALLIANCE WITH Red", Match.Shown("textTempNotification"));
            Assert.Null(Play.Find("NotificationBox"));

            // A receiver allied elsewhere leaves its former partner without an ally.
            GlobalFunctions.Form_Alliance(game, 2, 3);
            GlobalFunctions.Form_Alliance(game, 4, 3);
            Assert.Equal((99, 4), (game.faction[2].ally, game.faction[3].ally));

            // When the partner left is the player, the break opens a notice box as well as the
            // short notices read back by show.
            GlobalFunctions.Form_Alliance(game, 1, 3);
            GlobalFunctions.Break_Alliance(game, 3, 1);
            Play.Do("run 0.1");
            Assert.Equal(-250f, game.faction[1].trust[3]);
            Assert.Equal(99, game.faction[1].ally);
            Assert.Equal("ALLIANCE BROKEN!", Match.Shown("textTitle"));
            Assert.Equal("Green has ended their alliance with you.", Match.Shown("textBody"));
            string shown = Play.Do("show");
            Assert.Contains("Lt. Blue FORMED ALLIANCE WITH Green", shown);
            Assert.Contains("Green BROKE ALLIANCE WITH Lt. Blue", shown);
        }

        [Fact]
        public void One_notice_box_at_a_time_and_nine_short_notice_slots()
        {
            Match.Campaign();
            GlobalFunctions.Push_Notification("First", "A", 0);
            GlobalFunctions.Push_Notification("Second", "B", 0);
            // A push with null text goes first, then ten notices for nine slots. The tenth, Notice
            // 9, must not appear.
            TempNotifications.Push(Color.white, null);
            for (int i = 0; i < 10; i++)
            {
                TempNotifications.Push(GlobalVar.Colour[1], "Notice " + i);
            }
            Play.Do("run 0.1");
            // Only one NotificationBox exists after both pushes, and it shows the first title.
            Assert.Single(Engine.Objects, o => o.name == "NotificationBox");
            Assert.Equal("First", Match.Shown("textTitle"));

            Transform slots = Play.Find("groupTempNotifications").transform;
            Assert.Equal(9, slots.childCount);
            // The slots run from 177.5 down to -182.5, so the nine sit 45 apart: (177.5 + 182.5) /
            // 8 = 45.
            Assert.Equal(177.5f, Play.Find("TempNotification_0").transform.localPosition.y);
            Assert.Equal(-182.5f, Play.Find("TempNotification_8").transform.localPosition.y);
            Assert.DoesNotContain("Notice 9", Play.Do("show"));
            // Every slot is marked as taken.
            Assert.All(Play.Find("groupTempNotifications").GetComponent<TempNotifications>().slotOpen, Assert.False);
        }

        [Fact]
        public void Closing_a_Turing_notice_moves_on_only_after_victory()
        {
            foreach (int level in new[] { 0, 2 })
            {
                Play.Scene("Brawl_1");
                GlobalVar.isTuring = true;
                GlobalVar.partnerFound = true;
                GlobalVar.playerFaction = GlobalVar.Faction.F1;
                GlobalVar.turingLevel = level;
                Play.Do("run 0.1");
                // No return button shows before the match ends, and OK on an ordinary notice keeps
                // both the scene and the level.
                Assert.Null(Play.Find("buttonReturnToMenu"));
                GlobalFunctions.Push_Notification("News", "Not over yet", 0);
                Play.Do("click buttonOK");
                Assert.Equal("Brawl_1", Engine.SceneName);
                Assert.Equal(level, GlobalVar.turingLevel);

                // Giving planets 2 to 4 to faction 1 wins the match, which raises the Turing Test
                // notice.
                foreach (int id in new[] { 2, 3, 4 })
                {
                    Play.Planet(id).ownedBy = 1;
                }
                Play.Do("run 0.2");
                Assert.Equal("Turing Test", Match.Shown("textTitle"));
                Play.Do("click buttonOK");
                Assert.Equal(level + 1, GlobalVar.turingLevel);
                // After OK the level goes up by one. From level 2 that leads to MainMenu,
                // otherwise to TuringTest again.
                Assert.Equal(level == 2 ? "MainMenu" : "TuringTest", Engine.SceneName);
            }
        }

        [Fact]
        public void Diplomacy_window_stays_shut_without_a_player_or_against_single_AI_types()
        {
            Match.Campaign();
            // In the campaign, clicking bar_2 opens no diplomacy window.
            Play.Do("click bar_2");
            Assert.Null(Play.Find("canvasDiplo"));

            Play.Scene("MainMenu");
            // The key press and clicks start an AI-only match, whose AI type is asserted to be
            // A_RuleBase. In that match bar_2 still opens nothing and no engine error is logged.
            Play.Do("key Space", "click buttonStart", "click buttonAIOnly", "run 0.1", "click bar_2");
            Assert.Equal(GlobalVar.AIType.A_RuleBase, GlobalVar.AIType_);
            Assert.Null(Play.Find("canvasDiplo"));
            Assert.Empty(Engine.Errors);
        }
    }
}
