/// <summary>
/// The currencies that rewards and fighter prices use.
/// </summary>
public enum CurrencyType
{
    ZENIE,
    DIAMOND
}
