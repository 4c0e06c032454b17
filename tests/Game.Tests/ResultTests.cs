/*
 * Drives the end-of-run result screens and the flip-card panel against saved game state and checks
 * the rewards they pay and the progress they save. Each test calls Start() to load progress, sets
 * counters in GameData, builds a screen with Prefab and Node and lets it run. A second Start()
 * then reloads, so what was written to storage is checked rather than what stayed in memory. The
 * tested sums rest on truncation: a reward of 62.7 is paid as 62.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ProgressTests;

/// <summary>J18 endless result, J19 adventure result and flip cards.</summary>
public class ResultTests : GameTest
{
    // Ends an endless run with these counters on the result screen; returns the candy it paid.
    static int EndlessResult(float gold, float distance = 0f, int monsters = 0)
    {
        GameData.GoldSum = gold;
        GameData.distancePerGame = distance;
        GameData.MonsterNum = monsters;
        int before = GameData.LolipopNum;
        ResultUI ui = Prefab<ResultUI>("UI Root", new[] { "Lolipop Title/Score:UILabel", "Lolipop/Lolipop Number:UILabel",
            "Goldegg/Goldegg Number:UILabel", "Energy/Energy Number:UILabel", "History Top Score Title/Score:UILabel",
            "Performance Title/Score:UILabel", "Buf Score Part/Score:UILabel", "Red Tile", "FinalScoreGroup", "Market Button",
            "Confirm Button", "Upgrade Button", "Title Crown", "Buf Score Part/Juese title", "Buf Score Part/Pet title",
            "Buf Score Part/Adven title", "Buf Score Part/Activity title", "Buf Score Part/Kaiju title", "guang", "guangdian",
            "guangdian_1", "caidai", "xingxing" }, (r, root) =>
        {
            // Five character slots and seven digit sprites are supplied to the screen; the digits
            // get a UISprite so the score can be drawn into them.
            r.characterArray = Enumerable.Range(0, 5).Select(i => Node(root, "Character" + i)).ToArray();
            r.digits = Enumerable.Range(0, 7).Select(i => Node(root, "Digit" + i).AddComponent<UISprite>()).ToArray();
        });
        // Destroyed straight away, so the next call in the same test builds a fresh screen with
        // the new counters.
        Object.DestroyImmediate(ui.gameObject);
        return GameData.LolipopNum - before;
    }

    [Fact]
    public void Endless_result_turns_the_run_into_score_and_candy_and_saves_them_with_the_progress()
    {
        Start();
        PlayerPrefs.SetString("dtc_ids", "1,2,6");
        DailyTaskConfig.LoadDailyTasks();
        int candy = GameData.LolipopNum;
        // 10010 gold x (1 + 0.04 character + 0.01 adventure) + 100 m x 10 = 11510 points; x 0.005 x (1 + 0.04 + 0.05 pet) = 62 candy
        Assert.Equal(62, EndlessResult(10010f, 100f, 7));
        Assert.Equal(11510, GameData.historyScore);
        Assert.Equal(new[] { 62, 1, 7 }, new[] { AchievementsAttribute.ACH_COLLECT_LOLIPOP, AchievementsAttribute.ACH_PLAY_GAMES,
            AchievementsAttribute.ACH_KILL_MONSTER }.Select(id => AchievementsConfig.GetAchievement(id).currentCount));
        // The task ids loaded from "dtc_ids" line up with the counts: task 1 counts the game, task
        // 2 the candy and task 6 the monsters.
        Assert.Equal(new[] { 1, 62, 7 }, new[] { 1, 2, 6 }.Select(id => DailyTaskConfig.GetDailyTask(id).currentCount));
        // 1000 gold x 1.05 = 1050 points; 1050 x 0.005 x 1.09 = 5.72, paid as 5. The history score
        // stays 11510 because 1050 is lower.
        Assert.Equal(5, EndlessResult(1000f));

        // Reloading shows that candy, best score and achievement counts were saved: 62 + 5 = 67
        // candy over two runs.
        Start();
        Assert.Equal(candy + 67, GameData.LolipopNum);
        Assert.Equal(11510, GameData.historyScore);
        Assert.Equal(2, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_PLAY_GAMES).currentCount);
    }

    [Fact]
    public void Bonuses_add_character_pet_adventure_progress_and_only_a_blessing_bought_for_this_run()
    {
        Start();
        PlayerConfig.UpgradeCharacter(0, 3);
        PlayerConfig.iCurUsedPet = 1;
        GameData.iCurrentMaxGuanka = 9;
        PowerupItemAttribute zhufu = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);
        zhufu.bUse = true;
        zhufu.bufType = PowerupItemAttribute.POWERUP_ZHUFU_SCORE;
        zhufu.bufValue = 0.1f;
        // score bonus 0.12 character + 0.05 pet + 0.03 adventure + 0.1 blessing; candy bonus 0.12 character
        GameData.historyScore = 0;
        // 10001 x 1.3 = 13001 points; 13001 x 0.005 x 1.12 = 72.8, paid as 72.
        Assert.Equal(72, EndlessResult(10001f));
        Assert.Equal(13001, GameData.historyScore);
        // The blessing is used up by the run it was bought for.
        Assert.False(zhufu.bUse);

        GameData.historyScore = 0;
        // Without it: 10001 x 1.2 = 12001 points, and 60.005 x 1.12 = 67.2 gives 67 candy.
        Assert.Equal(67, EndlessResult(10001f));
        Assert.Equal(12001, GameData.historyScore);

        zhufu.bUse = true;
        zhufu.bufType = PowerupItemAttribute.POWERUP_ZHUFU_LOLIPOP;
        zhufu.bufValue = 0.5f;
        GameData.historyScore = 0;
        // A candy blessing leaves the score as it was but adds to the candy factor: 60.005 x (1.12
        // + 0.5) = 97.2, paid as 97.
        Assert.Equal(97, EndlessResult(10001f));
        Assert.Equal(12001, GameData.historyScore);
    }

    static ResultAdventureSceneUI AdventureResult(int level, bool won, int gems, int monsters)
    {
        // The level passed here is the one the result screen scores and saves stars for.
        AdventureLevelData.SetLevel(level, 1);
        GameState.isAdventrueLevelDone = won;
        GameData.GemPerGame = gems;
        GameData.MonsterNum = monsters;
        ResultAdventureSceneUI ui = Prefab<ResultAdventureSceneUI>("UI Root", new[] { "V/Title/LeftStar:UISprite",
            "V/Title/MidStar:UISprite", "V/Title/RightStar:UISprite", "V/Egg Container", "V/Lolipop Container",
            "V/Button Panel/Replay Button", "V/Button Panel/Next Button", "F/Fail Title", "F/Tips", "F/Continue Button",
            "F/Upgrade Button", "F/TipImage" }, (r, root) =>
        {
            r.victoryPanel = Node(root, "V").transform;
            r.failPanel = Node(root, "F").transform;
            r.caidaiParticle = Node(root, "caidai");
            r.starParticle = Node(root, "star");
            r.guangshuParticle = Node(root, "guangshu");
            // Empty digit arrays, so nothing gets drawn into number sprites.
            r.digits = r.vdigits = new UISprite[0];
        });
        // 2.5 s is enough for the screen to finish its entry and save the outcome, which the tests
        // read right after.
        Engine.Run(2.5f);
        return ui;
    }

    [Fact]
    public void Adventure_win_saves_its_stars_and_next_opens_and_plays_the_next_level()
    {
        Start();
        GameData.iCurrentMaxGuanka = 4;
        ResultAdventureSceneUI ui = AdventureResult(4, true, 50, 2);
        Assert.Equal(3, AdventureLevelData.LoadLevelStar(4));
        ui.OnVsNextBtnClick();
        Engine.Run(0.5f);
        // The assertions expect Next to advance to level 5 in scene 6 and to load through
        // "Loading" with "EndlessScene" queued.
        Assert.Equal(new[] { 5, 6 }, new[] { AdventureLevelData.iCurrentLevel, AdventureLevelData.iCurrentScene });
        Assert.Equal("EndlessScene", GameState.preloadLevelName);
        Assert.Equal("Loading", Application.loadedLevelName);

        Start();
        // The reload shows that the highest level reached was raised to 5 and saved.
        Assert.Equal(5, GameData.iCurrentMaxGuanka);
    }

    [Theory]
    [InlineData(false, 999, 99, -1)]
    [InlineData(true, 267, 7, 1)]
    [InlineData(true, 268, 7, 2)]
    [InlineData(true, 268, 8, 3)]
    public void Stars_follow_the_level_goals_for_gems_and_monsters(bool won, int gems, int monsters, int stars)
    {
        Start();
        AdventureResult(5, won, gems, monsters);
        Assert.Equal(stars, AdventureLevelData.LoadLevelStar(5));
    }

    [Fact]
    public void Replay_and_next_go_back_to_the_map_at_the_last_level_without_passing_it()
    {
        Start();
        GameData.iCurrentMaxGuanka = 24;
        // Level 24 is the last level, so Next stays on 24 and goes back to the map.
        AdventureResult(24, true, 0, 0).OnVsNextBtnClick();
        Engine.Run(0.5f);
        Assert.Equal(24, AdventureLevelData.iCurrentLevel);
        Assert.Equal("NewGuanka", GameState.preloadLevelName);

        Start();
        GameData.iCurrentMaxGuanka = 6;
        AdventureResult(6, true, 0, 0).OnVsReplayBtnClick();
        Engine.Run(0.5f);
        // Replaying after winning level 6 still records the win and sets both the current and the
        // highest level to 7.
        Assert.Equal(new[] { 7, 7 }, new[] { AdventureLevelData.iCurrentLevel, GameData.iCurrentMaxGuanka });
        Assert.Equal("NewGuanka", GameState.preloadLevelName);
    }

    /// <summary>
    /// Builds the panel with its title, its two buttons and, for each of Card1 to Card3, a
    /// TweenPosition plus front icon, name, count, back and effect nodes.
    /// </summary>
    static FanpaiPanel FlipCards() => Prefab<FanpaiPanel>("Fanpai Panel(Clone)", new[] { "title:UISprite", "Lingqu Btn", "Lingqu All Btn" }
        .Concat(new[] { 1, 2, 3 }.Select(i => "Card Container/Card" + i).SelectMany(c => new[] { c + ":TweenPosition",
            c + "/front/Icon:UISprite", c + "/front/Name:UILabel", c + "/front/Count:UILabel", c + "/back", c + "/effect" })).ToArray());

    /// <summary>
    /// The front icon's sprite name shows what a flipped card drew.
    /// </summary>
    static string Icon(FanpaiPanel panel, int card) =>
        panel.transform.FindChild("Card Container/Card" + card + "/front/Icon").GetComponent<UISprite>().spriteName;

    [Fact]
    public void A_flip_card_pet_is_unlocked_and_saved_and_the_next_level_opened()
    {
        Start();
        // A fixed seed makes the loop below end after the same number of panels on every run.
        Random.seed = 3;
        AdventureLevelData.iCurrentLevel = GameData.iCurrentMaxGuanka = 2;
        FanpaiPanel panel = null;
        PetAttribute pet = null;
        // Panels are drawn again until the first card shows a pet that is still locked. The
        // earlier panel is destroyed first, so only one panel exists when "Lingqu Btn" is clicked.
        while (pet == null)
        {
            if (panel != null) Object.DestroyImmediate(panel.gameObject);
            panel = FlipCards();
            Click(panel, "Card Container/Card1");
            // A pet card's sprite is "fc_" followed by the pet's image name.
            pet = PlayerConfig.pets.FirstOrDefault(p => p.isLocked && "fc_" + p.imagename == Icon(panel, 1));
        }
        Click(panel, "Lingqu Btn");
        Click(panel, "Lingqu Btn");                         // a second tap before the scene changes claims nothing more
        Assert.False(pet.isLocked);
        Assert.Equal(1, pet.level);
        Assert.Contains(pet.id, PlayerConfig.GetOwnedPetId());
        // Claiming the card also moves on to the next level, 2 to 3.
        Assert.Equal(3, AdventureLevelData.iCurrentLevel);

        // After a reload the pet is still unlocked and the level is still open.
        Start();
        Assert.False(PlayerConfig.GetPet(pet.id).isLocked);
        Assert.Equal(3, GameData.iCurrentMaxGuanka);
    }

    [Fact]
    public void Flip_cards_are_drawn_by_their_weights_and_a_zero_weight_is_never_drawn()
    {
        Start();
        // A fixed seed keeps the shares below reproducible within the ±0.03 band.
        Random.seed = 11;
        string[] powerups = { "fc_extrablood", "fc_kaiju", "fc_end_chongci", "fc_citie", "fc_xueping" };
        // Every icon is sorted as candy, gold egg, power-up (from the list above) or pet.
        string Kind(string icon) => icon == "fc_lolipop" || icon == "fc_goldegg" ? icon : powerups.Contains(icon) ? "powerup" : "pet";
        const int draws = 2000;
        Dictionary<string, int> first = new Dictionary<string, int>();
        HashSet<string> rest = new HashSet<string>();
        for (int i = 0; i < draws; i++)
        {
            FanpaiPanel panel = FlipCards();
            // Only the clicked card is drawn by weight; cards 1 and 3 are collected separately
            // into a set.
            Click(panel, "Card Container/Card2");
            string kind = Kind(Icon(panel, 2));
            first[kind] = first.GetValueOrDefault(kind) + 1;
            rest.Add(Icon(panel, 1));
            rest.Add(Icon(panel, 3));
            Object.DestroyImmediate(panel.gameObject);
        }
        // With 2000 draws, a weight of 0.5 allows 0.47 to 0.53, that is 940 to 1060 candy cards.
        foreach ((string kind, float weight) in new[] { ("fc_lolipop", 0.5f), ("fc_goldegg", 0.15f), ("powerup", 0.3f), ("pet", 0.05f) })
            Assert.InRange(first.GetValueOrDefault(kind) / (float)draws, weight - 0.03f, weight + 0.03f);
        // the other two cards: pets only of the first four (the others weigh 0), and power-ups but the blood vial
        Assert.Equal(new[] { "fc_WhiteTurnip", "fc_mogu", "fc_tuzi", "fc_xiaoji" }, rest.Where(icon => Kind(icon) == "pet").OrderBy(s => s, System.StringComparer.Ordinal));
        Assert.DoesNotContain("fc_xueping", rest);
    }
}
