/// <summary>
/// The game modes that the mode select screen stores.
/// </summary>
public enum GameMode
{
    ARCADE,
    VERSUS,
    SURVIVAL,
    BOSS_BATTLE
}
