/*
 * Shows the daily missions in a side panel that DOTween slides in and out horizontally.
 * CheckDailyTask must run before Open or Close, because it caches the RectTransform those two
 * animate and parks the panel at the hidden position. Row i is paired with config record i, so the
 * config needs at least as many records as dailyTaskList has rows. Description, reward text and
 * claim listeners are set once. Progress text, button state and the returned flag are rebuilt on
 * every check and after every successful claim.
 */
using UnityEngine;
using DG.Tweening;

public class DailyTaskPanel : MonoBehaviour {

    public DailyTaskItem[] dailyTaskList;

    RectTransform _rectTrans;
    /// <summary>
    /// Guards the one-time wiring so repeated CheckDailyTask calls don't add listeners or rewrite
    /// static text.
    /// </summary>
    private bool isSetup = false;

    /// <summary>
    /// The panel sits at y -270 and slides between x 210 (hidden) and x -210 (shown) over 0.3
    /// seconds.
    /// </summary>
    float posY = -270f;
    float hidePosX = 210f;
    float showPosX = -210f;
    float showTime = 0.3f;

    /// <summary>
    /// Returns true when any mission is complete but unclaimed; MenuView uses this to show its
    /// badge.
    /// </summary>
    public bool CheckDailyTask() {
        _rectTrans = GetComponent<RectTransform>();
        _rectTrans.anchoredPosition = new Vector2(hidePosX, posY);

        if (isSetup == false) {
            SettupDailyTaskList();
            isSetup = true;
        }

        return LoadDailyTaskData();
    }

    /// <summary>
    /// Claimed rows show full progress and a disabled button. Unclaimed rows enable the button only
    /// once number reaches target. For example, 3 of 5 shows "PROGRESS: 3/5" and stays disabled,
    /// while 7 of 5 is capped to "5/5".
    /// </summary>
    private bool LoadDailyTaskData() {
        bool ret = false;

        int length = dailyTaskList.Length;
        for (int i = 0; i < length; i++) {

            ConfigDailyMissionRecord taskConfig = ConfigDataManager.configDailyMission.records[i];
            DailyTaskData taskData = SingletonMono<DataManager>.I.GetDailyMission(taskConfig.id);

            dailyTaskList[i].OBJ_ZENIE.SetActive(taskConfig.reward_type == CurrencyType.ZENIE);
            dailyTaskList[i].OBJ_DIAMOND.SetActive(taskConfig.reward_type == CurrencyType.DIAMOND);

            if (taskData.isClaimed) {
                dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}",taskConfig.target, taskConfig.target);
                dailyTaskList[i].LBL_CLAIM.text = "CLAIMED";
                dailyTaskList[i].BTN_CLAIM.interactable = false;
            }
            else {
                if (taskData.number >= taskConfig.target) {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}", taskConfig.target, taskConfig.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = true;
                    ret = true;
                    // Sent once a day per mission, on the first refresh that finds it complete.
                    if (!taskData.isCompleteTracked) {
                        taskData.isCompleteTracked = true;
                        SingletonMono<DataManager>.I.SaveGameData();
                        SingletonMono<TrackingManager>.I.TrackEvent("COMPLETE_DAILY_QUEST", "quest_id", taskConfig.id.ToString());
                    }
                }
                else {
                    dailyTaskList[i].LBL_TASK_PROGRESS.text = string.Format("PROGRESS: {0}/{1}", taskData.number, taskConfig.target);
                    dailyTaskList[i].BTN_CLAIM.interactable = false;
                }
                dailyTaskList[i].LBL_CLAIM.text = "CLAIM";
            }
        }

        return ret;
    }

    private void SettupDailyTaskList() {
        int length = dailyTaskList.Length;
        for (int i = 0; i < length; i++) {
            // Copies the loop variable so each listener captures its own row index rather than the
            // shared loop counter.
            int index = i;

            ConfigDailyMissionRecord taskConfig = ConfigDataManager.configDailyMission.records[i];

            dailyTaskList[i].LBL_TASK_DESCRIPTION.text = taskConfig.desciption;
            dailyTaskList[i].LBL_REWARD.text = string.Format("x{0}", taskConfig.reward);

            // Clears earlier listeners so one click calls OnClaim only once.
            dailyTaskList[i].BTN_CLAIM.onClick.RemoveAllListeners();
            dailyTaskList[i].BTN_CLAIM.onClick.AddListener(
                () => {
                    OnClaim(index);
                }
            );
        }
    }

    private void OnClaim(int taskIndex) {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);

        ConfigDailyMissionRecord taskConfig = ConfigDataManager.configDailyMission.records[taskIndex];
        DailyTaskData taskData = SingletonMono<DataManager>.I.GetDailyMission(taskConfig.id);
        // Claimed state and target are rechecked here, so a stale or repeated click grants
        // nothing.
        if (taskData.isClaimed)
            return;
        if (taskData.number >= taskConfig.target) {
            if (taskConfig.reward_type == CurrencyType.ZENIE) {
                SingletonMono<DataManager>.I.AddZeni(taskConfig.reward);
            }
            else if (taskConfig.reward_type == CurrencyType.DIAMOND) {
                SingletonMono<DataManager>.I.AddDiamond(taskConfig.reward);
            }

            SingletonMono<DataManager>.I.ClaimedDailyMission(taskConfig.id);

            // A successful claim also advances another daily mission by one.
            SingletonMono<DataManager>.I.UpdateDailyMission(5, 1);
        }
        else return;

        // Redraws all rows so the claimed row and any progress from the update above show at once.
        LoadDailyTaskData();
    }

    public void Open() {
        _rectTrans.DOAnchorPosX(showPosX, showTime); 
    }

    public void Close() {
        _rectTrans.DOAnchorPosX(hidePosX, showTime); 
    }
}
