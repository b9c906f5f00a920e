/// <summary>
/// Menu sounds, indexing AudioManager.soundClips.
/// </summary>
public enum MenuSoundIndex
{
    CLICK,
    BACK,
    CHOOSE
}
