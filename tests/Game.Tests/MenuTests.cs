/*
 * Drives the main menu end to end. Each test starts the game through the GameTest base and builds
 * the scene objects and prefabs the menu script looks up, from compact "path:components" specs. It
 * then clicks buttons or calls handlers and checks balances, unlocks and widget text. Menu builds
 * every object before adding MainSceneUI, so its Awake and Start find them. Restart destroys the
 * menu and starts the game again without an engine reset, so assertions after it check what
 * survives a fresh start. MoveLoginBack shifts the stored login time into the past to stand for
 * later days.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The main menu (issue 4, J3-J7): daily award, characters, pets, gacha and shop.</summary>
public class MenuTests : GameTest, IDisposable
{
    // What MainSceneUI's Awake, Start, Update and shop handlers look up in the main scene ("path:components").
    const string MenuScene = "Shopping Panel/Lolipop Table;Shopping Panel/Goldegg Table;Shopping Panel/Energy Table;"
        + "Shopping Panel/Lolipop Tab Button:BS;Shopping Panel/GoldEgg Tab Button:BS;Shopping Panel/Energy Tab Button:BS;"
        + "Shopping Panel/Lolipop/Label:L;Shopping Panel/Goldegg/Label:L;Shopping Panel/Engergy/Label:L;"
        + "Main Panel/Side Bar/Juese Button:BS;Main Panel/Side Bar/Bianshen Button:BS;Main Panel/Side Bar/Achievement Button:BS;"
        + "Main Panel/Side Bar/Shop Button:BS;Main Panel/Side Bar/Setting Button:BS;Main Panel/Right Top Area;Main Panel/Play Button;"
        + "Main Panel/Adventure Button:BS;Main Panel/Adventure Button/Adventure Button-XP;Main Panel/Lolipop/Lolipop Number:L;"
        + "Main Panel/Goldegg/Goldegg Number:L;Main Panel/Energy/Energy Number:L;Rank Panel/Scroll View/Grid:G;Juese Panel;Pet Panel/Scroll View/Grid:G;"
        + "Achievements Panel/Scroll View/Grid:G;Achievements Panel/Scroll View/Daily Grid:G;Achievements Panel/Swith Button:S;"
        + "Setting Panel;Setting SideBar;Upgrade Popup Panel/Panelbg";

    /// <summary>
    /// Paths and widgets of the pet gallery prefab, in the same form as MenuScene; the pet test
    /// appends one item, mask and image node per pet.
    /// </summary>
    const string GalleryPanel = "Back Button;Content/Name:L;Content/Class:S;Content/Level Container/Level Progress Bar:P;"
        + "Content/Level Container/Low Level Text:L;Content/Level Container/High Level Text:L;Content/Skill Container/Skill Progress Bar:P;"
        + "Content/Skill Container/High Skill Text:L;Content/Skill Container/Low Skill Text:L;Content/Skill Desp:L;Content/Upgrade Button:BS;"
        + "Content/Upgrade Button/Price:L;Content/Max Button;Content/Max Stamp;Content/Use Button;Content/Choujiang Button;"
        + "Energy/Energy Plus;Goldegg/Goldegg Plus;Goldegg/Goldegg Number:L;Lolipop/Lolipop Plus;Lolipop/Lolipop Number:L";

    /// <summary>Builds the path's objects under root as a scene or prefab holds them; L, S, B, G, P add NGUI widgets.</summary>
    internal static Transform Build(Transform root, string spec)
    {
        // Each ';' entry is one path. Example: "Main Panel/Goldegg/Goldegg Number:L" makes Main
        // Panel, Goldegg and Goldegg Number where missing and adds a UILabel to the last.
        foreach (string entry in spec.Split(';'))
        {
            // pc[0] is the slash path; pc[1], when present, holds the component letters, and an
            // entry with no ':' leaves a bare object.
            string[] pc = entry.Split(':');
            // Node reuses existing children, so building on a root that already has a path adds
            // its components again but no new objects.
            Transform t = Node(root.gameObject, pc[0]).transform;
            // One component per letter, in order, so "BS" gives a UIButton then a UISprite; any
            // letter other than L, S, B or G falls through to UISlider, which is how P is served.
            foreach (char c in pc.Length > 1 ? pc[1] : "")
                t.gameObject.AddComponent(c == 'L' ? typeof(UILabel) : c == 'S' ? typeof(UISprite) : c == 'B' ? typeof(UIButton)
                    : c == 'G' ? typeof(UIGrid) : typeof(UISlider));
        }
        // Returning root lets a caller chain AddComponent onto the built prefab, as the pet
        // gallery test does.
        return root;
    }

    // The scripts load their prefabs as Object, so that cache entry is the one to fill.
    internal static Transform Prefab(string path) => ((GameObject)Resources.Load(path)).transform;

    /// <summary>The main menu: its UI Root, the prefabs of the daily award panel, the rank rows and the
    /// achievement rows, and MainSceneUI on "GameGUI", the pay callbacks' target.</summary>
    internal static MainSceneUI Menu()
    {
        // The scene hangs under an object named "UI Root", the name UI() finds with
        // GameObject.Find.
        Build(Program.Make("UI Root").transform, MenuScene);
        // The daily award prefab: Button, caidai, and five nodes for each of the seven day items
        // Item1 to Item7.
        string daily = "Button;caidai";
        for (int i = 1; i <= 7; i++) daily += string.Format(";Item{0}/DangTian;Item{0}/Not Get Bg;Item{0}/Get Bg;Item{0}/Info Container;Item{0}/Stamp", i);
        Build(Prefab("UI/Mainscene/DailyAward Panel"), daily);
        // The four rank row prefabs share one layout of three labels and an icon sprite.
        foreach (string row in new[] { "RankItem_num1", "RankItem_num2", "RankItem_num3", "RankItem" })
            Build(Prefab("UI/" + row), "Player Rank:L;Player Name:L;Player Score:L;Player Icon:S;Player Level:L");
        Build(Prefab("UI/Mainscene/Achievement Item"), "Desp:L;Number:L;Progress Bar:P;Progress Bar/Foreground:S;rank:S;button:BS;button/Normal:L;button/Gray:L");
        // The component goes on last, once every object it looks up exists.
        MainSceneUI ui = Program.Make("GameGUI").AddComponent<MainSceneUI>();
        // Five placeholder objects fill the character array; the pet array is left empty rather
        // than null.
        ui.characterArray = new GameObject[5];
        for (int i = 0; i < 5; i++) ui.characterArray[i] = Program.Make("Character" + i);
        ui.petArray = new GameObject[0];
        return ui;
    }

    /// <summary>The object at path under the UI Root, active or not.</summary>
    internal static GameObject UI(string path) => GameObject.Find("UI Root").transform.Find(path).gameObject;
    /// <summary>
    /// A click is delivered as an OnClick message to the object, not through input handling.
    /// </summary>
    internal static void Click(string path) => UI(path).SendMessage("OnClick");
    internal static string Text(string path) => UI(path).GetComponent<UILabel>().text;
    /// <summary>
    /// A free-standing label, for the shop handlers that take their amount and price as labels.
    /// </summary>
    internal static UILabel Label(string text) { UILabel l = Program.Make("Label").AddComponent<UILabel>(); l.text = text; return l; }

    /// <summary>Leaves the menu as a scene load does (its OnDestroy drops its event handlers), then starts the game again.</summary>
    internal void Restart()
    {
        // Destroyed at once, so the old menu's OnDestroy has dropped its handlers before Start
        // runs again.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("GameGUI"));
        Start();
    }

    /// <summary>
    /// Re-implements IDisposable, so this is the Dispose a test runner calls through the interface;
    /// it removes the menu before the base Dispose resets the engine and deletes the data folder.
    /// </summary>
    void IDisposable.Dispose()
    {
        UnityEngine.Object.DestroyImmediate(GameObject.Find("GameGUI"));
        Dispose();
    }

    static void MoveLoginBack(int days)
    {
        // The login time is stored as DateTime.ToBinary text, so it is read back the same way
        // before shifting; a start must have saved it first.
        DateTime last = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("logintime", "")));
        PlayerPrefs.SetString("logintime", last.AddDays(-days).ToBinary().ToString());
    }

    [Fact]
    public void DailyAward_PaysEachDaysBonusOnItsDay()
    {
        int[,] paid = { { 388, 0 }, { 588, 0 }, { 0, 5 } }; // candy, gold eggs: dailyAwardBonus of days 0, 1, 2
        int candy = 3000, eggs = 20;
        // Each pass is one day: day 0 on the first start, then the login moves back one day before
        // each restart.
        for (int day = 0; day < 3; day++)
        {
            if (day > 0) MoveLoginBack(1);
            Restart();
            if (day == 1) // the ranks that a game-server login saves
            {
                // Stands in for a game-server login; the saved rank 2 named "Saved" is what the
                // day 1 check finds in RankItem2.
                GameData.UpdatedRankInfo();
                GameData.SaveRankInfo(new List<Rank_info> { new Rank_info { rank = 2, nick_name = "Saved", week_score = 9 } });
            }
            Menu();
            Engine.Frame(); // MainSceneUI.Start asks GameData.GetDay, fills the award panel and the rank panel
            // Day 0 expects a single rank row; once ranks are saved, 30 rows.
            Assert.Equal(day == 0 ? 1 : 30, UI("Rank Panel/Scroll View/Grid").transform.childCount);
            Assert.Equal(day == 0 ? "小灰机" : "Saved", Text("Rank Panel/Scroll View/Grid/RankItem" + (day == 0 ? 1 : 2) + "/Player Name"));
            // Earlier days show their stamp and today's item shows DangTian before the click; the
            // click adds today's row of paid to totals that start at 3000 candy and 20 eggs, so
            // day 1 ends at 3976 candy.
            for (int d = 0; d < day; d++) Assert.True(UI("DailyAward Panel/Item" + (d + 1) + "/Stamp").activeSelf);
            Assert.True(UI("DailyAward Panel/Item" + (day + 1) + "/DangTian").activeSelf);
            Click("DailyAward Panel/Button");
            candy += paid[day, 0];
            eggs += paid[day, 1];
            Assert.Equal(candy, GameData.LolipopNum);
            Assert.Equal(eggs, GameData.GoldEggNum);
            Assert.True(GameData.IsDailyAwardCollected(day));
        }
    }

    [Fact]
    public void GetDay_OnceADay_WrapsAfterAWeek_AndAMissedDayStartsAgain()
    {
        Start();
        Assert.Equal(0, GameData.GetDay());
        Assert.Equal(-1, GameData.GetDay()); // the same day again: no award
        // Seven one-day steps give 1 to 6 and then 0, as 7 % 7 wraps.
        for (int day = 1; day <= 7; day++)
        {
            MoveLoginBack(1);
            Assert.Equal(day % 7, GameData.GetDay());
        }
        // After the wrap the count goes on at 1; a two-day gap starts again at 0, and the next day
        // gives 1.
        MoveLoginBack(1);
        Assert.Equal(1, GameData.GetDay());
        MoveLoginBack(2);
        Assert.Equal(0, GameData.GetDay());
        MoveLoginBack(1);
        Assert.Equal(1, GameData.GetDay());
    }

    [Fact]
    public void Character_UnlockedAndUpgradedForItsPrice_StaysSoAfterARestart()
    {
        Start();
        // Character 3 costs 100 gold eggs; OnCharacterUpgradeConfirmClick pays down to an exact balance.
        CharacterAttribute c = PlayerConfig.GetCharacter(3);
        Assert.True(c.isLocked);
        Assert.Equal(ConsumeType.GOLDEGG, c.ownPriceType);
        // Setting the balance to exactly the price and then paying it leaves 0, which the check
        // after the restart expects.
        GameData.GoldEggNum = c.ownPrice;
        GameData.GoldEggNum -= c.ownPrice;
        PlayerConfig.UnlockCharacter(3);
        // OnCharacterUpgradeButtonClick: level 1 -> 2 costs 2000 candy.
        Assert.Equal(ConsumeType.LOLIPOP, c.upgradePriceType);
        // Candy starts at 3000, so the 2000 upgrade leaves the 1000 asserted after the restart.
        GameData.LolipopNum -= c.upgradPrice;
        PlayerConfig.UpgradeCharacter(3, c.curLevel + 1);
        PlayerConfig.SavePlayerConfig();

        Restart();
        c = PlayerConfig.GetCharacter(3);
        Assert.False(c.isLocked);
        Assert.Equal(new[] { 2, 120, 140, 4000 }, new[] { c.curLevel, c.curHP, c.nextHP, c.upgradPrice });
        Assert.Equal(0, GameData.GoldEggNum);
        Assert.Equal(1000, GameData.LolipopNum);
        Assert.True(PlayerConfig.GetCharacter(1).isLocked);
        Assert.Equal(ConsumeType.RMB, PlayerConfig.GetCharacter(1).ownPriceType); // the paid characters 1 and 4
        Assert.Equal(ConsumeType.RMB, PlayerConfig.GetCharacter(4).ownPriceType);

        // The paid max upgrade ("111"): the top level has no next step and nothing more to pay.
        c.curLevel = c.maxLevel;
        // Called with the forced top level before saving; after the restart level 5 shows nextHP
        // equal to curHP and price 0.
        PlayerConfig.GetCharacterAttribute(3, c.maxLevel);
        PlayerConfig.SaveCharactersConfig();
        Restart();
        c = PlayerConfig.GetCharacter(3);
        Assert.Equal(new[] { 5, 180, 180, 0 }, new[] { c.curLevel, c.curHP, c.nextHP, c.upgradPrice });
    }

    [Fact]
    public void PetGallery_UpgradesThePetForItsPrice_AndThePetInUseStays()
    {
        Start();
        LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG).OnLibaoRecieved(); // the first-charge pack brings pet 8
        PlayerConfig.iCurUsedPet = 8; // chosen in the pet panel (OnPetItemIconClick)
        PlayerConfig.SavePlayerConfig();
        MainSceneUI ui = Menu();
        Engine.Frame();
        ui.OnDaojuBtnClick();
        string spec = GalleryPanel;
        // Thirteen gallery items, pets 0 to 12, each with a Mask, plus an image node under Content
        // named by the pet's imagename.
        for (int i = 0; i < 13; i++) spec += ";Scroll View/Grid/Pet Gallery Item" + i + ":S;Scroll View/Grid/Pet Gallery Item" + i + "/Mask;Content/" + PlayerConfig.GetPet(i).imagename;
        Build(Prefab("UI/Mainscene/Pet Gallery Panel"), spec).gameObject.AddComponent<PetGalleryPanel>();
        ui.OnPetPanelGalleryButtonClick(null);
        const string gallery = "Pet Gallery Panel(Clone)/";
        // Pet 8 shows price 10; with exactly 10 eggs the upgrade goes through, the price becomes
        // 20 and the shown balance 0.
        Click(gallery + "Scroll View/Grid/Pet Gallery Item8");
        Assert.Equal("10", Text(gallery + "Content/Upgrade Button/Price"));
        GameData.GoldEggNum = 10;
        Click(gallery + "Content/Upgrade Button");
        Assert.Equal("20", Text(gallery + "Content/Upgrade Button/Price"));
        Assert.Equal("0", Text("Main Panel/Goldegg/Goldegg Number"));

        Click(gallery + "Scroll View/Grid/Pet Gallery Item0");
        // test_pay is turned off in finally so a failed click cannot leave it on for later tests,
        // which share static state.
        AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
        try { Click(gallery + "Content/Max Button"); } // "UI Root/Pet Gallery Panel(Clone)|OnPaySuccess|112"
        finally { AnyPaySDK.PayToolkit.GetInstance().test_pay = false; }

        Click(gallery + "Energy/Energy Plus"); // opens the shop on its energy table
        Assert.True(UI("Shopping Panel/Energy Table").activeSelf);
        Assert.False(UI("Shopping Panel/Goldegg Table").activeSelf);

        Restart();
        PetAttribute pet = PlayerConfig.GetPet(8);
        // After the restart pet 8 is unlocked at level 2 and still in use, and pet 0 sits at its
        // max level from the paid max upgrade.
        Assert.Equal(new object[] { false, 2, 1.25f, 8 }, new object[] { pet.isLocked, pet.level, pet.curExtraGem, PlayerConfig.iCurUsedPet });
        Assert.Equal(0, GameData.GoldEggNum);
        Assert.Equal(PlayerConfig.GetPet(0).maxLevel, PlayerConfig.GetPet(0).level);
    }

    [Fact]
    public void Gacha_NeverGivesAnOwnedPet_AndKeepsEveryOtherPrize()
    {
        Start();
        // Every pet but 7 is unlocked, so owned lists all the others for Gacha to skip.
        foreach (PetAttribute p in PlayerConfig.pets) p.isLocked = p.id == 7;
        int[] owned = PlayerConfig.GetOwnedPetId();
        // Only pet 7 can come; every other prize keeps its weight: power-ups 0.5 / 0.84 of candy draws, 0.05 / 0.64 of egg draws.
        foreach (var (type, share) in new[] { (ConsumeType.LOLIPOP, 0.595), (ConsumeType.GOLDEGG, 0.078) })
        {
            // Reseeding before each currency makes both 5000-draw runs repeatable; a band of 0.02
            // around each share is the pass range.
            UnityEngine.Random.seed = 4;
            int powerups = 0;
            for (int i = 0; i < 5000; i++)
            {
                Gacha_Return r = GachaConfig.Gacha(type, owned);
                // A type 4 prize must be pet 7; type 3 prizes are counted as power-ups.
                Assert.True(r.gacha_type != 4 || r.gacha_value == 7);
                if (r.gacha_type == 3) powerups++;
            }
            Assert.InRange(powerups / 5000.0, share - 0.02, share + 0.02);
        }
    }

    [Fact]
    public void Gacha_ADrawNeedsItsWholePrice_AndAnExactBalanceIsEnough()
    {
        // One pass for candy and one for gold eggs; the second moves the login back so the restart
        // opens a new day.
        foreach (bool eggs in new[] { false, true })
        {
            if (eggs) MoveLoginBack(1); // a new day, so the menu opens on the daily award again
            Restart();
            MainSceneUI ui = Menu();
            Transform panel = Build(Prefab("UI/Mainscene/Gacha Panel"), "ChoujiangJI/choujiang;Lolipop Button;Gold Button;BackBtn;gallery btn;libao btn");
            GameObject machine = panel.Find("ChoujiangJI/choujiang").gameObject;
            // The machine's Animation is watched: a playing "shake" clip is the sign a draw
            // started.
            machine.AddComponent<Animation>();
            machine.AddComponent<ChoujiangMachine>().resultBall = new GameObject[0];
            Engine.Frame();
            ui.OnDaojuBtnClick();
            ui.OnGachaBtnClick();
            Engine.Frame();
            Animation shake = UI("Gacha Panel(Clone)/ChoujiangJI/choujiang").GetComponent<Animation>();
            string button = "Gacha Panel(Clone)/" + (eggs ? "Gold Button" : "Lolipop Button");
            // One short of the price in both currencies: the click must not start a draw, while at
            // exactly 2000 and 50 it must.
            GameData.LolipopNum = 1999; // 2000 candy or 50 gold eggs a draw
            GameData.GoldEggNum = 49;
            Click(button);
            Assert.False(shake.IsPlaying("shake"));
            GameData.LolipopNum = 2000;
            GameData.GoldEggNum = 50;
            Click(button);
            Assert.True(shake.IsPlaying("shake"));
        }
    }

    [Fact]
    public void Shop_SellsCandyAndEnergyForGoldEggs_DownToAnExactBalance()
    {
        Start();
        MainSceneUI ui = Menu();
        // 15 eggs: 10 buy 1000 candy and 5 buy 10 energy, leaving 0, so the third buy sells
        // nothing; candy goes from 3000 to 4000.
        GameData.GoldEggNum = 15;
        ui.BuyLolipop(Label("1000"), Label("10"));
        ui.BuyEnergy(Label("10"), Label("5"));
        ui.BuyLolipop(Label("1000"), Label("10")); // no eggs left: nothing is sold
        Assert.Equal("0", Text("Shopping Panel/Goldegg/Label"));
        Assert.Equal("4000", Text("Main Panel/Lolipop/Lolipop Number"));
        Assert.Equal("20", Text("Main Panel/Energy/Energy Number"));
        // The restart shows the balances were saved, not only written to the labels.
        Restart();
        Assert.Equal(new[] { 0, 4000, 20 }, new[] { GameData.GoldEggNum, GameData.LolipopNum, GameData.EnergyNum });
    }
}
