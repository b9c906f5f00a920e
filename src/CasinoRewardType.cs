/// <summary>
/// Casino prizes; CasinoView indexes its reward sprites by the first two values.
/// </summary>
public enum CasinoRewardType
{
    ZENIE = 0,
    DIAMOND = 1,
    FIGHTER
}
