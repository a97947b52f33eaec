/*
 * Drives whole matches through the main menu and checks what the player sees and what the game
 * state holds. Each fact starts from a fresh scene, either through Match.Campaign or Play.Scene.
 * It then steps the engine with Play.Do commands ("click", "key", "hold", "run" seconds) and reads
 * results two ways: from the screen through Match.Shown, and from fields on Play.Game, GlobalVar
 * and scene objects. Several facts end by asserting Engine.Errors is empty, so a logged error
 * anywhere in the sequence fails them. Turn and Width are small readers for orbit angles and
 * balance bar sizes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 17-32: a match as the player meets it, from the research window to the camera, the tutorial and the menu backdrop.
    /// </summary>
    public class GameJobTests
    {
        /// <summary>
        /// Follows one research choice through the window, the progress bar, the completion notice
        /// and the level shown afterwards. It then checks cancelling and a one-level topic.
        /// </summary>
        [Fact]
        public void Research_runs_from_card_to_notice_and_next_level()
        {
            // Dev mode is needed later for the Keypad1 cheat that finishes AutoDeploy.
            Match.Campaign(devMode: true);
            // Choosing a topic closes the research window, so the name and bar can be read from
            // the main screen right after.
            Play.Do("click buttonResearch", "click buttonShipConstruction", "run 1");
            Assert.Null(Play.Find("canvasResearch"));
            Assert.Equal("Ship Construction I", Match.Shown("textResearchName"));
            float bar = Play.Find("imageResearchBar").GetComponent<RectTransform>().sizeDelta.x;
            // The bar is strictly between 1 and 299, so one second in it has started but not
            // filled.
            Assert.InRange(bar, 1f, 299f);
            // Research follows game time, not frames: a second of 60 frames at speed 3 adds 0.2 * 3 points.
            float points = Play.Game.faction[1].researchPoints;
            for (int i = 0; i < 60; i++)
            {
                Engine.Step(1 / 60f);
            }
            // 60 steps of 1/60 s give one second; at 0.2 points a second and speed 3 the gain is
            // 0.6, compared to three decimals.
            Assert.Equal(0.6f, Play.Game.faction[1].researchPoints - points, 3);
            Play.Do("click buttonResearch");
            // While one topic is in progress, another topic's Research button is shown disabled.
            Assert.Equal("Research [disabled]", Match.Shown("buttonWarpDrive"));

            // 207 more seconds complete the topic. The notice title and body come from the notice
            // box, and the research name resets.
            Play.Do("click buttonCloseResearch", "run 207");
            Assert.Equal("Research Complete!", Match.Shown("textTitle"));
            Assert.Equal("Ship Construction I has finished being researched.", Match.Shown("textBody"));
            Assert.Equal("No Research Selected", Match.Shown("textResearchName"));
            Play.Do("click buttonOK", "click buttonResearch");
            Assert.Equal("II", Match.Shown("textLevelShipConstruction"));
            // After completion the card advances to level II, with the cost shown as 250.
            Assert.Equal("250", Match.Shown("textCostShipConstruction"));

            // A second of progress is made before cancelling, so the check below shows that cancel
            // discards partial progress rather than keeping it.
            Play.Do("click buttonWarpDrive", "run 1", "click buttonCancelResearch", "run 0.1");
            Assert.Equal("No Research Selected", Match.Shown("textResearchName"));
            Assert.Equal("Cancel [disabled]", Match.Shown("buttonCancelResearch"));
            // The WarpDrive level stays 0 after cancelling.
            Assert.Equal(0, Play.Game.faction[1].Research[(int)ResearchInfo.ResearchType.WarpDrive]);

            // AutoDeploy has one level only: once done (the dev cheat adds 100 points a press), its card stays locked.
            Play.Do("click buttonResearch", "click buttonAutoDeploy", "key Keypad1", "key Keypad1", "key Keypad1", "key Keypad1", "run 0.1", "click buttonOK", "click buttonResearch");
            // In contrast to AutoDeploy, WarpDrive is researchable again once nothing is in
            // progress.
            Assert.Equal("Research [disabled]", Match.Shown("buttonAutoDeploy"));
            Assert.Equal("Research", Match.Shown("buttonWarpDrive"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Checks the per-faction counters on the player's faction and that losing the last world
        /// marks a faction dead and clears alliances pointing at it.
        /// </summary>
        [Fact]
        public void Stats_count_worlds_and_power_and_a_faction_without_worlds_dies()
        {
            Match.Campaign(devMode: true);
            // In dev mode Keypad2 on a selected planet adds units; the 100 military power below
            // comes from that one press.
            Play.Do("click 1_Planet", "key Keypad2", "run 0.1");
            GameScript game = Play.Game;
            Assert.Equal(100, game.faction[1].militaryPower);
            Assert.Equal(1, game.faction[1].ownedWorlds);
            // At the start four factions are alive and faction 5 is not.
            Assert.Equal(4, GlobalVar.aliveFactions);
            Assert.False(game.faction[5].isAlive);

            // Red (faction 2) is made Green's (faction 3) ally first, so the ally value of 99
            // asserted at the end shows what happens to the partner when Red dies.
            GlobalFunctions.Form_Alliance(game, 3, 2);
            Play.Planet(2).ownedBy = 1;
            Play.Do("run 0.1");
            Assert.Equal(2, game.faction[1].ownedWorlds);
            // Faction 2 held only planet 2, so taking it marks the faction dead and the alive
            // count drops from 4 to 3.
            Assert.False(game.faction[2].isAlive);
            Assert.Equal(3, GlobalVar.aliveFactions);
            Assert.Equal(99, game.faction[3].ally);
        }

        /// <summary>
        /// Balance bars are sized from planet ownership, but the width changes only when V is
        /// pressed. B sets bar one to a fixed width.
        /// </summary>
        [Fact]
        public void Balance_bars_follow_planets_on_V_and_B_sets_bar_one()
        {
            Match.Campaign();
            // The two asserted widths sum to 980; bar_2 starts exactly where bar_1 ends.
            Assert.Equal(140f, Width("bar_1"), 3);
            Assert.Equal(840f, Width("bar_0"), 3);
            Assert.Equal(Play.Find("bar_1").transform.localPosition.x + 140f, Play.Find("bar_2").transform.localPosition.x, 3);

            // Ownership changes, but without V the bar keeps its old width.
            Play.Planet(6).ownedBy = 1;
            Play.Do("run 0.1");
            Assert.Equal(140f, Width("bar_1"), 3);
            Play.Do("key V");
            // After V, 140 moves from bar_0 to bar_1 (840 to 700, 140 to 280), keeping the total
            // at 980.
            Assert.Equal(280f, Width("bar_1"), 3);
            Assert.Equal(700f, Width("bar_0"), 3);
            Play.Do("key B");
            // B sets bar_1 to 400 regardless of ownership.
            Assert.Equal(400f, Width("bar_1"));
        }

        /// <summary>
        /// Hovering a bar shows a faction summary; clicking it opens the diplomacy window for that
        /// faction. The test declares Red a rival and sends an alliance offer whose outcome depends
        /// on Red's own wish.
        /// </summary>
        [Fact]
        public void Diplomacy_window_shows_stats_declares_a_rival_and_answers_an_offer()
        {
            // AI type dropdown index 1 is the A_RuleBase type, as the textAIType check below
            // shows.
            Match.Campaign(devMode: true, aiType: 1);
            Play.Do("hover bar_2", "run 0.1");
            Assert.Equal("Red", Match.Shown("textName"));
            Assert.Equal("1", Match.Shown("textWorlds"));
            Assert.Equal("0", Match.Shown("textTrust"));
            // The AI type is shown as the enum's integer value, not its name.
            Assert.Equal(((int)GlobalVar.AIType.A_RuleBase).ToString(), Match.Shown("textAIType"));
            // The skill value varies between runs, so only its 2 to 5 range is checked.
            Assert.InRange(int.Parse(Match.Shown("textSkill")), 2, 5);

            Play.Do("click bar_2");
            Assert.Equal("Red", Match.Shown("textDiploName"));
            Assert.Equal("None", Match.Shown("textDiploAlly"));
            Assert.Equal("Declare Rival [disabled]", Match.Shown("buttonRival"));
            // Declaring a rival is disabled at first; after 40 seconds it is clickable and sets
            // faction 1's rival to 2.
            Play.Do("run 40", "click buttonRival");
            GameScript game = Play.Game;
            Assert.Equal(2, game.faction[1].rival);
            Assert.Contains("textTempNotification: Lt. Blue has declared Red their Rival", Play.Do("show"));

            Play.Do("run 10");
            Assert.Equal("Offer Alliance", Match.Shown("buttonAlly"));
            // The expected outcome is read from Red's desiredAlly before the offer, because the
            // answer can go either way.
            bool accepted = game.faction[2].desiredAlly == 1;
            // Green and Pink make Red no offer meanwhile, so Red's answer stands.
            game.faction[3].allyCooldown = game.faction[4].allyCooldown = 100;
            Play.Do("click buttonAlly");
            Assert.Equal(accepted, game.faction[1].ally == 2);
            // The answer comes after the 5 s delay: a rejection halves the cooldown.
            Play.Do("run 4.5");
            Assert.True(game.countdownDelay);
            Play.Do("run 0.6");
            // Both outcomes end with the cooldown text and the rival button in a fixed state: 150
            // and BREAK ALLIANCE if accepted, 75 and disabled if rejected.
            Assert.Equal(accepted ? "150" : "75", Match.Shown("textDiploAllyCooldown"));
            Assert.Equal(accepted ? "BREAK ALLIANCE" : "Declare Rival [disabled]", Match.Shown("buttonRival"));
            Play.Do("click buttonCloseDiplo");
            Assert.Null(Play.Find("canvasDiplo"));
        }

        /// <summary>
        /// Runs the same accept and decline sequence twice: once through the notice buttons and
        /// once by calling F_Game's handlers directly. Both paths must leave the same alliance
        /// state.
        /// </summary>
        [Fact]
        public void Offers_to_the_player_are_answered_by_the_notice_or_by_F_Game()
        {
            // Each pass restarts the campaign, so the second pass does not see the first pass's
            // alliances.
            foreach (bool byButton in new[] { true, false })
            {
                Match.Campaign();
                GameScript game = Play.Game;
                // F_Game is taken from the Scripts object of this match, so its handlers act on
                // the notice currently open.
                F_Game buttons = Play.Find("Scripts").GetComponent<F_Game>();
                // The call AI_Controller makes when an AI wants the player as its ally.
                GlobalFunctions.Offer_Peace(game, 2, 1);
                Play.Do("run 0.1");
                Assert.Equal("PEACE OFFERING", Match.Shown("textTitle"));
                Assert.Equal("Will you become my Ally? -- Red", Match.Shown("textBody"));
                Assert.Equal("Accept", Match.Shown("buttonAccept"));
                // An offer notice has Accept and Decline in place of OK.
                Assert.Null(Play.Find("buttonOK"));
                if (byButton)
                {
                    Play.Do("click buttonAccept");
                }
                else
                {
                    buttons.Accept_Notification();
                }
                Play.Do("run 0.1");
                Assert.Null(Play.Find("NotificationBox"));
                Assert.Equal(2, game.faction[1].ally);
                Assert.Equal(1, game.faction[2].ally);

                GlobalFunctions.Offer_Peace(game, 3, 1);
                Play.Do("run 0.1");
                Assert.Equal("Will you become my Ally? -- Green", Match.Shown("textBody"));
                if (byButton)
                {
                    Play.Do("click buttonDecline");
                }
                else
                {
                    buttons.Decline_Notification();
                }
                Play.Do("run 0.1");
                Assert.Null(Play.Find("NotificationBox"));
                // Declining sets Green's trust toward the player to -100 and leaves the existing
                // alliance with Red unchanged.
                Assert.Equal(-100f, game.faction[3].trust[1]);
                Assert.Equal(99, game.faction[3].ally);
                Assert.Equal(2, game.faction[1].ally);
                Assert.Empty(Engine.Errors);
            }
            // After both passes, no faction is left recorded as asking.
            Assert.Equal(0, GlobalVar.diploAsker);
        }

        /// <summary>
        /// The full notice box closes only on OK, while short temporary notices fade out on their
        /// own and free their slot.
        /// </summary>
        [Fact]
        public void Notice_box_closes_with_OK_and_short_notices_fade_out()
        {
            Match.Campaign();
            // The temporary notice is tinted with the pushed colour; GlobalVar.Colour[2] yields
            // opaque red, as asserted below.
            GlobalFunctions.Push_Notification("Supply", "Convoy arrived", 0);
            TempNotifications.Push(GlobalVar.Colour[2], "Red news");
            Play.Do("run 0.1");
            Assert.Equal("Supply", Match.Shown("textTitle"));
            Assert.Null(Play.Find("buttonAccept"));
            Assert.Equal("Red news", Match.Shown("textTempNotification"));
            RawImage image = Play.Find("TempNotification_0").GetComponent<RawImage>();
            Assert.Equal(new Color(1, 0, 0, 1), image.color);

            Play.Do("click buttonOK");
            Assert.Null(Play.Find("NotificationBox"));
            // Closing an ordinary notice keeps the match scene loaded, unlike the Game Over
            // notice.
            Assert.Equal("TestGame", Engine.SceneName);
            // Five seconds of game time at speed 3, then about two seconds of fading.
            Play.Do("run 2");
            // After two seconds the notice is partly faded: alpha is strictly between 0.2 and
            // 0.99.
            Assert.InRange(image.color.a, 0.2f, 0.99f);
            Play.Do("run 2");
            Assert.Null(Play.Find("TempNotification_0"));
            // Once the notice object is removed, slot 0 is marked open so a later notice can reuse
            // it.
            Assert.True(Play.Find("groupTempNotifications").GetComponent<TempNotifications>().slotOpen[0]);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The trust window is a dev mode feature. Its arrows step through factions 1 to 8 and wrap
        /// at both ends.
        /// </summary>
        [Fact]
        public void Trust_window_opens_with_T_in_dev_mode_and_arrows_cycle()
        {
            Match.Campaign();
            Play.Do("key T");
            // Without dev mode, T opens nothing.
            Assert.Null(Play.Find("imageTrustStatsWindow"));

            // This is the Match.Campaign sequence with dev mode, run again from the menu reached
            // by the Return button instead of a fresh scene.
            Play.Do("click buttonReturnToMenu", "key Space", "click buttonDevMode", "click buttonStart", "click buttonCampaign", "click buttonPlay", "run 0.1", "key T", "run 0.1");
            Assert.Equal("1", Match.Shown("textTrustCurrent"));
            Assert.Equal("0.00", Match.Shown("_2"));
            Assert.Equal("99", Match.Shown("_Ally"));
            Play.Game.faction[1].trust[2] = -12.5f;
            Play.Do("click buttonTrustRight");
            Assert.Equal("2", Match.Shown("textTrustCurrent"));
            Play.Do("click buttonTrustLeft", "click buttonTrustLeft");
            // From 2, two left presses give 1 and then 8, so left wraps from 1 to 8.
            Assert.Equal("8", Match.Shown("textTrustCurrent"));
            Play.Do("click buttonTrustRight");
            Assert.Equal("1", Match.Shown("textTrustCurrent"));
            // The trust set while faction 2 was shown appears when faction 1 is shown again, in
            // two-decimal form.
            Assert.Equal("-12.50", Match.Shown("_2"));
            Play.Do("key T");
            Assert.Null(Play.Find("imageTrustStatsWindow"));
        }

        /// <summary>
        /// Game Over appears only when one faction is left alive. An allied faction reduced to one
        /// world keeps the game going.
        /// </summary>
        [Fact]
        public void Last_faction_standing_gets_Game_Over_and_OK_returns_to_menu()
        {
            Match.Campaign();
            // Three seconds pass first with no notice, so any notice that appears later comes from
            // the ownership changes.
            Play.Do("run 3");
            Assert.Null(Play.Find("NotificationBox"));
            // The player gets planets 3 and 4 and Red gets 9, so the rest of the map is arranged
            // for the steps below.
            Play.Planet(3).ownedBy = Play.Planet(4).ownedBy = 1;
            Play.Planet(9).ownedBy = 2;
            Play.Game.faction[1].ally = 2;
            Play.Do("run 0.2");
            // Red drops from two worlds to one: still alive, still the ally, no Game Over.
            Play.Planet(9).ownedBy = 1;
            Play.Do("run 0.2");
            // Two factions are still alive, so no notice appears yet.
            Assert.Equal(2, GlobalVar.aliveFactions);
            Assert.Equal(2, Play.Game.faction[1].ally);
            Assert.Null(Play.Find("NotificationBox"));
            Play.Planet(2).ownedBy = 1;
            Play.Do("run 0.2");
            Assert.Equal(1, GlobalVar.aliveFactions);
            Assert.Equal("Game Over", Match.Shown("textTitle"));
            // The body text is read directly because it holds a newline, and Match.Shown returns
            // only one line.
            Assert.Equal("Press Ok To Return To Menu\n-GAME TIME: 4", Play.Find("textBody").GetComponent<Text>().text);
            Play.Do("click buttonOK");
            Assert.Equal("MainMenu", Engine.SceneName);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The Return button loads MainMenu, which first shows its press-any-key screen.
        /// </summary>
        [Fact]
        public void Menu_button_returns_to_the_main_menu()
        {
            Match.Campaign();
            Play.Do("click buttonReturnToMenu");
            // show's first line names the loaded scene.
            Assert.StartsWith("scene: MainMenu", Play.Do("show"));
            Assert.Equal("Press any key", Match.Shown("textAnyKey"));
        }

        /// <summary>
        /// Numpad cheats work only in dev mode: Keypad1 adds research points, Keypad2 adds units,
        /// and holding 9, 7, 8 or 5 changes game speed.
        /// </summary>
        [Fact]
        public void Dev_cheats_add_research_and_units_and_change_speed()
        {
            Match.Campaign();
            Play.Do("click 1_Planet", "key Keypad1", "key Keypad2", "key Keypad9");
            Assert.Equal(0f, Play.Game.faction[1].researchPoints);
            // Without dev mode the presses change nothing, and planet 1 shows its starting state.
            Assert.Equal("owner 1, units 0, shields 0, type Balanced", Match.Shown("1_Planet"));

            Play.Do("click buttonReturnToMenu", "key Space", "click buttonDevMode", "click buttonStart", "click buttonCampaign", "click buttonPlay", "run 0.1");
            Play.Do("click 1_Planet", "key Keypad1", "key Keypad2");
            Assert.Equal(100f, Play.Game.faction[1].researchPoints);
            Assert.Equal("100", Match.Shown("1_Planet/textUnits"));
            // Holding Keypad9 for two seconds brings the displayed speed to 50. Holding Keypad7
            // for two seconds then brings GlobalVar.GameSpeed back to 1.
            Play.Do("hold Keypad9", "run 2", "release Keypad9");
            Assert.Equal("50", Match.Shown("textGameSpeed"));
            Play.Do("hold Keypad7", "run 2", "release Keypad7");
            Assert.Equal(1f, GlobalVar.GameSpeed);
            Play.Do("hold Keypad8", "run 0.3", "release Keypad8");
            // From 1, 0.3 s of Keypad8 reaches 1.1, and 0.1 s of Keypad5 then lowers it to 1.06.
            Assert.Equal(1.1f, GlobalVar.GameSpeed, 3);
            Play.Do("hold Keypad5", "run 0.1", "release Keypad5");
            Assert.Equal(1.06f, GlobalVar.GameSpeed, 3);
        }

        /// <summary>
        /// For each of the five AI types, an AI-only match runs 350 seconds. Every faction must
        /// have researched something and at least one planet must have changed owner. The second
        /// part checks the S_RuleBase retreat reaction.
        /// </summary>
        [Fact]
        public void AI_opponents_of_every_type_research_and_take_planets()
        {
            // Starting owners of planets 1 to 10; index p - 1 holds planet p.
            int[] startOwner = { 1, 2, 3, 4, 0, 0, 0, 0, 0, 0 };
            for (int type = 0; type < 5; type++)
            {
                Play.Scene("MainMenu");
                Play.Do("key Space", "click buttonStart", "click buttonCampaign", "choose dropdownAIType " + type, "click buttonCampaignBack", "click buttonAIOnly", "run 0.1", "key Alpha5", "run 350");
                GameScript game = Play.Game;
                // Dropdown index type maps to enum value type + 1.
                GlobalVar.AIType kind = (GlobalVar.AIType)(type + 1);
                Assert.All(Enumerable.Range(1, 4), f => Assert.Equal(kind, game.faction[f].AIType));
                Assert.All(Enumerable.Range(1, 4), f => Assert.True(game.faction[f].Research.Sum() > 0, kind + " F" + f));
                // At least one of the ten planets must differ from its starting owner.
                Assert.Contains(Enumerable.Range(1, 10), p => Play.Planet(p).ownedBy != startOwner[p - 1]);
                bool single = kind == GlobalVar.AIType.S_RuleBase || kind == GlobalVar.AIType.S_FuzzyLogic;
                // The two S_ types never set a rival in 350 seconds, while the other three types
                // always set at least one.
                Assert.Equal(!single, Enumerable.Range(1, 8).Any(f => game.faction[f].rival != 0));
            }

            // A single enemy ship heading for an S_RuleBase world is seen: the world's units retreat to its neighbour.
            Match.Campaign();
            // WarpDrive is given to both sides so ships can fly between these planets.
            Play.Game.faction[1].Research[(int)ResearchInfo.ResearchType.WarpDrive] = Play.Game.faction[2].Research[(int)ResearchInfo.ResearchType.WarpDrive] = 1;
            Play.Planet(6).ownedBy = 1;
            Play.Planet(6).units = 100;
            Play.Planet(9).ownedBy = 2;
            Play.Planet(9).units = 100;
            Play.Planet(2).units = 30;
            // The player sends ships from planet 6 to planet 2. Within five seconds planet 2 is
            // marked retreating and has launched its own ships toward planet 9.
            Play.Do("run 0.1", "click 6_Planet", "click 2_Planet", "run 5");
            Assert.NotNull(Play.Find("6_2_SHIP"));
            Assert.True(Play.Planet(2).retreating);
            Assert.NotNull(Play.Find("2_9_SHIP"));
        }

        /// <summary>
        /// Checks the camera pan, shift speed-up, zoom and their limits, that unit labels match the
        /// camera's rotation, and the menu backdrop camera's flight.
        /// </summary>
        [Fact]
        public void Camera_pans_and_zooms_within_limits_and_labels_face_it()
        {
            Match.Campaign();
            GameObject eye = Play.Find("Main Camera");
            Play.Do("hold W", "run 1", "release W");
            // One second of W moves the camera to y 310.
            Assert.Equal(310f, eye.transform.position.y, 3);
            Play.Do("hold LeftShift", "hold D", "run 1", "release D", "release LeftShift");
            Assert.Equal(1550f, eye.transform.position.x, 3);
            Play.Do("hold E", "run 2", "release E");
            Assert.Equal(300f, eye.GetComponent<Camera>().orthographicSize);
            Play.Do("hold A", "hold Q", "hold LeftShift", "run 10", "release A", "release Q", "release LeftShift");
            // Ten seconds of A and Q with shift end inside these narrow ranges for x and
            // orthographic size, rather than moving further, so the camera stops at these limits.
            Assert.InRange(eye.transform.position.x, -5550f, -5500f);
            Assert.InRange(eye.GetComponent<Camera>().orthographicSize, 5000f, 5050f);

            eye.transform.Rotate(Vector3.forward, 30);
            Play.Do("run 0.1");
            // After a frame, a label's z angle equals the camera's 30 degree turn, to two
            // decimals.
            Assert.Equal(30f, Play.Find("textUnits").transform.eulerAngles.z, 2);

            Play.Scene("MainMenu");
            GameObject flyer = Play.Find("Main Camera");
            Vector3 start = flyer.transform.position;
            Play.Do("run 0.1", "hold W", "run 1", "release W");
            // The expected distance is 100 scaled by 31/30, about 103.33, checked to one decimal
            // place.
            Assert.Equal(100f * 31 / 30, Vector3.Distance(start, flyer.transform.position), 1);
        }

        /// <summary>
        /// With the global and local orbit toggles on, planet 8 circles planet 5 and planet 10
        /// circles its own centre. A supply line end follows planet 8, and a ship sent to it takes
        /// on its orbit.
        /// </summary>
        [Fact]
        public void Orbiting_planets_circle_their_centre_with_lines_and_ships_following()
        {
            Play.Scene("MainMenu");
            Play.Do("key Space", "click buttonDevMode", "click buttonStart", "click toggleOG", "click toggleOL", "click buttonCampaign", "click buttonPlay", "run 0.1");
            Transform centre = Play.Find("5_Planet").transform, planet = Play.Find("8_Planet").transform;
            // The local centre is found from the Orbit component's orbit id, so the test does not
            // depend on which planet that is.
            Transform local = Play.Find("10_Planet").transform, localCentre = Play.Find(local.GetComponent<Orbit>().orbit + "_Planet").transform;
            Vector3 before = planet.position, localBefore = local.position;
            float localRadius = Vector3.Distance(local.position, localCentre.position);
            Play.Do("run 10");
            // After ten seconds the radius is still 250 and the angle has grown by 5 degrees, both
            // to one decimal.
            Assert.Equal(250f, Vector3.Distance(planet.position, centre.position), 1);
            Assert.Equal(5f, Turn(before - centre.position, planet.position - centre.position), 1);
            Assert.NotEqual(localBefore, local.position);
            Assert.Equal(localRadius, Vector3.Distance(local.position, localCentre.position), 1);
            // End point 1 of the line from planet 1 to planet 8 matches the planet's current
            // position exactly.
            Assert.Equal(planet.position, Play.Find("1_Planet_1_8_LINE").GetComponent<LineRenderer>().GetPosition(1));

            Play.Do("click 1_Planet", "key Keypad2", "key Keypad1", "key Keypad1", "click buttonResearch", "click buttonWarpDrive", "run 0.1", "click 8_Planet");
            Orbit ship = Play.Find("1_8_SHIP").GetComponent<Orbit>();
            // The ship to planet 8 gets orbit 5 and the global flag, matching planet 8's centre.
            Assert.Equal(5, ship.orbit);
            Assert.True(ship.isGlobal);
        }

        /// <summary>
        /// Walks the tutorial in Level_4 step by step: each step object appears, pauses the game
        /// and closes on its own trigger. Taking every world then loads DiploTutorial with
        /// A_RuleBase AIs.
        /// </summary>
        [Fact]
        public void Tutorial_walks_through_its_steps_to_the_diplomacy_tutorial()
        {
            Play.Scene("MainMenu");
            Play.Do("key Space", "click buttonStart", "click buttonTutorial", "run 0.1");
            Assert.Equal("Level_4", Engine.SceneName);
            Assert.NotNull(Play.Find("Tutorial_1"));
            Play.Do("key Space");
            Assert.NotNull(Play.Find("Tutorial_2"));
            // While a tutorial step is open, game speed is 0.
            Assert.Equal(0f, GlobalVar.GameSpeed);
            Play.Do("click buttonResearch", "run 0.1");
            Assert.Null(Play.Find("Tutorial_2"));
            Play.Do("click buttonShipConstruction", "run 320");
            Assert.NotNull(Play.Find("Tutorial_3"));
            Assert.Equal(0f, GlobalVar.GameSpeed);

            // Research WarpDrive, then send ships from planet 1 to planet 10; in twelve seconds
            // planet 10 becomes the player's and step 4 opens.
            Play.Do("click buttonOK", "key Space", "click buttonResearch", "click buttonWarpDrive", "run 315", "click buttonOK", "click 1_Planet", "click 10_Planet", "run 12");
            Assert.Equal(1, Play.Planet(10).ownedBy);
            Assert.NotNull(Play.Find("Tutorial_4"));
            Play.Do("key Space", "run 0.1");
            Assert.Null(Play.Find("Tutorial_4"));
            Assert.Equal(2f, GlobalVar.GameSpeed);
            // The player takes every other world.
            foreach (int id in Enumerable.Range(2, 9))
            {
                // Enumerable.Range(2, 9) gives planets 2 through 10.
                Play.Planet(id).ownedBy = 1;
            }
            Play.Do("run 0.2");
            Assert.Equal("DiploTutorial", Engine.SceneName);
            Assert.Equal(GlobalVar.AIType.A_RuleBase, GlobalVar.AIType_);
            Play.Do("run 0.1");
            Assert.NotNull(Play.Find("Tutorial_1"));
            Assert.Equal(0f, GlobalVar.GameSpeed);
            Play.Do("key Space");
            Assert.Null(Play.Find("Tutorial_1"));
            // Closing the DiploTutorial step sets game speed to 3, where step 4 above left it at
            // 2.
            Assert.Equal(3f, GlobalVar.GameSpeed);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The background texture scrolls one unit per second to the left, and the gui label shows
        /// frame time and rate.
        /// </summary>
        [Fact]
        public void Background_scrolls_and_the_FPS_label_shows_the_frame_time()
        {
            Match.Campaign();
            Material sky = Play.Find("background").GetComponent<Renderer>().material;
            float offset = sky.GetTextureOffset("_MainTex").x;
            Play.Do("run 2");
            // Two seconds lower the x offset by exactly 2.
            Assert.Equal(offset - 2f, sky.GetTextureOffset("_MainTex").x, 3);
            Assert.Equal("33.3 ms (30 fps)", Match.Shown("gui"));
        }

        /// <summary>
        /// Checks that each VertHandler gives its mesh one tagged handle per vertex, that moving a
        /// handle moves the vertex, and that disabling the handler removes only its own handles.
        /// </summary>
        [Fact]
        public void Vertex_handles_move_their_vertices_and_go_when_disabled()
        {
            Play.Scene("MainMenu");
            Play.Do("run 0.1");
            GameObject backdrop = Play.Find("Backdrop");
            Mesh mesh = backdrop.GetComponent<MeshFilter>().mesh;
            // The backdrop mesh has four vertices, so four handles are found.
            GameObject[] handles = GameObject.FindGameObjectsWithTag("handle");
            Assert.Equal(4, handles.Length);
            Assert.Equal(mesh.vertices[2], handles[2].transform.localPosition);

            // The vertex follows its handle one frame later.
            handles[2].transform.localPosition = new Vector3(3, 2, 0);
            Play.Do("run 0.1");
            Assert.Equal(new Vector3(3, 2, 0), mesh.vertices[2]);

            // A second mesh moves by its own handle, and keeps it when the first one's handles go.
            GameObject other = new GameObject("Other");
            other.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(5, 5, 0) } };
            other.AddComponent<VertHandler>();
            Play.Do("run 0.1");
            Assert.Equal(new Vector3(5, 5, 0), other.GetComponent<MeshFilter>().mesh.vertices[0]);
            Assert.Equal(new Vector3(3, 2, 0), mesh.vertices[2]);
            // Disabling removes the backdrop's handle children at once, with no frame in between.
            backdrop.GetComponent<VertHandler>().enabled = false;
            // Only the other mesh's single handle is left, parented to that object.
            Assert.Equal(other.transform, Assert.Single(GameObject.FindGameObjectsWithTag("handle")).transform.parent);
            Assert.Equal(0, backdrop.transform.childCount);
        }

        /// <summary>
        /// Signed angle in degrees from one vector to another in the xy plane, taken as the
        /// difference of their atan2 angles. The result is not wrapped, so it lies between -360 and
        /// 360.
        /// </summary>
        static float Turn(Vector3 from, Vector3 to)
        {
            return (float)((System.Math.Atan2(to.y, to.x) - System.Math.Atan2(from.y, from.x)) * 180 / System.Math.PI);
        }

        /// <summary>
        /// Reads a bar's RectTransform sizeDelta.x, which the balance tests compare as its width.
        /// </summary>
        static float Width(string bar)
        {
            return Play.Find(bar).GetComponent<RectTransform>().sizeDelta.x;
        }
    }

    /// <summary>
    /// Ways into a match through the main menu, and the screen as the player's show command prints it.
    /// </summary>
    static class Match
    {
        /// <summary>
        /// Main menu, optional dev mode, campaign with AI type dropdown index aiType, Play; one frame in.
        /// </summary>
        public static void Campaign(bool devMode = false, int aiType = 0)
        {
            // A fresh MainMenu scene, then Space past the press-any-key screen.
            Play.Scene("MainMenu");
            Play.Do("key Space");
            if (devMode)
            {
                Play.Do("click buttonDevMode");
            }
            // The final 0.1 s run gives the match one frame to set up before a test reads it.
            Play.Do("click buttonStart", "click buttonCampaign", "choose dropdownAIType " + aiType, "click buttonPlay", "run 0.1");
        }

        /// <summary>
        /// The first line that show prints for the named object, without the name; null if none.
        /// </summary>
        public static string Shown(string name)
        {
            // Each call runs show again, so the value is taken from the current frame, not a
            // cached screen.
            foreach (string line in Play.Do("show").Split('\n'))
            {
                // Matching name plus ": " keeps a name from matching a longer one it is a prefix
                // of, such as textDiploAlly and textDiploAllyCooldown.
                if (line.StartsWith(name + ": "))
                {
                    // The line "textTitle: Game Over" gives "Game Over"; a trailing carriage
                    // return is dropped in case lines end in \r\n.
                    return line.Substring(name.Length + 2).TrimEnd('\r');
                }
            }
            // An object missing from the screen gives null, which tests use to assert something is
            // absent.
            return null;
        }
    }
}
