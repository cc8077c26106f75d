/*
 * Holds game-wide sound and music flags, a sound helper that respects the sounds flag, and bool
 * storage in PlayerPrefs as 1 or 0.
 */
using UnityEngine;

public class Game{
    public static int gamesCount;
    public static bool isGameStarted;
    public static bool sounds = true;
    public static bool music = true;

    /// <summary>
    /// Returns without touching the source when sounds is off. Otherwise it replaces the source's
    /// clip, volume and pitch and starts playback.
    /// </summary>
    public static void PlaySound(AudioSource source, AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        if (!sounds)
            return;
        source.volume = volume;
        source.pitch = pitch;
        source.clip = clip;
        source.Play();
    }

    public static void SetBool(string name, bool booleanValue)
    {
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }

    /// <summary>
    /// Any stored value other than 1 returns false, including a missing key, which reads as 0.
    /// </summary>
    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name) == 1;
    }
}
