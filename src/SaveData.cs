using System;
using System.Collections.Generic;

/// <summary>
/// Everything the game keeps between runs; DataManager writes it as JSON.
/// </summary>
public class SaveData
{
    public int zeni;
    public int diamond;
    /// <summary>
    /// Day of the month of the last daily login reward.
    /// </summary>
    public int dayLogin;
    public DateTime lastFreeCasino;
    /// <summary>
    /// Times each in-app SKU was bought.
    /// </summary>
    public Dictionary<string, int> iapPurchased = new Dictionary<string, int>();
    public bool isUnlockAds;
    /// <summary>
    /// Rewarded videos watched today.
    /// </summary>
    public int rewardVideoView;
    public List<string> unlockedFighters = new List<string>();
    /// <summary>
    /// Today's daily missions by id, and the day they belong to.
    /// </summary>
    public Dictionary<int, DailyTaskData> dailyMissions = new Dictionary<int, DailyTaskData>();
    public DateTime dailyMissionDay;

    public void UnlockNewCharacter(string name)
    {
        if (!unlockedFighters.Contains(name))
        {
            unlockedFighters.Add(name);
        }
    }
}
