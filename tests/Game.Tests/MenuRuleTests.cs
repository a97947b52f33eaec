/*
 * Calls F_MainMenu's public loaders and sets its dropdown values directly, outside the button
 * paths. The tests then check which scene loads and what GlobalVar holds. Menu takes the component
 * right after the scene loads and before the lines run, so the returned object belongs to the live
 * menu. Where a loader is called directly, a frame is run before the scene name is read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules under jobs 3, 5 and 6: Load_Test and Load_Brawl outside their buttons' ids, Set_Skill's mapping and the Turing code's progress.
    /// </summary>
    public class MenuRuleTests
    {
        static F_MainMenu Menu(params string[] lines)
        {
            Play.Scene("MainMenu");
            F_MainMenu menu = Play.Find("MainMenu").GetComponent<F_MainMenu>();
            Play.Do(lines);
            return menu;
        }

        [Fact]
        public void Load_Test_keeps_the_AI_type_for_an_unknown_id_and_loads_nothing_for_an_unknown_map()
        {
            // AI type index 2 gives S_FuzzyLogic, and map index 1 is selected before Load_Test is
            // called with an id that no button uses.
            F_MainMenu menu = Menu("key Space", "click buttonStart", "click buttonCampaign", "choose dropdownAIType 2", "choose dropdownMap 1", "click buttonCampaignBack");
            menu.Load_Test(9);
            Play.Do("run 0.1");
            // Map 1 loads Brawl_1, with the AI type unchanged and F1 as the player.
            Assert.Equal("Brawl_1", Engine.SceneName);
            Assert.Equal(GlobalVar.AIType.S_FuzzyLogic, GlobalVar.AIType_);
            Assert.Equal(GlobalVar.Faction.F1, GlobalVar.playerFaction);

            menu = Menu("key Space", "click buttonStart");
            // Map value 5 is written straight to the dropdown, so the Test2 button that follows
            // finds no scene to load.
            menu.dropdownMap.value = 5;
            Play.Do("run 0.1", "click buttonTest2", "run 0.1");
            Assert.Equal("MainMenu", Engine.SceneName);
            Assert.Equal(GlobalVar.AIType.A_RuleBase, GlobalVar.AIType_);
        }

        [Fact]
        public void Load_Brawl_maps_ids_1_and_3_to_Brawl_1_and_TestGame_and_loads_nothing_for_others()
        {
            // Brawl1 loads Brawl_1 and Brawl3 loads TestGame, while id 4 loads nothing.
            Menu("key Space", "click buttonStart", "click buttonBrawl1");
            Assert.Equal("Brawl_1", Engine.SceneName);
            Menu("key Space", "click buttonStart", "click buttonBrawl3");
            Assert.Equal("TestGame", Engine.SceneName);
            Menu("key Space", "click buttonStart").Load_Brawl(4);
            Play.Do("run 0.1");
            Assert.Equal("MainMenu", Engine.SceneName);
        }

        [Fact]
        public void Set_Skill_maps_advanced_index_0_to_the_default_and_writes_nothing_outside_the_campaign()
        {
            F_MainMenu menu = Menu("key Space", "click buttonStart", "click buttonCampaign", "choose dropdownAIType 1", "choose dropdownAdvancedSkill 7");
            // Advanced index 7 gives FIXED, and index 0 gives Total.
            Assert.Equal(AI_Controller.SkillLevel.FIXED, GlobalVar.SkillLevel);
            Play.Do("choose dropdownAdvancedSkill 0");
            Assert.Equal(AI_Controller.SkillLevel.Total, GlobalVar.SkillLevel);
            Play.Do("choose dropdownAdvancedSkill 1", "click buttonCampaignBack");
            // These values are written off the campaign canvas, so SkillLevel keeps Noob from
            // index 1 and AIType_ keeps its value.
            menu.dropdownAdvancedSkill.value = 6;
            menu.dropdownAIType.value = 4;
            Play.Do("run 0.1");
            Assert.Equal(AI_Controller.SkillLevel.Noob, GlobalVar.SkillLevel);
            Assert.Equal(GlobalVar.AIType.A_RuleBase, GlobalVar.AIType_);
        }

        [Fact]
        public void Turing_code_ignores_wrong_keys_but_starts_over_after_leaving_the_start_canvas()
        {
            // A wrong key in the middle, here X, does not restart the code.
            Menu("key Space", "click buttonStart", "key T", "key U", "key X", "key R", "key I", "key N", "key G");
            Assert.Equal("TuringTest", Engine.SceneName);
            // Leaving the start canvas restarts the code, so I N G alone do not finish it.
            Menu("key Space", "click buttonStart", "key T", "key U", "key R", "click buttonBack", "click buttonStart", "key I", "key N", "key G");
            Assert.Equal("MainMenu", Engine.SceneName);
            // The same letters typed out of order do nothing.
            Play.Do("key T", "key R", "key U", "key G");
            Assert.Equal("MainMenu", Engine.SceneName);
        }
    }
}
