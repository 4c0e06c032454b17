/*
 * Tests gift pack offers and contents, payment channel lookups, unpaid purchases and test
 * payments. Packs are granted through LibaoConfig, and their effect on saved data is checked after
 * Start runs the game again. Tests that change the PayToolkit singleton's channel or test_pay flag
 * restore it in a finally block. Disposal removes the GameGUI object before the base class resets
 * the engine.
 */
using System;
using System.IO;
using AnyPaySDK;
using UnityEngine;
using Xunit;

/// <summary>Gift packs (issue 4, J8) and payments (J20).</summary>
public class PackAndPayTests : GameTest, IDisposable
{
    /// <summary>
    /// xUnit disposes through IDisposable, so this explicit implementation replaces
    /// GameTest.Dispose for this class. It must call Dispose itself to reset the engine and delete
    /// the data folder.
    /// </summary>
    void IDisposable.Dispose()
    {
        // Destroys the GameGUI object immediately, before the engine reset.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("GameGUI"));
        Dispose();
    }

    /// <summary>
    /// Grants pack number pack as if it had been bought.
    /// </summary>
    static void Receive(int pack) => LibaoConfig.GetLibao(pack).OnLibaoRecieved();

    [Fact]
    public void GiftPacks_OffersFollowWhatThePlayerOwns()
    {
        Start();
        int super = LibaoConfig.GetSuperLibaoID(), pets = LibaoConfig.GetPetLibaoID(), res = LibaoConfig.GetResLibaoID();
        // A new player is offered the super, pet and resource packs, in that order.
        Assert.Equal(new[] { super, pets, res }, LibaoConfig.GetLibaoIDForMainScene());
        Assert.Equal(pets, LibaoConfig.ShowPetLibaoInGacha());
        PlayerConfig.GetPet(10).isLocked = false; // one of the pack's three pets won in the gacha
        // Owning one of the pet pack's pets still leaves the pet pack on offer.
        Assert.Equal(new[] { super, pets, res }, LibaoConfig.GetLibaoIDForMainScene());
        Receive(super);
        Assert.Equal(new[] { pets, res }, LibaoConfig.GetLibaoIDForMainScene());
        Receive(pets);
        // Restarting reloads the saved state, so the remaining offer comes from saved data.
        Start();
        Assert.Equal(new[] { res }, LibaoConfig.GetLibaoIDForMainScene());
        Assert.Equal(res, LibaoConfig.ShowPetLibaoInGacha());
    }

    [Fact]
    public void GiftPack_GrantsItsContent_AndKeepsIt()
    {
        Start();
        // Stock of power-ups 1 to 6 before the packs.
        int[] had = Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6 }, p => PlayerConfig.GetPowerupItem(p).count);
        Receive(LibaoAttribute.LIBAO_RES);
        Receive(LibaoAttribute.LIBAO_DAIMENG);
        Start();
        // After the resource and daimeng packs and a restart: 23000 candy, 120 gold eggs and 20
        // energy.
        Assert.Equal(new[] { 23000, 120, 20 }, new[] { GameData.LolipopNum, GameData.GoldEggNum, GameData.EnergyNum });
        for (int p = 1; p <= 6; p++) Assert.Equal(had[p - 1] + (p <= 3 ? 3 : 0), PlayerConfig.GetPowerupItem(p).count); // 3 each of the first three
        // Characters 2 and 4 stay locked after these two packs.
        Assert.Equal(new[] { false, false, true, false, true }, Array.ConvertAll(PlayerConfig.players, c => c.isLocked));
        Assert.True(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES).owned && LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG).owned);
        Receive(LibaoAttribute.LIBAO_ZHUANGB);
        Start();
        // The zhuangb pack unlocks the rest, so no character is locked.
        Assert.DoesNotContain(PlayerConfig.players, c => c.isLocked);
    }

    [Fact]
    public void PayToolkit_AsksTheChannelItIsSetTo()
    {
        PayToolkit pay = PayToolkit.GetInstance();
        ChannelID was = pay.ChannelID;
        // Each row gives a channel, a pay point code with its expected description, a product with
        // its expected price, and a code for GoldEggs02.
        var rows = new (ChannelID, string, string, ProductName, float, string)[] {   // the last: the channel's GoldEggs02 code
            (ChannelID.KeepMeOffline, "QY00031CA002", "56 GoldEggs", ProductName.GoldEggs02, 500f, "QY00031CA002"),
            (ChannelID.MMStoreOffline, "109", "DiscountGoodyBags", ProductName.SuperGoodyBags, 30f, "102"),
            (ChannelID.KeepMeOnline, "111", "BigGoodyBags", ProductName.DiscountGoodyBags, 0.01f, "102"),
            (ChannelID.BasePay, "016", "DaimengBags", ProductName.WulingSuo, 6f, "002"),
            (ChannelID.BaiduPay, "5739", "WulingSuo", ProductName.ZhuangbBags, 18f, "5153"),
            (ChannelID.BaiduMMPay, "30000910550806", "LinquAll", ProductName.MaxUpgrade, 12f, "30000910550802"),
            (ChannelID.BaseThree, "017", "ZhuangbBags", ProductName.CRQ, 10f, "002"),
            (ChannelID.MMStoreOnline, "102", "", ProductName.GoldEggs01, 0f, "102") }; // no channel class: nothing
        try
        {
            foreach (var (channel, point, desc, product, price, eggs) in rows)
            {
                pay.ChannelID = channel;
                Assert.Equal(desc, pay.GetProductDesc(point));
                Assert.Equal(price, pay.GetProductPrice(product));
                // Virtual currency is 0 for MMStoreOnline, 56 for KeepMeOffline and 158 for every
                // other channel.
                Assert.Equal(channel == ChannelID.MMStoreOnline ? 0f : channel == ChannelID.KeepMeOffline ? 56f : 158f, pay.GetVirtualCurrency(eggs));
            }
        }
        finally { pay.ChannelID = was; }
    }

    [Fact]
    public void UnpaidPurchase_ChangesNothing()
    {
        Start();
        MainSceneUI ui = MenuTests.Menu();
        Engine.Frame();
        PayToolkit pay = PayToolkit.GetInstance();
        Assert.False(pay.test_pay);
        // Snapshot of the saved prefs file, compared byte for byte at the end.
        string saved = File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json"));
        ChannelID was = pay.ChannelID;
        try
        {
            // Tries every channel, every product, the 68-egg buy, packs 0 to 7, unlocking
            // characters 1 and 4, and max upgrade. None of them is paid.
            foreach (ChannelID channel in Enum.GetValues<ChannelID>())
            {
                pay.ChannelID = channel;
                foreach (ProductName product in Enum.GetValues<ProductName>()) pay.Pay(product, "GameGUI|OnPaySuccess|101");
                ui.BuyEgg(MenuTests.Label("68"));
                for (int pack = 0; pack < 8; pack++) ui.BuyLibao(pack);
                foreach (int paid in new[] { 1, 4 })
                {
                    GameState.iCurrentCharacter = paid;
                    ui.OnCharacterUnlockBtnClick();
                }
                ui.OnCharacterUpgradeMaxBtnClick();
            }
        }
        finally { pay.ChannelID = was; GameState.iCurrentCharacter = 0; }
        Assert.Equal(saved, File.ReadAllText(Path.Combine(Data, "PlayerPrefs.json")));
        // Gold eggs stay at 20.
        Assert.Equal(20, GameData.GoldEggNum);
        Assert.True(PlayerConfig.GetCharacter(1).isLocked && PlayerConfig.GetCharacter(4).isLocked);
        for (int pack = 0; pack < 8; pack++) Assert.False(LibaoConfig.GetLibao(pack).owned);
    }

    [Fact]
    public void TestPay_SendsTheSuccessCallbackToItsObject()
    {
        Start();
        MainSceneUI ui = MenuTests.Menu();
        PayToolkit pay = PayToolkit.GetInstance();
        int clear = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count;
        int vial = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count;
        pay.test_pay = true;
        try
        {
            // With test_pay set, this sends the OnPaySuccess callback to GameGUI with argument
            // 101.
            ui.BuyEgg(MenuTests.Label("68"));            // "GameGUI|OnPaySuccess|101"
            ui.BuyLibao(LibaoAttribute.LIBAO_POWERUPS); // "GameGUI|OnPaySuccess|120"
            // A callback string without a third field sends nothing.
            pay.Pay(ProductName.GoldEggs04, "GameGUI|OnPaySuccess"); // no argument: not sent
        }
        finally { pay.test_pay = false; }
        // 20 eggs at start plus 68 bought gives 88.
        Assert.Equal(88, GameData.GoldEggNum);
        Assert.Equal("88", MenuTests.Text("Shopping Panel/Goldegg/Label"));
        // The power-up pack adds 5 enemy-clear items and 5 blood vials.
        Assert.Equal(clear + 5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
        Assert.Equal(vial + 5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
        Assert.True(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS).owned);
    }
}
