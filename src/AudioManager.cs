using UnityEngine;

/// <summary>
/// Plays the music and the menu sounds, each clip array indexed by its enum.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] musicClips;
    public AudioClip[] soundClips;

    public void PlayMusic(MusicIndex music)
    {
        musicSource.clip = musicClips[(int) music];
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlaySound(MenuSoundIndex sound)
    {
        soundSource.PlayOneShot(soundClips[(int) sound]);
    }
}
