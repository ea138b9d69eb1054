using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that plays the game's sounds, one AudioSource a sound in the order of SoundList.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public List<AudioSource> Sounds = new List<AudioSource>();

    public enum SoundList
    {
        MenuMusic
    }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    public void PlaySound(SoundList Sound, int Volume)
    {
        Sounds[(int)Sound].volume = Volume;
        Sounds[(int)Sound].Play();
    }

    public void PauseSound(SoundList Sound)
    {
        Sounds[(int)Sound].Pause();
    }

    public void UnPauseSound(SoundList Sound)
    {
        Sounds[(int)Sound].UnPause();
    }
}
