/*
 * Drives whole matches through the game's own views. EnterBattle goes from the menu through a
 * mode, chosen by method name, and the second fighter into the fight with the generator seeded,
 * and KnockOut forces an end. Each test then reads UI text, the view stack, rewards, daily
 * missions and the log, so the asserted values depend on the seed and on Wait advancing game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Mode and fighter select, the intro, the battle, pause and the result.
/// </summary>
public class MatchTests : GameTest
{
    private static InGameManager Battle
    {
        get { return SingletonMono<InGameManager>.I; }
    }

    private static InGameGUI Hud
    {
        get { return SingletonMono<InGameGUI>.I; }
    }

    /// <summary>
    /// From the menu to the fight with the second fighter chosen, and that much game time on.
    /// </summary>
    private void EnterBattle(string mode, float seconds = 7f)
    {
        Start();
        // Seeded after Start's two seconds, so the opponent picks that follow repeat between runs.
        UnityEngine.Random.InitState(5);
        Active<MenuView>().OnStartGame();
        Wait(1f);
        // mode names a SelectModeView method such as OnVersus.
        typeof(SelectModeView).GetMethod(mode).Invoke(Active<SelectModeView>(), null);
        Wait(1f);
        // The second BTN_CHOOSE is fighter 1, ryo, as the tests below show.
        Press("BTN_CHOOSE", 1);
        Active<ArcadeView>().OnFight();
        Wait(seconds);
    }

    /// <summary>
    /// Leaves the given fighter one blow from a knock-out, unhurt opponent and no more blows of its
    /// own, and plays on to the result screen.
    /// </summary>
    private static void KnockOut(Fighter fallen)
    {
        fallen.fighting = false;
        fallen.hp = 0.001f;
        // hp runs from 0 to 1, as the HP bar's fill shows.
        fallen.opponent.hp = 1f;
        // At most 40 half-second waits, which is 20 s of game time.
        for (int i = 0; i < 40 && Active<RewardView>() == null; i++)
        {
            Wait(0.5f);
        }
    }

    [Fact]
    public void ModeAndFighterSelectShowLocksAndWrapTheStages()
    {
        Start();
        Active<MenuView>().OnStartGame();
        Wait(1f);
        Active<SelectModeView>().OnBossBattle();
        Wait(1f);
        Assert.Equal(GameMode.BOSS_BATTLE, Match.gameMode);
        var arcade = Active<ArcadeView>();
        var items = UnityEngine.Object.FindObjectsOfType<CharacterItem>();
        // The last three avatars carry a material; the fifth of them is refused as locked below.
        Assert.Equal(new[] { false, false, true, true, true }, items.Select(item => item.IMG_AVATAR.material != null));
        Assert.Equal("SPR_ACTIVE", items[0].IMG_BG.sprite.name);
        Assert.Equal("kai", arcade.charImage.sprite.name);
        // ArcadeView itself is not on the stack, only the views beneath it.
        Assert.Equal(new[] { ViewIndex.MenuView, ViewIndex.SelectModeView }, ViewManager.stackView);

        Press("BTN_CHOOSE", 1);
        Assert.Equal("ryo", arcade.charImage.sprite.name);
        Assert.Equal("SPR_NORMAL", items[0].IMG_BG.sprite.name);
        Assert.Equal("SPR_ACTIVE", items[1].IMG_BG.sprite.name);
        Press("BTN_CHOOSE", 4);
        Assert.Equal("This warrior hasn't unlocked!!", Active<MessageWithOptionDialog>().msg.text);
        Assert.Equal("ryo", arcade.charImage.sprite.name);
        Press("optionButton");
        Wait(1f);
        Active<IAPShopView>().OnBack();
        Wait(1f);
        // The shop's back returns to the same ArcadeView instance, not a new one.
        Assert.Same(arcade, Active<ArcadeView>());

        Assert.Equal("CITY", arcade.stageName.text);
        arcade.OnChangeStage();
        arcade.OnChangeStage();
        // Three stages: two changes from CITY reach index 2, ISLAND, and a third wraps back to
        // CITY.
        Assert.Equal("ISLAND", arcade.stageName.text);
        Assert.Equal(2, Match.map);
        arcade.OnChangeStage();
        Assert.Equal("CITY", arcade.stageName.text);

        arcade.OnBack();
        Wait(1f);
        Assert.Equal(new[] { ViewIndex.MenuView }, ViewManager.stackView);
        Active<SelectModeView>().OnBack();
        Wait(1f);
        Assert.NotNull(Active<MenuView>());
        // Back from mode select shows the menu while the stack keeps SelectModeView.
        Assert.Equal(new[] { ViewIndex.SelectModeView }, ViewManager.stackView);
    }

    [Fact]
    public void AFightRunsFromTheIntroToAKnockOutAndTheResult()
    {
        // Early enough that the intro view is still up.
        EnterBattle("OnVersus", 0.3f);
        var intro = Active<PrepareFightView>();
        Assert.Equal("ryo", intro.p1Image.sprite.name);
        Assert.NotEqual(1, Match.npc);
        Wait(3.7f);
        Assert.Equal(250f, intro.p1Image.GetComponent<RectTransform>().anchoredPosition.x);
        // The battle load screen follows the intro, reaches 100% within half a second and is gone
        // 1.6 s later.
        var loadScreen = SingletonMono<GlobalGUI>.I.loadBattle;
        Assert.True(loadScreen.gameObject.activeSelf);
        Wait(0.5f);
        Assert.Equal("100%", loadScreen.progressTx.text);
        Assert.Equal(ConfigDataManager.configFighter.records[Match.npc].image, Hud.p2Hub.IMG_AVATAR.sprite.name);
        Assert.Equal("0%", Hud.p1Hub.TXT_KI.text);
        Assert.True(Hud.readyImg.gameObject.activeSelf);
        Wait(1.6f);
        Assert.False(loadScreen.gameObject.activeSelf);
        Assert.True(Hud.fightImg.gameObject.activeSelf);

        // Up to 60 s for the fight to end on its own; while KO shows, the camera sits at +3 on a
        // win and -3 on a loss.
        for (int i = 0; i < 120 && Active<RewardView>() == null; i++)
        {
            Wait(0.5f);
            if (Hud.koImg.gameObject.activeSelf)
            {
                Assert.Equal(Match.isWin ? 3f : -3f, SingletonMono<CameraFxHandle>.I.transform.localPosition.x);
            }
        }
        Assert.True(Battle.player.hp == 0f || Battle.npc.hp == 0f);
        Assert.Equal(Battle.player.hp, Hud.p1Hub.IMG_HP.fillAmount);
        Assert.NotEqual("0%", Hud.p2Hub.TXT_KI.text);
        Assert.Equal(Match.isWin ? "YOU WIN" : "DEFEAT", Active<RewardView>().LBL_TITLE.text);
        Assert.Equal(Match.isWin ? -3f : 3f, SingletonMono<CameraFxHandle>.I.transform.localPosition.x);
    }

    [Fact]
    public void SurvivalBringsNewOpponentsUntilThePlayerFalls()
    {
        EnterBattle("OnSurvival");
        // Left one blow from defeat while both still fight, so the player beats it within a
        // second.
        Battle.npc.hp = 0.001f;
        Wait(1f);
        Assert.Equal(1, Match.enemyBeaten);
        Wait(2.5f);
        // 2.5 s later a fresh opponent stands at full hp and fights, and no result screen shows.
        Assert.Equal(1f, Battle.npc.hp);
        Assert.True(Battle.npc.fighting);
        Assert.Null(Active<RewardView>());

        KnockOut(Battle.player);
        var result = Active<RewardView>();
        Assert.Equal("RESULT", result.LBL_TITLE.text);
        // One survival win pays x20, under the title RESULT rather than YOU WIN or DEFEAT.
        Assert.Equal("x20", result.LBL_REWARD.text);
        // The 2 is written here, not read from the mission.
        Assert.Equal("PROGRESS: 1/2", "PROGRESS: " + Data.GetDailyMission(3).number + "/2");
    }

    [Fact]
    public void PauseFreezesTheFightUntilResumeAndExitGoesToTheMenu()
    {
        EnterBattle("OnArcade");
        Hud.OnPause();
        Wait(0.5f);
        // Read half a second after pausing; five more seconds must leave both hp values unchanged.
        var hp = new[] { Battle.player.hp, Battle.npc.hp };
        Wait(5f);
        Assert.Equal(hp, new[] { Battle.player.hp, Battle.npc.hp });
        Active<PauseView>().OnHelp();
        Wait(0.5f);
        Active<HelpView>().OnClose();
        Wait(0.5f);
        Active<PauseView>().OnResume();
        Wait(5f);
        Assert.NotEqual(hp, new[] { Battle.player.hp, Battle.npc.hp });

        Hud.OnPause();
        Wait(0.5f);
        Active<PauseView>().OnExit();
        Wait(2f);
        Assert.NotNull(Active<MenuView>());
        Assert.False(SingletonMono<GlobalGUI>.I.loadMainMenu.gameObject.activeSelf);
        Assert.Null(Active<InGameManager>());
    }

    [Theory]
    [InlineData("OnVersus", 1)]
    [InlineData("OnBossBattle", 2)]
    public void APerfectWinPaysRewardAndBonusAndCountsTheModesMission(string mode, int mission)
    {
        EnterBattle(mode);
        KnockOut(Battle.npc);
        var result = Active<RewardView>();
        Assert.Equal("YOU WIN", result.LBL_TITLE.text);
        Assert.Equal("x20", result.LBL_REWARD.text);
        // The opponent left unhurt by KnockOut earns the x5 bonus.
        Assert.Equal("x5", result.LBL_BONUS.text);
        Assert.Equal(1, Data.GetDailyMission(mission).number);
        // 3 - mission is the other mode's mission: 2 for Versus, 1 for the boss battle, and it
        // stays at 0.
        Assert.Equal(0, Data.GetDailyMission(3 - mission).number);

        result.OnClaimAds();
        Wait(3.5f);
        // A watched ad doubles x20 to x40, hides its button and counts daily mission 4.
        Assert.Equal("x40", result.LBL_REWARD.text);
        Assert.False(result.BTN_CLAIM_ADS.activeSelf);
        Assert.Equal(1, Data.GetDailyMission(4).number);
        result.OnClaim();
        // A fresh save holds 50 zeni after this one claim.
        Assert.Equal(50, Data.zeni);
        Wait(2f);
        Assert.NotNull(Active<MenuView>());
    }

    [Fact]
    public void ADefeatOffersRebornAndShowsAnInterstitialEverySecondResult()
    {
        EnterBattle("OnArcade");
        KnockOut(Battle.player);
        var result = Active<RewardView>();
        Assert.Equal("DEFEAT", result.LBL_TITLE.text);
        Assert.Equal("x0", result.LBL_REWARD.text);
        Assert.True(result.BTN_REBORN.activeSelf && result.BTN_MAIN_MENU.activeSelf);
        Assert.False(result.BTN_CLAIM.activeSelf);
        Assert.DoesNotContain("[Ads] interstitial", log.ToString());

        // With no video loaded, both the ad claim and reborn only show this message.
        SingletonMono<AdsManager>.I.videoLoaded = false;
        result.OnClaimAds();
        Assert.Equal("Could not load Ads. Please wait a few seconds!!", Message);
        Active<MessageDialog>().OnBack();
        result.OnReborn();
        Assert.Equal("Could not load Ads. Please wait a few seconds!!", Message);
        Active<MessageDialog>().OnBack();
        Wait(1f);
        // The failed attempts leave the same result screen with reborn still offered.
        Assert.True(Active<RewardView>() == result && result.BTN_REBORN.activeSelf);
        SingletonMono<AdsManager>.I.videoLoaded = true;
        result.OnReborn();
        Wait(3.5f);
        Assert.Equal(1f, Battle.player.hp);
        Assert.True(Battle.player.fighting && Hud.menuBtn.activeSelf);

        KnockOut(Battle.player);
        Assert.Contains("[Ads] interstitial", log.ToString());
        Active<RewardView>().OnMainMenu();
        Wait(2f);
        Assert.NotNull(Active<MenuView>());
        // A defeat pays nothing.
        Assert.Equal(0, Data.zeni);
    }

    [Theory]
    [InlineData("OnVersus")]
    [InlineData("OnArcade")]
    public void ReplayStartsTheBattleAgainAndVersusKeepsThePair(string mode)
    {
        EnterBattle(mode);
        var npc = Match.npc;
        var firstBattle = Battle;
        KnockOut(Battle.npc);
        // A seed whose first pick (fighter 1 plays) is another opponent.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(seed => new System.Random(seed).Next(0, 4) + 1 != npc));
        Active<RewardView>().OnReplay();
        Wait(1f);
        // Replay builds a new battle manager, with the opponent back at full hp and the win flag
        // cleared.
        Assert.NotSame(firstBattle, Battle);
        Assert.Equal(1f, Battle.npc.hp);
        Assert.False(Match.isWin);
        // Versus keeps the opponent, while arcade takes the seeded new one; the player stays
        // fighter 1.
        Assert.Equal(mode == "OnVersus", npc == Match.npc);
        Assert.Equal(1, Match.player);
    }
}
