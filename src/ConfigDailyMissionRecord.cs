public class ConfigDailyMissionRecord
{
    public int id;
    public string desciption;
    public int reward;
    public CurrencyType reward_type;
    /// <summary>
    /// Count at which the mission can be claimed.
    /// </summary>
    public int target;
}
