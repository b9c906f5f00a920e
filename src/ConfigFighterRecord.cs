public class ConfigFighterRecord
{
    public string name;
    /// <summary>
    /// File name of the fighter's pictures under Resources/UI/Intro, MenuAvatar and InGameAvatar.
    /// </summary>
    public string image;
    /// <summary>
    /// Zero for a fighter that is free from the start.
    /// </summary>
    public int unlock_price;
    public CurrencyType price_type;
}
