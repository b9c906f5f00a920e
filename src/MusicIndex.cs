/// <summary>
/// Music tracks, indexing AudioManager.musicClips.
/// </summary>
public enum MusicIndex
{
    MAIN,
    ARCADE,
    PREPARE
}
