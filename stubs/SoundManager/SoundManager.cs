// Stand-in for the audio package's SoundManager (global static class behind SoundPlay): keeps the
// music clip and the mute flags; plays nothing.
using System;
using UnityEngine;

public static class SoundManager
{
    public static AudioClip Music { get; private set; }

    public static bool MusicLooping { get; private set; }

    public static bool MusicMuted { get; private set; }

    public static bool SFXMuted { get; private set; }

    public static void MuteMusic(bool mute)
    {
        MusicMuted = mute;
    }

    public static void MuteSFX(bool mute)
    {
        SFXMuted = mute;
    }

    public static void Play(AudioClip clip, bool repeat, Action runOnEndFunction)
    {
        Music = clip;
        MusicLooping = repeat;
    }

    public static void PlayCappedSFX(string clipName, string cappedID, float volume, float pitch, Vector3 location)
    {
    }

    /// <summary>
    /// Returns null: nothing plays, and no caller uses the source.
    /// </summary>
    public static AudioSource PlaySFX(AudioClip clip, bool looping, float delay, float volume, float pitch, Vector3 location, Action runOnEndFunction, SoundDuckingSetting duckingSetting, float duckVolume, float unduckDuration)
    {
        return null;
    }

    public static void StopSFX()
    {
    }
}
