/*
 * Covers launch, exit, the static screens, dialog stacking and persistence of the save, checking
 * labels, dialogs and Data.saveData. Calling Start() again runs the game on the save left by the
 * earlier run, which the starter pack and restart tests rely on. The reset test writes save.json
 * into saveFolder itself before starting.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Start, exit, the static screens, dialogs and the save.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartShowsTheMenuAndOffersTheStarterPackOnLaterLaunches()
    {
        Start();
        var menu = Active<MenuView>();
        // A fresh save shows both timers as available, and five missions with targets 1, 1, 2, 2
        // and 3, all at 0.
        Assert.Equal("Version: 1.0", menu.LBL_VERSION.text);
        Assert.Equal("CAN CLAIM", menu.LBL_DAILY_LOGIN_TIME.text);
        Assert.Equal("FREE SPIN", menu.LBL_CASINO_TIME.text);
        Assert.Equal(new[] { "PROGRESS: 0/1", "PROGRESS: 0/1", "PROGRESS: 0/2", "PROGRESS: 0/2", "PROGRESS: 0/3" },
            menu.OBJ_DAILY_TASK_PANEL.dailyTaskList.Select(item => item.LBL_TASK_PROGRESS.text));
        Assert.False(menu.OBJ_DAILY_TASK_NOTE.activeSelf);
        Assert.Null(Dialog);

        // The second launch offers the starter pack. Once StarterPack_1 is recorded as bought and
        // saved, the third launch does not.
        Start();
        Assert.IsType<BuyStarterPackDialog>(Dialog);

        Data.saveData.iapPurchased[ShopManager.AGame_StarterPack_1] = 1;
        Data.SaveGameData();
        Start();
        Assert.Null(Dialog);
    }

    [Fact]
    public void EscapeAsksToExitAndOkQuits()
    {
        Start();
        // Holding Escape and waiting 0.05 s opens the exit dialog. Cancel closes it without
        // quitting, while OK sets Host.quit.
        Host.HoldKey(KeyCode.Escape);
        Wait(0.05f);
        var exit = Assert.IsType<ExitGameDialog>(Dialog);
        exit.OnCancel();
        Assert.Null(Dialog);
        Assert.False(Host.quit);

        Host.HoldKey(KeyCode.Escape);
        Wait(0.05f);
        Active<ExitGameDialog>().OnOK();
        Assert.True(Host.quit);
    }

    [Theory]
    [InlineData("OnSetting", "SettingView")]
    [InlineData("OnHowToPlay", "TutorialView")]
    public void StaticScreensOpenBehindTheLoadScreenAndCloseBack(string button, string screen)
    {
        Start();
        // Calls the menu handler named by the test data through reflection. GetMethod(string)
        // finds only public methods, so the handler must be public.
        typeof(MenuView).GetMethod(button).Invoke(Active<MenuView>(), null);
        Wait(0.2f);
        // The load screen is up 0.2 s after the click and gone a second later, when the screen
        // shows. Both screens are CreditView components, told apart by object name.
        var loadScreen = SingletonMono<GlobalGUI>.I.loadUIView;
        Assert.True(loadScreen.gameObject.activeSelf);
        Wait(1f);
        Assert.Equal(screen, Active<CreditView>().name);
        Assert.False(loadScreen.gameObject.activeSelf);

        Active<CreditView>().OnClose();
        Wait(1f);
        Assert.NotNull(Active<MenuView>());
        Assert.Null(Active<CreditView>());
    }

    [Fact]
    public void DialogsStackAndOnlyTheTopOneHides()
    {
        Start();
        var answers = new List<string>();
        DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams { msg = "hello" });
        DialogManager.Show(DialogIndex.YesNoDialog, new YesNoDialogParams
        {
            msg = "sure?", OnYesOption = () => answers.Add("yes"), OnNoOption = () => answers.Add("no")
        });
        var message = Active<MessageDialog>();
        Assert.Equal("hello", message.msg.text);

        // Hiding the message while the yes/no dialog is on top logs an error and leaves the
        // message active. Answering No closes the top dialog and makes the message current again.
        DialogManager.Hide(message);
        Assert.Contains("[DialogManager] Hide wrong dialog!!!", log.ToString());
        Assert.True(message.gameObject.activeSelf);
        Assert.IsType<YesNoDialog>(Dialog).OnNo();
        Assert.Equal(new[] { "no" }, answers);
        Assert.Same(message, Dialog);

        DialogManager.Show(DialogIndex.MessageWithOptionDialog, new MessageWithOptionDialogParams
        {
            msg = "go?", option = "Go", OnOptionButton = () => answers.Add(Dialog is MessageDialog ? "option after hide" : "option on top")
        });
        Assert.Equal("Go", Active<MessageWithOptionDialog>().optionText.text);
        Press("optionButton");
        Assert.Equal(new[] { "no", "option after hide" }, answers);

        DialogManager.Show(DialogIndex.YesNoDialog, new YesNoDialogParams { msg = "again?", OnYesOption = () => answers.Add("yes") });
        Active<YesNoDialog>().OnYes();
        // Answering Yes and then closing the message empties the stack.
        message.OnBack();
        Assert.Equal("yes", answers.Last());
        Assert.Null(DialogManager.CurrentDialog());
    }

    [Fact]
    public void ProgressLastsAcrossRestarts()
    {
        Start();
        // Claims the login, starts a free spin, buys MIRA and records mission progress, then
        // requires the serialized save to match exactly after a restart. Zeni ends at 10: the 15
        // from the login less 5 for MIRA.
        Active<MenuView>().OnDailyLoginReward();
        Active<MenuView>().OnCasino();
        Wait(1f);
        Active<CasinoView>().FreeSpin();
        Data.AddDiamond(7);
        Data.UnlockNewCharacter(CurrencyType.ZENIE, 5, "MIRA");
        Data.UpdateDailyMission(3, 1);
        var before = JsonConvert.SerializeObject(Data.saveData);

        Start();
        Assert.Equal(before, JsonConvert.SerializeObject(Data.saveData));
        Assert.Equal(10, Data.zeni);
        Assert.True(Data.IsUnlockCharacter("MIRA"));
        Assert.False(Data.IsUnlockCharacter("TRUNKS_TEEN"));
        Assert.Equal("PROGRESS: 1/2", Active<MenuView>().OBJ_DAILY_TASK_PANEL.dailyTaskList[2].LBL_TASK_PROGRESS.text);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Active<MenuView>().LBL_DAILY_LOGIN_TIME.text);
        // The free spin started before the restart leaves the casino timer at 10 or 11 hours.
        Assert.Matches(@"^1[01]:\d\d:\d\d$", Active<MenuView>().LBL_CASINO_TIME.text);
    }

    [Fact]
    public void ASaveFromAnotherDayGetsItsDailyMissionsReset()
    {
        // Builds a save dated yesterday with a claimed mission and 5 video views, and writes it as
        // save.json before Start loads it.
        var old = new SaveData { zeni = 40, rewardVideoView = 5, dailyMissionDay = DateTime.Now.Date.AddDays(-1) };
        old.dailyMissions[1] = new DailyTaskData { number = 1, isClaimed = true };
        Directory.CreateDirectory(saveFolder);
        File.WriteAllText(Path.Combine(saveFolder, "save.json"), JsonConvert.SerializeObject(old));

        // Start resets the missions, the video count and the mission day for today, but keeps Zeni
        // at 40.
        Start();
        Assert.Equal("PROGRESS: 0/1", Active<MenuView>().OBJ_DAILY_TASK_PANEL.dailyTaskList[0].LBL_TASK_PROGRESS.text);
        Assert.Equal(0, Data.saveData.rewardVideoView);
        Assert.Equal(40, Data.zeni);
        Assert.Equal(DateTime.Now.Date, Data.saveData.dailyMissionDay);
    }
}
