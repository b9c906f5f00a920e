/*
 * End-of-match result screen. Setup picks one of three layouts: a win, a survival result with a
 * nonzero reward, or a defeat. It also counts the match toward a mode-specific daily mission.
 * Claiming adds reward plus bonus zeni and returns to the menu. A finished rewarded video either
 * doubles both before claiming or, on defeat, revives the player. The ads callback is registered
 * only while the object is enabled, so the video buttons gray out whenever no video is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardView : View {

    public Text LBL_TITLE;
    public Text LBL_ZENIE;
    public Text LBL_REWARD;
    public Text LBL_BONUS;
    public GameObject BTN_CLAIM;
    public GameObject BTN_CLAIM_ADS;
    public GameObject BTN_MAIN_MENU;
    public GameObject BTN_REBORN;

    /// <summary>
    /// Set in Setup and read by OnClaim; a finished video doubles both.
    /// </summary>
    private int reward;
    private int bonus;

    /// <summary>
    /// Counts result screens down to a forced interstitial for players without the ad unlock;
    /// starts at 2.
    /// </summary>
    private int RewardViewForceShowAds = 2;

    void OnDisable() {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(OnAdsRefresh);
    }

    void OnEnable() {
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(OnAdsRefresh);
    }

    public override void Setup(ViewParams viewParams) {
        SingletonMono<InGameGUI>.I.HideAll();
        LBL_ZENIE.text = string.Format("x{0}", SingletonMono<DataManager>.I.zeni);

        if (SingletonMono<GameManager>.I.isWin) {
            LBL_TITLE.text = "YOU WIN";
            // A perfect win adds a fixed bonus of 5 zeni.
            if (SingletonMono<GameManager>.I.isPrefectWin) {
                bonus = 5;
            }
            else {
                bonus = 0;
            }

            reward = SingletonMono<GameManager>.I.GetZenieReward();
            LBL_REWARD.text = string.Format("x{0}", reward);
            LBL_BONUS.text = string.Format("x{0}", bonus);

            BTN_MAIN_MENU.SetActive(false);
            BTN_REBORN.SetActive(false);
            BTN_CLAIM.SetActive(true);
            BTN_CLAIM_ADS.SetActive(true);
            // Once the saved rewardVideoView count reaches 5, the double-reward button stays
            // hidden.
            if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 5) {
                BTN_CLAIM_ADS.SetActive(false);
            }
        }
        else {
            bonus = (int)SingletonMono<GameManager>.I.totalBonus;
            reward = SingletonMono<GameManager>.I.GetZenieReward();
            // A survival run that earned anything gets the result layout; a reward of 0 falls
            // through to the defeat layout.
            if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && reward != 0) {
                LBL_TITLE.text = "RESULT";
                LBL_REWARD.text = string.Format("x{0}", reward);
                LBL_BONUS.text = string.Format("x{0}", bonus);

                BTN_CLAIM.SetActive(true);
                BTN_CLAIM_ADS.SetActive(true);
                BTN_MAIN_MENU.SetActive(false);
                BTN_REBORN.SetActive(false);
                if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 5) {
                    BTN_CLAIM_ADS.SetActive(false);
                }
            }
            else {
                LBL_TITLE.text = "DEFEAT";
                LBL_REWARD.text = "x0";
                LBL_BONUS.text = "x0";

                BTN_CLAIM.SetActive(false);
                BTN_CLAIM_ADS.SetActive(false);
                BTN_MAIN_MENU.SetActive(true);
                BTN_REBORN.SetActive(true);
            }
        }

        // Each listed mode advances its own daily mission by one whether the match was won or
        // lost; other modes advance none.
        if(SingletonMono<GameManager>.I.gameMode == GameMode.BOSS_BATTLE) {
            SingletonMono<DataManager>.I.UpdateDailyMission(2, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS) {
            SingletonMono<DataManager>.I.UpdateDailyMission(1, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL) {
            SingletonMono<DataManager>.I.UpdateDailyMission(3, 1);
        }

        // Applies the gray state now, from current availability, instead of waiting for an
        // availability callback.
        OnAdsRefresh(false);
    }

    public override void WalkedIn() {
        if (!SingletonMono<DataManager>.I.saveData.isUnlockAds) {
            // Counts down on each visit; at 0 or below an interstitial is tried. The counter
            // resets to 2 only if the ad shows, so a failed try is retried on the next visit.
            RewardViewForceShowAds--;
            if (RewardViewForceShowAds <= 0 && SingletonMono<AdsManager>.I.ShowInterstitial()) {
                RewardViewForceShowAds = 2;
            }
        }
        
        base.WalkedIn();
    }

    public void OnClaim() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // For example, reward 20 with bonus 5 grants 25, or 50 after a doubling video.
        int rewardReceive = reward + bonus;
        SingletonMono<DataManager>.I.AddZeni(rewardReceive);

        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    public void OnClaimAds() {
        SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "0");
        bool showResult = SingletonMono<AdsManager>.I.ShowVideo((status) => {
            if(status == AdsManager.AdsVideoEndError.None) {
                SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "0");

                // Doubling happens only in the ad-end callback with no error, so only a finished
                // video pays. Hiding BTN_CLAIM_ADS prevents a second doubling.
                reward *= 2;
                bonus *= 2;
                LBL_REWARD.text = string.Format("x{0}", reward);
                LBL_BONUS.text = string.Format("x{0}", bonus);
                BTN_CLAIM_ADS.SetActive(false);
                // Counts toward the five-view cap checked in Setup.
                SingletonMono<DataManager>.I.saveData.rewardVideoView++;

                SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
            }
        });

        if (!showResult) {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Could not load Ads. Please wait a few seconds!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }
    }

    void OnAdsRefresh(bool result) {
        bool loaded = SingletonMono<AdsManager>.I.IsVideoAvaiable();

        // A null material restores the default look. The buttons stay clickable either way, and a
        // failed show produces the message dialog instead.
        BTN_REBORN.GetComponent<Button>().image.material = loaded ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        BTN_CLAIM_ADS.GetComponent<Button>().image.material = loaded ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

    public void OnReborn() {
        // Leaves the result screen only once the ad has played; on failure the message dialog
        // shows over the result screen, whose buttons stay.
        SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_START", "placement", "1");
        bool showResult = SingletonMono<AdsManager>.I.ShowVideo((status) => {
            if (status == AdsManager.AdsVideoEndError.None) {
                SingletonMono<TrackingManager>.I.TrackEvent("REWARD_VIDEO_DONE", "placement", "1");
                ViewManager.SwitchView(ViewIndex.EmptyView);

                SingletonMono<DataManager>.I.saveData.rewardVideoView++;
                SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
                // The result screen is replaced and the view counted before the player is revived.
                SingletonMono<InGameManager>.I.Reborn();
            }
        });

        if (!showResult) {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Could not load Ads. Please wait a few seconds!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }
    }

    public void OnMainMenu() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    /// <summary>
    /// Versus matches reset through their own method, and every other mode starts a new match; the
    /// scene change follows in both cases.
    /// </summary>
    public void OnReplay() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        if(SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS) {
            SingletonMono<GameManager>.I.ResetVernusMatch();
        }
        else {
            SingletonMono<GameManager>.I.ResetNewMatch();
        }

        SingletonMono<InGameManager>.I.ChangeScene();
    }
}
