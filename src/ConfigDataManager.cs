using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Game data read from Resources/Config: the fighters, the battle maps and the daily missions.
/// </summary>
public static class ConfigDataManager
{
    public static ConfigData<ConfigFighterRecord> configFighter = Load<ConfigFighterRecord>("Config/fighter");
    public static ConfigData<ConfigBattleMapRecord> configBattleMap = Load<ConfigBattleMapRecord>("Config/battle_map");
    public static ConfigData<ConfigDailyMissionRecord> configDailyMission = Load<ConfigDailyMissionRecord>("Config/daily_mission");

    private static ConfigData<T> Load<T>(string path)
    {
        return JsonConvert.DeserializeObject<ConfigData<T>>(Resources.Load<TextAsset>(path).text);
    }
}
