/*
 * Runs a prize wheel with eight slots, paid for by a 12-hour free timer, 10 diamonds or a rewarded
 * video. TryGenerateRewards builds a static weighted table on enable, shared by every instance,
 * and Setup draws it onto RewardImages and RewardTexts by slot index. RequestSpin rolls a slot and
 * tweens RotateObject to it. When the tween ends, CRGetReward pays out, shows a dialog and clears
 * mIsSpinning. Winning the fighter slot unlocks that fighter and rebuilds both the table and the
 * wheel.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class CasinoView : View
{
    /// <summary>
    /// Indexed by the integer value of CasinoRewardType for every slot that is not a fighter.
    /// </summary>
    public Sprite[] RewardImageSprites;
    
    public Text zenie;
    public Text diamond;
    
    public GameObject RotateObject;
    
    public Image[] RewardImages;
    public Text[] RewardTexts;
    
    public Button FreeButton;
    public Button BuyButton;
    public Button AdsButton;
    
    public Text FreeText;
    public Text BuyText;
    public Text AdsText;

    private class CasinoRewardConfig
    {
        public CasinoRewardType type;
        public int amount;
        /// <summary>
        /// Weight out of TotalChance; each of the two tables below sums to exactly 100000.
        /// </summary>
        public int chance;

        public CasinoRewardConfig(CasinoRewardType _type, int _amount, int _chance)
        {
            type = _type;
            amount = _amount;
            chance = _chance;
        }
    }

    private const int SpinPrice = 10;
    /// <summary>
    /// Upper bound for the roll in RequestSpin, equal to the sum of the chances in each table.
    /// </summary>
    private const int TotalChance = 100000;

    private enum SpinType
    {
        FreeSpin,
        DiamondSpin,
        VideoSpin
    }

    /// <summary>
    /// Null until built, and reset to null whenever the fighter prize has to change. Setup and
    /// RequestSpin index it by slots 0 to 7, matching the wheel's eight 45-degree steps.
    /// </summary>
    private static CasinoRewardConfig[] sConfigReward = null;

    /// <summary>
    /// Set before any spin starts, including while a video plays, and cleared only after a payout
    /// or a failed video, so a second spin cannot begin in the meantime.
    /// </summary>
    private bool mIsSpinning;
    /// <summary>
    /// Static like the table it indexes into, so a view built after a scene load still knows it.
    /// </summary>
    private static int mHeroReward = -1;

    private void OnEnable()
    {
        TryGenerateRewards();
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAdsAvailable);
        
        // 43200 seconds is 12 hours. A missing save, or a free spin taken less than 12 hours ago,
        // starts the countdown, which itself waits for the save to load.
        if (SingletonMono<DataManager>.I.saveData == null || (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds < 43200)
        {
            StartCoroutine(CasinoCountdown());
        }
        else
        {
            FreeText.text = "FREE";
        }
    }

    private void OnDisable()
    {
        // Pairs with the registration in OnEnable, so ads callbacks stop reaching this view while
        // it is disabled.
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAdsAvailable);
    }

    private void TryGenerateRewards()
    {
        // A fighter prize unlocked elsewhere, as in the shop, is dropped and the table rebuilt.
        if (mHeroReward >= 0 && SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[mHeroReward].name))
        {
            mHeroReward = -1;
            sConfigReward = null;
        }
        // Because the table is static, it is reused across enables; while no fighter config is
        // loaded it stays null.
        if (sConfigReward != null || ConfigDataManager.configFighter == null)
            return;

        var configFighter = ConfigDataManager.configFighter.records;
        // Scanning from the last record, the first fighter that has a price, is still locked and
        // is not priced in diamonds becomes the prize.
        for (var idx = configFighter.Count - 1; idx >= 0; idx--)
        {
            if (configFighter[idx].unlock_price <= 0 ||
                SingletonMono<DataManager>.I.IsUnlockCharacter(configFighter[idx].name))
                continue;

            if (configFighter[idx].price_type == CurrencyType.DIAMOND)
            {
                continue;
            }

            mHeroReward = idx;
            // Slot 0 is the fighter at 100 in 100000, a 0.1% chance, and the other seven weights
            // bring the sum to 100000.
            sConfigReward = new[]
            {
                new CasinoRewardConfig(CasinoRewardType.FIGHTER, 1, 100),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 30, 4800),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 25, 6000),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 20, 15000),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 50, 2400),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 10, 50000),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 5, 20000),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 100, 1700)
            };
            break;
        }
        if (sConfigReward == null)
        {
            // Used when no fighter qualifies; here slot 2, 100 diamonds, takes the 0.1% weight
            // instead.
            sConfigReward = new[]
            {
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 5, 20000),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 10, 50000),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 100, 100),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 20, 15000),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 50, 2400),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 30, 4800),
                new CasinoRewardConfig(CasinoRewardType.DIAMOND, 25, 6000),
                new CasinoRewardConfig(CasinoRewardType.ZENIE, 100, 1700)
            };
        }
    }

    #region implemented abstract members of View

    public override void Setup(ViewParams viewParams)
    {
        // Setup reads sConfigReward, so TryGenerateRewards must already have built it, as OnEnable
        // does.
        for (var idx = 0; idx < sConfigReward.Length; idx++)
        {
            if (sConfigReward[idx].type == CasinoRewardType.FIGHTER)
            {
                RewardImages[idx].sprite =
                    Resources.Load<Sprite>(string.Format("UI/InGameAvatar/{0}",
                        ConfigDataManager.configFighter.records[mHeroReward].image));
                RewardTexts[idx].text = string.Empty;
            }
            else
            {
                // Slots that are not a fighter show the shared sprite for their type plus the
                // amount; the fighter slot shows that fighter's avatar with no text.
                RewardImages[idx].sprite = RewardImageSprites[(int) sConfigReward[idx].type];
                RewardTexts[idx].text = sConfigReward[idx].amount.ToString();
            }
            RewardImages[idx].preserveAspect = sConfigReward[idx].type == CasinoRewardType.DIAMOND;
        }

        BuyText.text = "x" + SpinPrice;
        UpdateUI();
    }

    #endregion

    private void UpdateUI()
    {
        zenie.text = string.Format("x{0}", SingletonMono<DataManager>.I.zeni);
        diamond.text = string.Format("x{0}", SingletonMono<DataManager>.I.diamond);

        // All three buttons stay disabled for the whole spin, and the ads button is also greyed
        // while no video is available.
        BuyButton.interactable = !mIsSpinning;
        AdsButton.interactable = !mIsSpinning;
        FreeButton.interactable = !mIsSpinning;
        AdsButton.image.material = SingletonMono<AdsManager>.I.IsVideoAvaiable() ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

	IEnumerator CasinoCountdown()
	{
        yield return new WaitUntil(() => SingletonMono<DataManager>.I.saveData != null);

        double remainTime = 0;
        // Example: 43170 seconds since the last free spin leaves 30, shown as 00:00:30. The loop
        // ends on the first tick where the remainder is below zero.
        do
		{
            remainTime = 43200 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
			FreeText.text = TimeToString((int)remainTime);
			yield return new WaitForSeconds(1);
        }
        while (remainTime >= 0);

        yield return null;
		FreeText.text = "FREE";
        UpdateUI();
	}
	
	/// <summary>
	/// Example: 3725 gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05; hours are not
	/// wrapped at 24.
	/// </summary>
	string TimeToString(int time)
	{
		int seconds = time % 60;
		int minutes = (time / 60) % 60;
		int hours = time / 3600;
		
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
	}

    public void FreeSpin()
    {
        if (mIsSpinning)
        {
            return;
        }
        // A positive remainder means fewer than 12 hours have passed since the last free spin.
        if ((43200 - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds) > 0)
        {
            return;
        }

        mIsSpinning = true;
        RequestSpin(SpinType.FreeSpin);
        UpdateUI();
        // The timestamp is written and saved after the spin starts, and the countdown restarts
        // from the full 12 hours.
        SingletonMono<DataManager>.I.saveData.lastFreeCasino = DateTimeHelper.GetTimeNow();
		StartCoroutine(CasinoCountdown());
        SingletonMono<DataManager>.I.SaveGameData();
    }

    public void BuySpin()
    {
        if (mIsSpinning)
        {
            return;
        }

        if (SingletonMono<DataManager>.I.diamond < SpinPrice)
        {
            var param = new MessageDialogParams();
            param.msg = "You don't have enough resources to spin!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        mIsSpinning = true;
        // Diamonds are spent before the wheel turns. A short balance instead shows a dialog and
        // leaves everything unchanged.
        SingletonMono<DataManager>.I.SpendDiamond(SpinPrice);
        RequestSpin(SpinType.DiamondSpin);
        UpdateUI();
    }

    public void AdsSpin()
    {
        if (!SingletonMono<AdsManager>.I.IsVideoAvaiable() || mIsSpinning)
        {
            return;
        }

        // Set before the video so the flag covers the whole ad; OnAdsEnd then either spins or
        // clears it.
        mIsSpinning = true;
		SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "2");
        SingletonMono<AdsManager>.I.ShowVideo(OnAdsEnd);
    }

    private void OnAdsAvailable(bool result)
    {
        UpdateUI();
    }

    private void OnAdsEnd(AdsManager.AdsVideoEndError error)
    {
        if (error == AdsManager.AdsVideoEndError.None)
        {
			SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "2");
            RequestSpin(SpinType.VideoSpin);
        }
        else
        {
            // A video that ends with an error gives no spin and frees the buttons again.
            mIsSpinning = false;
        }

        UpdateUI();
    }

    private void RequestSpin(SpinType spinType)
    {
       var  rewardId = 0;
        // Weighted pick: subtract each slot's chance until the roll falls below one. Example with
        // the fighter table: 3000 passes slot 0 (100), leaving 2900, which is below 4800, so slot
        // 1 wins, 30 zeni. rewardId is set before each test, so the last slot is kept if no test
        // passes.
        var rand = UnityEngine.Random.Range(0, TotalChance);
        for (var idx = 0; idx < sConfigReward.Length; idx++)
        {
            rewardId = idx;
            if (rand < sConfigReward[idx].chance)
                break;
            rand -= sConfigReward[idx].chance;
        }

        // The eight slots sit 45 degrees apart. Random.Range with ints gives an offset of -10 to 9
        // and 12 to 17 full turns.
        var angle = -rewardId * 45f;
        float lockOffset = UnityEngine.Random.Range(-10, 10);
        var loopTime = UnityEngine.Random.Range(12, 18);
        // The full turns only add spin; modulo 360 the end angle is 45 times rewardId minus the
        // offset. Example: slot 1, offset 3 and 12 turns give -4278, which is 42 degrees.
        var zAngle = -(angle + lockOffset + 360f * loopTime);
        var time = 5.5f;

        var currentRot = RotateObject.transform.rotation;

        // One of these seven decelerating eases is picked per spin, so each spin slows down
        // differently over the same 5.5 seconds.
        var easeTypes = new[] {Ease.OutSine, Ease.OutQuad, Ease.OutCubic, Ease.OutQuart, Ease.OutQuint, Ease.OutExpo, Ease.OutCirc};
        DOTween.To(() => RotateObject.transform.rotation,
            (Quaternion x) => { RotateObject.transform.rotation = x; },
            new Vector3(currentRot.x, currentRot.y, zAngle),
            time)
            .SetEase(easeTypes[UnityEngine.Random.Range(0, easeTypes.Length)])
            .OnComplete(() =>
            {
                var log = new Dictionary<string, object>();
                log["currency"] = spinType.ToString();
                log["reward_id"] = sConfigReward[rewardId].type.ToString();
                log["reward_num"] = sConfigReward[rewardId].amount;
                SingletonMono<TrackingManager>.I.TrackEvent("CASINO", log);
                StartCoroutine(CRGetReward(sConfigReward[rewardId].type, sConfigReward[rewardId].amount));
            });
    }

    private IEnumerator CRGetReward(CasinoRewardType type, int amount)
    {
        // A short pause after the wheel stops, before the payout and the dialog.
        yield return new WaitForSeconds(.5f);

        var param = new MessageDialogParams();
        switch (type)
        {
            case CasinoRewardType.ZENIE:
                SingletonMono<DataManager>.I.AddZeni(amount);
                param.msg = string.Format("Congratulations! You get {0} Zeni from casino!!", amount);
                break;
            case CasinoRewardType.DIAMOND:
                SingletonMono<DataManager>.I.AddDiamond(amount);
                param.msg = string.Format("Congratulations! You get {0} Diamond from casino!!", amount);
                break;
            case CasinoRewardType.FIGHTER:
                // The fighter is unlocked at a price of 0. Its name is read for the message before
                // mHeroReward is reset.
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENIE, 
                    0, ConfigDataManager.configFighter.records[mHeroReward].name);
                param.msg = string.Format("Congratulations! You unlock {0}!!",
                    ConfigDataManager.configFighter.records[mHeroReward].name);
                mHeroReward = -1;
                // The won fighter can no longer be a prize, so the table is rebuilt, with another
                // fighter or as the table without a fighter, and Setup redraws the wheel.
                sConfigReward = null;
                TryGenerateRewards();
                Setup(null);
                break;
        }
        DialogManager.Show(DialogIndex.MessageDialog, param);
        // The flag is cleared here or in OnAdsEnd, and here only after the payout dialog is shown.
        mIsSpinning = false;
        UpdateUI();
    }

    #region implemented abstract members of View

    public override bool PreWalkIn()
    {
        // Shows the shop 2D layer before the view moves on screen.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }
    
    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }
    
    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    #endregion

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        
        // Clears the view history and returns to the menu inside the loading transition.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView( ()=> ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}
