using System.Collections.Generic;

/// <summary>
/// One config file: its records in file order.
/// </summary>
public class ConfigData<T>
{
    public List<T> records;
}
