using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the player's save: loads it on Awake and writes it after every change.
/// </summary>
public class DataManager : SingletonMono<DataManager>
{
    public SaveData saveData;
    /// <summary>
    /// True when no save existed at start.
    /// </summary>
    public bool firstLaunch;

    public int zeni
    {
        get { return saveData.zeni; }
    }

    public int diamond
    {
        get { return saveData.diamond; }
    }

    /// <summary>
    /// True until the first in-app pack is bought.
    /// </summary>
    public bool hasFirstPurchaseBonus
    {
        get { return !saveData.iapPurchased.Values.Any(count => count > 0); }
    }

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    void Awake()
    {
        firstLaunch = !File.Exists(SavePath);
        if (firstLaunch)
        {
            saveData = new SaveData();
            SaveGameData();
        }
        else
        {
            saveData = JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(SavePath));
        }
    }

    public void SaveGameData()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Formatting.Indented));
    }

    public void AddZeni(int amount)
    {
        saveData.zeni += amount;
        SaveGameData();
    }

    public void AddDiamond(int amount)
    {
        saveData.diamond += amount;
        SaveGameData();
    }

    public void SpendDiamond(int amount)
    {
        saveData.diamond -= amount;
        SaveGameData();
    }

    /// <summary>
    /// True for a fighter that is free in the config or was unlocked.
    /// </summary>
    public bool IsUnlockCharacter(string name)
    {
        return ConfigDataManager.configFighter.records.Exists(record => record.name == name && record.unlock_price <= 0)
            || saveData.unlockedFighters.Contains(name);
    }

    public void UnlockNewCharacter(CurrencyType currency, int price, string name)
    {
        if (currency == CurrencyType.ZENIE)
        {
            saveData.zeni -= price;
        }
        else
        {
            saveData.diamond -= price;
        }
        saveData.UnlockNewCharacter(name);
        SaveGameData();
    }

    public void UpdateLoginReward(int day)
    {
        saveData.dayLogin = day;
        SaveGameData();
    }

    /// <summary>
    /// On a new day, clears the daily missions and the day's rewarded video count.
    /// </summary>
    public void CheckResetNewDay()
    {
        var today = DateTimeHelper.GetTimeNow().Date;
        if (saveData.dailyMissionDay != today)
        {
            saveData.dailyMissionDay = today;
            saveData.dailyMissions.Clear();
            saveData.rewardVideoView = 0;
            SaveGameData();
        }
    }

    public DailyTaskData GetDailyMission(int id)
    {
        DailyTaskData data;
        if (!saveData.dailyMissions.TryGetValue(id, out data))
        {
            data = new DailyTaskData();
            saveData.dailyMissions[id] = data;
        }
        return data;
    }

    public void UpdateDailyMission(int id, int number)
    {
        GetDailyMission(id).number += number;
        SaveGameData();
    }

    public void ClaimedDailyMission(int id)
    {
        GetDailyMission(id).isClaimed = true;
        SaveGameData();
    }

    public void UnlockAds()
    {
        saveData.isUnlockAds = true;
        SaveGameData();
    }
}
