/*
 * Tests achievements, daily tasks, sound and attack-side settings, quitting, energy refill, and
 * the pre-run boost shop. Prefab<T> builds a panel from "path:Component,Component" specs on an
 * inactive root, adds T, runs an optional setup and only then activates the root. Click calls a
 * button's UIEventListener onClick delegate directly. Tests change GameData, PlayerConfig and task
 * objects directly, then call Start again to check what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnyPaySDK;
using UnityEngine;
using Xunit;

/// <summary>J9 achievements and daily tasks, J10 settings and quit, J11 energy, J12 pre-run boosts.</summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Static cache from a component name to its resolved Type, shared by all tests in the run.
    /// </summary>
    static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

    // Builds a panel as its prefab holds it: the objects of "path:Component,Component" specs, then T on the root,
    // set up before it wakes.
    internal static T Prefab<T>(string name, string[] specs, Action<T, GameObject> setup = null, GameObject root = null) where T : MonoBehaviour
    {
        root = root ?? new GameObject(name);
        // The root stays inactive while its children and T are added and setup runs. Activation is
        // the last step.
        root.SetActive(false);
        // "Text Bg/Label:UILabel" splits into the path "Text Bg/Label" and the type list
        // "UILabel".
        foreach (string[] spec in specs.Select(s => s.Split(':')))
        {
            GameObject go = Node(root, spec[0]);
            // Takes everything after the path and splits it on commas:
            // "star:ParticleSystem,Renderer" adds ParticleSystem and Renderer to "star".
            foreach (string type in spec.Skip(1).SelectMany(s => s.Split(',')))
                go.AddComponent(Types.TryGetValue(type, out Type known) ? known : Types[type] = AppDomain.CurrentDomain
                    .GetAssemblies().Select(a => a.GetType(type) ?? a.GetType("UnityEngine." + type)).First(t => t != null));
        }
        T panel = root.AddComponent<T>();
        setup?.Invoke(panel, root);
        root.SetActive(true);
        return panel;
    }

    internal static void Click(Component panel, string button)
    {
        GameObject go = panel.transform.FindChild(button).gameObject;
        // The listener's onClick is called directly. A button with no UIEventListener fails here
        // with a null reference.
        go.GetComponent<UIEventListener>().onClick(go);
    }

    /// <summary>The main menu with the medal prefab that a claim opens, its achievement panel filled.</summary>
    static void AchievementMenu()
    {
        MainSceneUI ui = MenuTests.Menu();
        // Adds MedalPanel and its medal, label, button and particle children onto the root of the
        // "Achievements Medal Panel" prefab, which a claim instantiates.
        Prefab<MedalPanel>(null, new[] { "Medal:UITexture", "Confirm Button", "Text Bg/Label:UILabel", "Guang",
            "star:ParticleSystem,Renderer", "guangxian:ParticleSystem,Renderer", "guangxian/glow4:ParticleSystem,Renderer",
            "yanhua:ParticleSystem,Renderer" }, root: MenuTests.Prefab("UI/Mainscene/Achievements Medal Panel").gameObject);
        Engine.Frame();
        // Fills the panel's achievement and daily rows so Claim can find their buttons.
        ui.UpdateAchievementPanel(false);
    }

    /// <summary>Clicks the claim button of a row of the achievement panel ("Grid/achievement item7", "Daily Grid/daily item4"),
    /// then the confirm of the medal it opens, if any.</summary>
    static void Claim(string row)
    {
        Click(MenuTests.UI("Achievements Panel/Scroll View").transform, row + "/button");
        // The medal shows only when a claim succeeds. With no medal, nothing is confirmed.
        GameObject medal = GameObject.Find("UI Root/Achievements Medal Panel(Clone)");
        if (medal != null) Click(medal.transform, "Confirm Button");
        Engine.Frame();   // the medal and the panel's old rows go
    }

    [Fact]
    public void Achievement_tiers_need_their_counts_pay_their_prices_and_stay_claimed_after_a_restart()
    {
        Start();
        AchievementMenu();
        AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER);
        string row = "Grid/achievement item" + ach.id;
        // Tier thresholds 200, 500, 1200 monsters, paying 5, 10, 20 gold eggs.
        int[] needs = { 200, 500, 1200 }, pays = { 5, 10, 20 };
        for (int tier = 0; tier < 3; tier++)
        {
            int eggs = GameData.GoldEggNum;
            // One short of the threshold pays nothing.
            ach.currentCount = needs[tier] - 1;
            Claim(row);
            Assert.Equal(eggs, GameData.GoldEggNum);
            ach.currentCount = needs[tier];
            // The count is saved so the claim reads it.
            ach.SaveAttribute();
            Claim(row);
            Assert.Equal(eggs + pays[tier], GameData.GoldEggNum);
        }

        // After the gold tier: the row shows it with its claim button off, and it pays no more, also after a restart.
        foreach (bool restart in new[] { false, true })
        {
            if (restart)
            {
                Start();
                AchievementMenu();
            }
            int eggs = GameData.GoldEggNum;
            Claim(row);
            Assert.Equal(eggs, GameData.GoldEggNum);
            Transform item = MenuTests.UI("Achievements Panel/Scroll View/" + row).transform;
            Assert.Equal("chengjiu_rank_gold", item.Find("rank").GetComponent<UISprite>().spriteName);
            Assert.False(item.Find("button").GetComponent<UIButton>().enabled);
            // The row shows the full count 1200/1200 and the last reward X20.
            Assert.Equal(("1200/1200", "X20"), (item.Find("Number").GetComponent<UILabel>().text, item.Find("button/Gray").GetComponent<UILabel>().text));
            Assert.Contains("1200", item.Find("Desp").GetComponent<UILabel>().text);
        }
        Assert.Equal(3, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_MONSTER).level);
    }

    [Fact]
    public void A_daily_task_pays_two_once()
    {
        Start();
        AchievementMenu();
        DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(DailyTaskConfig.GetDailyTaskIDs()[0]);
        string row = "Daily Grid/daily item" + task.id;
        int before = GameData.GoldEggNum;
        // One short of the total pays nothing.
        task.currentCount = task.totalCount - 1;
        Claim(row);
        Assert.Equal(before, GameData.GoldEggNum);
        task.currentCount = task.totalCount;
        Claim(row);
        Claim(row);
        // Two claims at the total pay 2 eggs in all, so the second claim pays nothing.
        Assert.Equal(before + 2, GameData.GoldEggNum);
        Assert.True(task.IsCollected());
    }

    [Fact]
    public void A_day_draws_three_different_daily_tasks_whose_progress_is_kept_through_a_restart()
    {
        Start();
        DailyTaskConfig.ResetDailyTasks();
        // A copy of the drawn ids, kept for comparing after the restart.
        int[] ids = (int[])DailyTaskConfig.GetDailyTaskIDs().Clone();
        Assert.Equal(3, ids.Distinct().Count());
        // Each id lies within the daily task id range, and the three are distinct.
        Assert.All(ids, id => Assert.InRange(id, DailyTaskAttribute.DT_PLAY_GAMES, DailyTaskAttribute.DT_KILL_MONSTER));
        Assert.All(ids, id => Assert.Equal(0, DailyTaskConfig.GetDailyTask(id).currentCount));
        DailyTaskAttribute task = DailyTaskConfig.GetDailyTask(ids[1]);
        int target = task.totalCount;
        task.currentCount = 2;
        // Marks the task collected and saves it with count 2.
        task.iCollect = 1;
        task.SaveAttribute();

        Start();
        // After the restart, loading the saved tasks brings back the same ids, count, total and
        // collected flag.
        DailyTaskConfig.LoadDailyTasks();
        Assert.Equal(ids, DailyTaskConfig.GetDailyTaskIDs());
        task = DailyTaskConfig.GetDailyTask(ids[1]);
        Assert.Equal(new[] { 2, target }, new[] { task.currentCount, task.totalCount });
        Assert.True(task.IsCollected());
    }

    [Fact]
    public void Music_sound_and_attack_side_settings_survive_a_restart_and_gate_the_audio()
    {
        Start();
        // All three settings off, then saved.
        SoundManager.bEnableMusic = SoundManager.bEnableSfx = GameData.bLeftAttackOp = false;
        GameData.SaveSettings();

        Start();
        Assert.False(SoundManager.bEnableMusic || SoundManager.bEnableSfx || GameData.bLeftAttackOp);
        AudioController.Reset();
        SoundManager.PlayMainSceneMusic();
        SoundManager.PlaySfxClickButton();
        // With music and effects off, neither play records anything.
        Assert.Empty(AudioController.History);

        SoundManager.bEnableMusic = SoundManager.bEnableSfx = GameData.bLeftAttackOp = true;
        GameData.SaveSettings();
        SoundManager.PlayMainSceneMusic();
        SoundManager.PlaySfxClickButton();
        // With both on, the history shows the music and the click in order, and the music becomes
        // current.
        Assert.Equal(new[] { "Mainscene", "ClickButton" }, AudioController.History);
        Assert.Equal("Mainscene", AudioController.CurrentMusic.audioID);
    }

    static MainSceneUI MenuWithoutScene()
    {
        GameObject menu = new GameObject("MainSceneUI");
        // The menu is inactive, so its scene-dependent start-up does not run before the quit
        // button handler is called.
        menu.SetActive(false);
        return menu.AddComponent<MainSceneUI>();
    }

    [Fact]
    public void Quit_saves_and_quits_while_the_BasePay_channel_exits_and_sets_the_sound_through_its_SDK()
    {
        Start();
        PlayerConfig.GetPet(3).isLocked = false;
        // Confirming the quit panel requests the app to quit. The pet unlock made before it is
        // still there after the restart.
        Click(Prefab<QuitPanel>("Quit Panel", new[] { "Panelbg/Confirm Button", "Panelbg/Cancel Button" }), "Panelbg/Confirm Button");
        Assert.True(Application.quitRequested);
        Start();
        Assert.False(PlayerConfig.GetPet(3).isLocked);
        MenuWithoutScene().OnSettingQuitBtnClick();
        Assert.True(Application.quitRequested);

        PayToolkit toolkit = PayToolkit.GetInstance();
        ChannelID channel = toolkit.ChannelID;
        try
        {
            toolkit.ChannelID = ChannelID.BasePay;
            // The SDK's music flag is off before Start, and Start turns off both music and
            // effects.
            CmBillingAndroid.Instance.MusicEnabled = false;
            Start();
            Assert.False(SoundManager.bEnableMusic || SoundManager.bEnableSfx);
            int exits = CmBillingAndroid.Instance.ExitRequests;
            MenuWithoutScene().OnSettingQuitBtnClick();
            // On this channel, quitting goes to the SDK's exit request and does not request the
            // quit itself.
            Assert.Equal(exits + 1, CmBillingAndroid.Instance.ExitRequests);
            Assert.False(Application.quitRequested);
        }
        finally
        {
            toolkit.ChannelID = channel;
            CmBillingAndroid.Instance.MusicEnabled = true;
        }
    }

    [Fact]
    public void Energy_comes_back_a_point_every_ten_minutes_below_ten_and_not_at_once_after_being_full()
    {
        Start();
        GameData.EnergyNum = 8;
        // 590 steps of 1 s. At 590 s the energy is still 8, and after 610 s it is 9: one point per
        // 600 s.
        Engine.Run(590, 1f);
        Assert.Equal(8, GameData.EnergyNum);
        Engine.Run(20, 1f);
        Assert.Equal(9, GameData.EnergyNum);
        Engine.Run(610, 1f);
        Assert.Equal(10, GameData.EnergyNum);
        // At 10, another 1200 s adds nothing.
        Engine.Run(1200, 1f);
        Assert.Equal(10, GameData.EnergyNum);

        GameData.EnergyNum--;
        // After dropping to 9 from full, 5 s adds nothing and 605 s adds one point, so the refill
        // timer counts from the drop.
        Engine.Run(5, 1f);
        Assert.Equal(9, GameData.EnergyNum);
        Engine.Run(600, 1f);
        Assert.Equal(10, GameData.EnergyNum);
    }

    static KaijuShopPanel KaijuShop()
    {
        // The shop is for endless runs. Its panel needs a "UI Root/Pause Button/anniu_smoke" node.
        GameState.isAdventureMode = false;
        Node(new GameObject("UI Root"), "Pause Button/anniu_smoke");
        // Each of the three boost icons gets a Button (sprite and button), a Price and a count
        // label, beside the zhufu icon and the Go button.
        return Prefab<KaijuShopPanel>("Kaiju Panel", new[] { "ZhufuIcon/Button", "ZhufuIcon/Desp:UILabel", "Go Button" }
            .Concat(new[] { "ExtraBloodIcon", "KChongciIcon", "SChognciIcon" }
                .SelectMany(i => new[] { i + "/Button:UISprite,UIButton", i + "/Button/Price", i + "/count:UILabel" })).ToArray());
    }

    static PowerupItemAttribute Item(int id) => PlayerConfig.GetPowerupItem(id);

    [Fact]
    public void Pre_run_shop_marks_boosts_for_the_run_from_stock_or_for_candy()
    {
        Start();
        // Fixes the day's daily task list before it is loaded.
        PlayerPrefs.SetString("dtc_ids", "3,1,2");
        DailyTaskConfig.LoadDailyTasks();
        // One extra-blood item is in stock.
        PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD, 1);
        GameData.LolipopNum = 1000;
        KaijuShopPanel panel = KaijuShop();

        Click(panel, "ExtraBloodIcon/Button");
        Assert.True(Item(PowerupItemAttribute.POWERUP_EXTRABLOOD).bUse);
        // A boost in stock is marked without spending candy.
        Assert.Equal(1000, GameData.LolipopNum);
        Click(panel, "KChongciIcon/Button");
        Assert.True(Item(PowerupItemAttribute.POWERUP_KAIJUCHONGCI).bUse);
        // A boost not in stock costs 300 candy: 1000 − 300 = 700. The spend counts toward the
        // candy daily task.
        Assert.Equal(700, GameData.LolipopNum);
        Assert.Equal(300, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_LOLIPOP).currentCount);
        Click(panel, "ZhufuIcon/Button");
        PowerupItemAttribute zhufu = Item(PowerupItemAttribute.POWERUP_ZHUFU);
        Assert.True(zhufu.bUse);
        // The zhufu costs another 300: 700 − 300 = 400.
        Assert.Equal(400, GameData.LolipopNum);
        // The drawn bonus is one of the values for its bonus type: score or the other kind.
        Assert.Contains(zhufu.bufValue, zhufu.bufType == PowerupItemAttribute.POWERUP_ZHUFU_SCORE
            ? new[] { 0.02f, 0.05f, 0.08f, 0.10f } : new[] { 0.2f, 0.5f, 0.8f });
        Assert.False(Item(PowerupItemAttribute.POWERUP_SIWANGCHONGCI).bUse);

        Start();
        // After the restart, the used stock is 0 and the candy 400 was saved.
        Assert.Equal(new[] { 0, 400 }, new[] { Item(PowerupItemAttribute.POWERUP_EXTRABLOOD).count, GameData.LolipopNum });
        Item(PowerupItemAttribute.POWERUP_EXTRABLOOD).bUse = true;
        KaijuShop();
        // Opening the shop clears the earlier use marks.
        Assert.False(Item(PowerupItemAttribute.POWERUP_EXTRABLOOD).bUse || Item(PowerupItemAttribute.POWERUP_ZHUFU).bUse);
    }

    [Fact]
    public void A_boost_costs_three_hundred_candy_an_exact_balance_buys_and_a_chosen_boost_is_not_charged_again()
    {
        Start();
        GameData.LolipopNum = 300;
        KaijuShopPanel panel = KaijuShop();
        Click(panel, "SChognciIcon/Button");
        // An exact balance of 300 buys: 300 − 300 = 0.
        Assert.Equal(0, GameData.LolipopNum);
        Assert.True(Item(PowerupItemAttribute.POWERUP_SIWANGCHONGCI).bUse);

        GameData.LolipopNum = 299;
        Click(panel, "ExtraBloodIcon/Button");
        Click(panel, "ZhufuIcon/Button");
        // At 299 candy, neither boost is bought and nothing is spent.
        Assert.Equal(299, GameData.LolipopNum);
        Assert.False(Item(PowerupItemAttribute.POWERUP_EXTRABLOOD).bUse || Item(PowerupItemAttribute.POWERUP_ZHUFU).bUse);
        // The unbought extra-blood button keeps the "kaiju_jingdan" sprite.
        Assert.Equal("kaiju_jingdan", panel.transform.FindChild("ExtraBloodIcon/Button").GetComponent<UISprite>().spriteName);

        GameData.LolipopNum = 600;
        Click(panel, "SChognciIcon/Button");
        // Clicking the already chosen boost again charges nothing: 600 stays 600.
        Assert.Equal(600, GameData.LolipopNum);
    }
}
