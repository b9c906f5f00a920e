/*
 * Main menu. On setup it applies any new-day reset, then sets the daily login, free casino spin
 * and daily mission indicators. Login and casino either show a ready note or run a once-per-second
 * coroutine that counts down until they are ready. A static flag limits the starter pack offer to
 * the first menu setup of a run, shown one second later. It appears only when this isn't the first
 * launch and the pack isn't bought. Navigation buttons play a click and switch views behind the
 * loading overlay.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class MenuView : View {

    public DailyTaskPanel OBJ_DAILY_TASK_PANEL;
	public GameObject OBJ_DAILY_TASK_NOTE;
    public Text LBL_DAILY_LOGIN_TIME;

	public GameObject OBJ_DAILY_LOGIN_NOTE;
    public Text LBL_CASINO_TIME;

	public GameObject OBJ_CASINO_NOTE;
    
    public Text LBL_VERSION;

    /// <summary>
    /// Static, so it keeps its value when the menu is set up again, limiting the starter pack offer
    /// to once per run.
    /// </summary>
    static bool reachMainMenu = false;

    private bool dailyTaskPanelOpen;

    public override void Setup(ViewParams viewParams) {
        // Runs before the checks below so they read state after any new-day reset.
        SingletonMono<DataManager>.I.CheckResetNewDay();

        LBL_VERSION.text = "Version: " + Application.version;

        CheckDailyLogin();
        CheckCasino();

        bool dailyMissionComplete = OBJ_DAILY_TASK_PANEL.CheckDailyTask();
	    OBJ_DAILY_TASK_NOTE.SetActive(dailyMissionComplete);

	    // Matches the panel's real state, since CheckDailyTask has just parked it at the hidden
	    // position.
	    dailyTaskPanelOpen = false;

        if (!reachMainMenu) {
            reachMainMenu = true;
            if (!SingletonMono<DataManager>.I.firstLaunch) {
                if (!SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey(ShopManager.AGame_StarterPack_1) || 
                    SingletonMono<DataManager>.I.saveData.iapPurchased[ShopManager.AGame_StarterPack_1] <= 0) {
                    StartCoroutine(CRShowStarterPack());
                }
            }
        }
    }

    IEnumerator CRShowStarterPack() {
        yield return new WaitForSeconds(1);
        BuyStarterPackDialogParams param = new BuyStarterPackDialogParams();
        DialogManager.Show(DialogIndex.BuyStarterPackDialog, param);
    }

    public override bool PreWalkIn() {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.MENU);
        return base.PreWalkIn();
    }

    public override void WalkedIn() {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(() => { });
    }

    public override void WalkedOut() {
        SingletonMono<AudioManager>.I.StopMusic();

		// Stopping by name works only because DailyLoginCountdown was started with its string
		// name.
		StopCoroutine("DailyLoginCountdown");
    }

    public void OnStartGame() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchView(ViewIndex.SelectModeView);
        });
    }

    public void OnShop() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchView(ViewIndex.ShopView);
        });
    }

    public void OnHowToPlay() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchView(ViewIndex.TutorialView);
        });
    }

    public void OnSetting() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchView(ViewIndex.SettingView);
        });
    }

    public void OnCasino() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.SwitchView(ViewIndex.CasinoView);
        });
    }

	public void OnDailyMission() {

		// Each press toggles the panel; the completion badge is hidden either way.
		dailyTaskPanelOpen = !dailyTaskPanelOpen;

		if (dailyTaskPanelOpen) {
			SingletonMono<AudioManager>.I.PlaySound (MenuSoundIndex.CLICK);
			OBJ_DAILY_TASK_PANEL.Open ();
		} else {
			SingletonMono<AudioManager>.I.PlaySound (MenuSoundIndex.BACK);
			OBJ_DAILY_TASK_PANEL.Close ();
		}

		OBJ_DAILY_TASK_NOTE.SetActive (false);
	}

	public void OnDailyLoginReward() {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        // Compares only the day of the month with the saved login day. For example, saved 14 and
        // now 15 lets the reward be claimed.
        int dayNow = DateTimeHelper.GetTimeNow().Day;
        if (dayNow != SingletonMono<DataManager>.I.saveData.dayLogin) {
            SingletonMono<DataManager>.I.UpdateLoginReward(dayNow);
            DialogManager.Show(DialogIndex.DailyLoginDialog);
        }

        CheckDailyLogin();
    }

    private void CheckDailyLogin() {
        if (DateTimeHelper.GetTimeNow().Day != SingletonMono<DataManager>.I.saveData.dayLogin) {
            OBJ_DAILY_LOGIN_NOTE.SetActive(true);
            LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
        }
        else {
            StartCoroutine("DailyLoginCountdown");
        }
    }

	/// <summary>
	/// Updates the label each second with the time left until 23:59:59.999 today, and ends once the
	/// day of the month differs from the saved login day.
	/// </summary>
	IEnumerator DailyLoginCountdown() {
		OBJ_DAILY_LOGIN_NOTE.SetActive(false);

		do {
            LBL_DAILY_LOGIN_TIME.text = TimeToString(TimeEndOfDay());
			yield return new WaitForSeconds(1.0f);
        }while (DateTimeHelper.GetTimeNow().Day == SingletonMono<DataManager>.I.saveData.dayLogin);

        yield return null;

        OBJ_DAILY_LOGIN_NOTE.SetActive(true);
        LBL_DAILY_LOGIN_TIME.text = "CAN CLAIM";
	}

    private void CheckCasino() {
        // A free spin is available once 43200 seconds (12 hours) have passed since the last one.
        if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= 43200d) {
            OBJ_CASINO_NOTE.SetActive(true);
            LBL_CASINO_TIME.text = "FREE SPIN";
        }
        else {
            StartCoroutine("CasinoCountdown");
        }
    }

	IEnumerator CasinoCountdown() {
		OBJ_CASINO_NOTE.SetActive(false);

		double remainTime = 0;
		do {
			// For example, a last spin 40000 seconds ago leaves 3200, shown as 00:53:20; the loop
			// ends after this value drops below zero.
			remainTime = 43200d - (DateTimeHelper.GetTimeNow () - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds;
            LBL_CASINO_TIME.text = TimeToString((int)remainTime);
			yield return new WaitForSeconds(1.0f);
		}while (remainTime >= 0);

        yield return null;

        OBJ_CASINO_NOTE.SetActive(true);
        LBL_CASINO_TIME.text = "FREE SPIN";
	}

	/// <summary>
	/// Truncates to whole seconds, so at 23:00:00.5 it returns 3599.
	/// </summary>
	int TimeEndOfDay() {
		DateTime dateTimeNow = DateTimeHelper.GetTimeNow();
		DateTime dateTimeEnd = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, 23, 59, 59, 999);

        return (int)(dateTimeEnd - dateTimeNow).TotalSeconds;
	}

    /// <summary>
    /// Splits seconds into hours, minutes and seconds; 3661 gives 01:01:01, and hours are not
    /// wrapped at 24.
    /// </summary>
    string TimeToString(int time) {
        int seconds = time % 60;
        int minutes = time / 60 % 60;
        int hour = time / 3600;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", 
            hour,
            minutes,
            seconds);
    }

    void Update() {
        // GetKey is true on every frame the key is held, so Show is called on each of those
        // frames.
        if (Input.GetKey(KeyCode.Escape)) {
            DialogManager.Show(DialogIndex.ExitGameDialog);
        }
    }
}
