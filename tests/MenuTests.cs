/*
 * Drives the game's menu screens and checks currency, save data, dialogs, and the analytics and
 * billing lines written to the shared log. Each test calls Start() first, then drives views found
 * with Active<T>(). Wait lets timed animations, wheel spins and store callbacks finish before the
 * test asserts. Data holds the live save, so tests set fields on it to force a case, such as
 * clearing lastFreeCasino to allow another free spin or topping up diamonds. SeedDrawing and
 * OpenCasino are shared by the casino tests.
 */
using System;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Daily login, daily missions, casino, shop, in-app purchases and analytics.
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void DailyLoginPaysOnceADayThenCountsDown()
    {
        Start();
        var menu = Active<MenuView>();
        menu.OnDailyLoginReward();
        Assert.IsType<DailyLoginDialog>(Dialog);
        // The first claim of the day pays 15 Zeni. After that the label shows an hh:mm:ss
        // countdown and the claim note is hidden.
        Assert.Equal(15, Data.zeni);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", menu.LBL_DAILY_LOGIN_TIME.text);
        Assert.False(menu.OBJ_DAILY_LOGIN_NOTE.activeSelf);

        Active<DailyLoginDialog>().OnOK();
        // A second claim on the same day leaves Zeni at 15 and opens no dialog.
        menu.OnDailyLoginReward();
        Assert.Equal(15, Data.zeni);
        Assert.Null(Dialog);
    }

    [Fact]
    public void ACompletedMissionPaysOnceAndCountsForMissionFive()
    {
        Start();
        // Mission progress is stored before a second Start, so the menu builds its rows and note
        // from the saved progress; row 1 then reads 1/1 and the note is shown.
        Data.UpdateDailyMission(1, 1);
        Data.UpdateDailyMission(2, 3);
        Start();
        var menu = Active<MenuView>();
        var rows = menu.OBJ_DAILY_TASK_PANEL.dailyTaskList;
        Assert.True(menu.OBJ_DAILY_TASK_NOTE.activeSelf);
        Assert.Equal("Play 1 versus match", rows[0].LBL_TASK_DESCRIPTION.text);
        Assert.Equal("x20", rows[0].LBL_REWARD.text);
        Assert.Equal("PROGRESS: 1/1", rows[1].LBL_TASK_PROGRESS.text);

        menu.OnDailyMission();
        // Opening the panel slides its container so the parent sits at x = -210 after 0.5 s, and a
        // second OnDailyMission slides it back to 210.
        Wait(0.5f);
        Assert.Equal(-210f, rows[0].transform.parent.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.False(menu.OBJ_DAILY_TASK_NOTE.activeSelf);

        // Claiming through the second BTN_CLAIM pays 5 diamonds and marks and disables the row.
        // The fifth row, which counts claims, advances to 1/3.
        Press("BTN_CLAIM", 1);
        Assert.Equal(5, Data.diamond);
        Assert.Equal("CLAIMED", rows[1].LBL_CLAIM.text);
        Assert.False(rows[1].BTN_CLAIM.interactable);
        Assert.Equal("PROGRESS: 1/3", rows[4].LBL_TASK_PROGRESS.text);
        // Clicking the claimed row again and clicking row 2 pay nothing, so diamonds stay at 5 and
        // Zeni at 0.
        rows[1].BTN_CLAIM.onClick.Invoke();
        rows[2].BTN_CLAIM.onClick.Invoke();
        Assert.Equal(5, Data.diamond);
        Assert.Equal(0, Data.zeni);
        Assert.Contains("[FB] COMPLETE_DAILY_QUEST quest_id=1", log.ToString());

        menu.OnDailyMission();
        Wait(0.5f);
        Assert.Equal(210f, rows[0].transform.parent.GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void CasinoSpinsFreeTwiceADayForDiamondsAndForAVideo()
    {
        Start();
        var casino = OpenCasino();
        // Slot 0 holds a fighter, so its text is empty and its image shows the fighter, while the
        // other seven slots list amounts.
        Assert.Equal("mira", casino.RewardImages[0].sprite.name);
        Assert.Equal(new[] { "", "30", "25", "20", "50", "10", "5", "100" }, casino.RewardTexts.Select(t => t.text));

        casino.FreeSpin();
        Assert.False(casino.FreeButton.interactable);
        // Seven seconds covers the whole spin, after which the free timer restarts just under 12
        // hours.
        Wait(7f);
        Assert.StartsWith("Congratulations!", Message);
        Assert.Contains("[FB] CASINO currency=FreeSpin", log.ToString());
        Assert.Matches(@"^11:59:\d\d$", casino.FreeText.text);
        var prize = Data.zeni + Data.diamond;
        // The prize is random, so it is either currency or the MIRA fighter.
        Assert.True(prize > 0 || Data.IsUnlockCharacter("MIRA"));

        Active<MessageDialog>().OnBack();
        // A second free spin on the same day and a paid spin with no diamonds both pay nothing, so
        // the total after the wait still equals the first prize.
        casino.FreeSpin();
        casino.BuySpin();
        Assert.Equal("You don't have enough resources to spin!!", Message);
        Wait(7f);
        Assert.Equal(prize, Data.zeni + Data.diamond);

        // This tops diamonds up to exactly 10 whatever the first prize was; for example, 5
        // diamonds plus 5 gives 10. The paid spin then spends all 10.
        Data.AddDiamond(10 - Data.diamond);
        casino.BuySpin();
        Assert.Equal(0, Data.diamond);
        Wait(7f);
        Assert.Contains("[FB] CASINO currency=DiamondSpin", log.ToString());

        // The first AdsSpin runs with no video loaded. Only the one with a loaded video is
        // expected to log the video and VideoSpin lines within 10 s.
        SingletonMono<AdsManager>.I.videoLoaded = false;
        casino.AdsSpin();
        SingletonMono<AdsManager>.I.videoLoaded = true;
        casino.AdsSpin();
        Wait(10f);
        Assert.Contains("[FB] REWARD_VIDEO_DONE placement=2", log.ToString());
        Assert.Contains("[FB] CASINO currency=VideoSpin", log.ToString());

        // Back returns to the menu after a 1 s transition.
        casino.OnBack();
        Wait(1f);
        Assert.NotNull(Active<MenuView>());
    }

    private static CasinoView OpenCasino()
    {
        // Opens the casino from the menu and waits 1 s for the view to become active.
        Active<MenuView>().OnCasino();
        Wait(1f);
        return Active<CasinoView>();
    }

    /// <summary>
    /// A seed whose first draw of the wheel falls in [min, max) of the 100000 chances.
    /// </summary>
    private static int SeedDrawing(int min, int max)
    {
        // Tries seeds 0, 1, 2 and so on in order and returns the first whose first Next(0, 100000)
        // lands in range; for [0, 100) about one seed in a thousand qualifies. First throws
        // InvalidOperationException if no seed below 100000 matches.
        return Enumerable.Range(0, 100000).First(seed => new System.Random(seed).Next(0, 100000) is var draw && draw >= min && draw < max);
    }

    [Fact]
    public void TheWheelPicksBySlotChanceAndAFighterPrizeMovesTheTableOn()
    {
        Start();
        var casino = OpenCasino();
        // Fighter table: slot 0 holds chances [0, 100), slot 1 [100, 4900).
        UnityEngine.Random.InitState(SeedDrawing(100, 4900));
        casino.FreeSpin();
        Wait(7f);
        Assert.Equal("Congratulations! You get 30 Zeni from casino!!", Message);
        // A 30 Zeni win leaves the wheel within 10 degrees of 45.
        Assert.InRange(casino.RotateObject.transform.rotation.eulerAngles.z, 45f - 10f, 45f + 10f);

        // Clearing the last free spin time makes the next free spin available at once.
        Data.saveData.lastFreeCasino = DateTime.MinValue;
        // A draw in [0, 100) hits the fighter slot, which unlocks MIRA and puts the next fighter
        // in slot 0.
        UnityEngine.Random.InitState(SeedDrawing(0, 100));
        casino.FreeSpin();
        Wait(7f);
        Assert.Equal("Congratulations! You unlock MIRA!!", Message);
        Assert.True(Data.IsUnlockCharacter("MIRA"));
        Assert.Equal("trunks_teen", casino.RewardImages[0].sprite.name);
        // The main scene loads again, as on the way back from a battle.
        SceneManager.LoadScene(SceneIndex.MainScene);
        Wait(2f);
        // After the main scene reloads, the casino still shows the new fighter in slot 0.
        Assert.Equal("trunks_teen", OpenCasino().RewardImages[0].sprite.name);

        // With TRUNKS_TEEN unlocked as well, the restarted casino lists a different set of
        // amounts, and a draw in [70000, 70100) pays 100 Diamond.
        Data.UnlockNewCharacter(CurrencyType.ZENIE, 0, "TRUNKS_TEEN");
        Start();
        Assert.Equal(new[] { "5", "10", "100", "20", "50", "30", "25", "100" }, OpenCasino().RewardTexts.Select(t => t.text));
        Data.saveData.lastFreeCasino = DateTime.MinValue;
        UnityEngine.Random.InitState(SeedDrawing(70000, 70100));
        Active<CasinoView>().FreeSpin();
        Wait(7f);
        Assert.Equal("Congratulations! You get 100 Diamond from casino!!", Message);
    }

    [Fact]
    public void ShopTradesDiamondsForZeniAndSendsPacksToBilling()
    {
        Start();
        Data.AddDiamond(250);
        Active<MenuView>().OnShop();
        Wait(1f);
        var shop = Active<IAPShopView>();
        // The active view is an IAPShopView whose object is named ShopView.
        Assert.Equal("ShopView", shop.name);
        Assert.Equal("x250", shop.LBL_DIAMOND.text);
        Assert.True(shop.OBJ_STARTER_PACK.activeSelf);
        Assert.True(shop.OBJ_FIRSTPURCHASE.All(mark => mark.activeSelf));

        // Of the 250 diamonds given, the two Zeni offers spend 240 for a total of 700 Zeni. With
        // 10 diamonds left, the first offer then fails and changes nothing.
        shop.OnBuyZeni0();
        Assert.Equal("x100", Assert.IsType<BuyZeniDialog>(Dialog).LBL_ZENI.text);
        shop.OnBuyZenie1();
        Assert.Equal("x700", shop.LBL_ZENIE.text);
        Assert.Equal("x10", shop.LBL_DIAMOND.text);
        shop.OnBuyZeni0();
        Assert.Equal("You don't have enough resources to buy!!", Message);
        Assert.Equal(10, Data.diamond);
        Assert.Equal(700, Data.zeni);

        // Without SetStorePaysForTest(true), packs 2 and 0 reach billing and are logged as clicked
        // or unpaid, and they give no diamonds.
        shop.OnBuyIAPPack(2);
        Wait(0.2f);
        shop.OnBuyIAPPack(0);
        Wait(0.2f);
        Assert.Contains("[OpenIAB] com.dragon.tinydiamond: unpaid", log.ToString());
        Assert.Contains("[FB] CLICK_IAP package=com.dragon.mediumdiamond", log.ToString());
        Assert.Equal(10, Data.diamond);

        shop.OnBack();
        Wait(1f);
        Assert.NotNull(Active<MenuView>());
    }

    [Fact]
    public void APaidDiamondPackGetsTheFirstPurchaseBonusOnce()
    {
        Start();
        // Makes the test store complete purchases, so packs are credited.
        OpenIAB.SetStorePaysForTest(true);
        Active<MenuView>().OnShop();
        Wait(1f);
        var shop = Active<IAPShopView>();
        shop.OnBuyIAPPack(3);
        Wait(0.2f);
        // Pack 3 pays 1500 diamonds, turns on isUnlockAds and hides its first-purchase mark.
        Assert.Equal("x1500", Assert.IsType<BuyDiamondDialog>(Dialog).LBL_DIAMOND.text);
        Assert.Equal(1500, Data.diamond);
        Assert.True(Data.saveData.isUnlockAds);
        Assert.False(shop.OBJ_FIRSTPURCHASE[0].activeSelf);
        Assert.Contains("[FB] BUY_IAP package=com.dragon.bigdiamond", log.ToString());

        // Pack 0 adds 40 (1500 to 1540) and records one purchase of tinydiamond. A restart keeps
        // 1540, so nothing is credited twice.
        shop.OnBuyIAPPack(0);
        Wait(0.2f);
        Assert.Equal(1540, Data.diamond);
        Assert.Equal(1, Data.saveData.iapPurchased["com.dragon.tinydiamond"]);
        Start();
        Assert.Equal(1540, Data.diamond);
    }

    [Fact]
    public void TheStarterPackGivesCurrencyAndAFighterThenLeavesTheShop()
    {
        Start();
        OpenIAB.SetStorePaysForTest(true);
        // Shows the starter pack dialog directly, without going through the menu.
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, new BuyStarterPackDialogParams());
        Active<BuyStarterPackDialog>().OnBuyIAPPack();
        Wait(0.2f);
        // The pack pays 50 Zeni, 10 diamonds and TRUNKS_TEEN, and the shop hides the starter pack
        // afterwards.
        Assert.Equal("Starter Pack 1 purchase success", Message);
        Assert.Equal(50, Data.zeni);
        Assert.Equal(10, Data.diamond);
        Assert.True(Data.IsUnlockCharacter("TRUNKS_TEEN"));

        Active<MessageDialog>().OnBack();
        Active<MenuView>().OnShop();
        Wait(1f);
        Assert.False(Active<IAPShopView>().OBJ_STARTER_PACK.activeSelf);
    }

    [Fact]
    public void APurchaseWithAnotherPayloadIsIgnored()
    {
        Start();
        OpenIAB.SetStorePaysForTest(true);
        // The product is bought with a payload the shop did not send, so the purchase credits
        // nothing and opens no dialog.
        OpenIAB.purchaseProduct(ShopManager.AGame_DiamondPack_6, "not-sent-by-the-shop");
        Wait(0.2f);
        Assert.Equal(0, Data.diamond);
        Assert.Null(Dialog);
    }

    [Fact]
    public void AnOwnedPurchaseFoundAtStartIsCreditedOnceAndConsumed()
    {
        // The callback adds an owned DiamondPack_2 purchase before the game starts, so startup
        // credits 225 diamonds and shows the purchase dialog.
        Start(() => OpenIAB.AddOwnedPurchaseForTest(ShopManager.AGame_DiamondPack_2));
        Assert.Equal(225, Data.diamond);
        Assert.IsType<BuyDiamondDialog>(Dialog);
        Active<BuyDiamondDialog>().OnOK();
        // Querying the inventory again leaves diamonds at 225, which shows the purchase was
        // consumed after the first credit.
        OpenIAB.queryInventory(ShopManager.AGamePack);
        Wait(0.2f);
        Assert.Equal(225, Data.diamond);
    }

    [Fact]
    public void AnalyticsReachFacebookAndResumingActivatesTheAppAgain()
    {
        Start();
        // Starting logs one ActivateApp. Pausing adds none, and resuming adds one more.
        int activations = CountActivations();
        Assert.Equal(1, activations);

        Host.SendToAll("OnApplicationPause", true);
        Assert.Equal(1, CountActivations());
        Host.SendToAll("OnApplicationPause", false);
        Assert.Equal(2, CountActivations());
    }

    private int CountActivations()
    {
        // Trim drops surrounding whitespace, including a trailing \r, so only lines holding
        // exactly the ActivateApp entry count.
        return log.ToString().Split('\n').Count(line => line.Trim() == "[FB] ActivateApp");
    }
}
