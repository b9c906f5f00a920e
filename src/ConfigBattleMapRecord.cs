/// <summary>
/// A battle map config record, holding only the map name.
/// </summary>
public class ConfigBattleMapRecord
{
    public string name;
}
