/// <summary>
/// Static front end over SoundManager that keeps music and sound on/off flags in PlayerPrefs and in
/// public static fields, and loads clips by name from PrefabsManager bundles. Init has to run first
/// so the mute state in SoundManager matches the saved flags. Of the playback helpers, PlayEffect
/// and its wrappers respect SoundOn, while Play and PlaySFX do not check it.
/// </summary>
public static class SoundPlay
{
    public const string soundBundleName = "sound";
    public const string musicGameBundleName = "audio_game";
    public const string musicLobbyBundleName = "audio_lobby";

    private static SoundBgs lastBgs;

    /// <summary>
    /// Mirrors the saved "MusicOn" preference and is updated by SetMusic; SoundOn does the same for
    /// sound effects.
    /// </summary>
    public static bool MusicOn;

    public static bool SoundOn;

    public static void Init()
    {
        // A missing key reads as 1, so music and sound start on for a new install, and feeding the
        // flags back through the setters applies them to SoundManager.
        MusicOn = isMusicOn();
        SoundOn = isSoundOn();
        SetMusic(MusicOn);
        SetSound(SoundOn);
    }

    public static bool isMusicOn()
    {
        // Any stored value other than 1 counts as off.
        return UnityEngine.PlayerPrefs.GetInt("MusicOn", 1) == 1;

    }
    public static bool isSoundOn()
    {
        return UnityEngine.PlayerPrefs.GetInt("SoundOn", 1) == 1;

    }

    /// <summary>
    /// Writes the preference and changes SoundManager's mute in one step, so the field, the saved
    /// key and the mixer state stay in step.
    /// </summary>
    public static void SetMusic(bool on)
    {
        MusicOn = on;
        if (on)
        {
            UnityEngine.PlayerPrefs.SetInt("MusicOn", 1);
            SoundManager.MuteMusic(false);
        }
        else
        {
            UnityEngine.PlayerPrefs.SetInt("MusicOn", 0);
            SoundManager.MuteMusic(true);
        }
    }
    public static void SetSound(bool on)
    {
        SoundOn = on;
        if (on)
        {
            UnityEngine.PlayerPrefs.SetInt("SoundOn", 1);
            SoundManager.MuteSFX(false);
        }
        else
        {
            UnityEngine.PlayerPrefs.SetInt("SoundOn", 0);
            SoundManager.MuteSFX(true);
        }
    }

    public static void PlayEffect(SoundSFX sfx)
    {
        if (!SoundOn)
        {
            return;
        }
        // The enum member's name is used as both the clip name and the second name argument, so
        // each SoundSFX value must match a clip with that name.
        SoundManager.PlayCappedSFX(sfx.ToString(), sfx.ToString(), float.MaxValue, float.MaxValue, new UnityEngine.Vector3());
    }

    public static void Play(string clipName, string bundleName, bool looping = false)
    {
        // The clip is looked up by bundle and name on every call, and SoundOn is not checked here.
        UnityEngine.AudioClip clip = CommonSingleton<PrefabsManager>.Instance.GetSound(bundleName, clipName);
        SoundManager.Play(clip, looping, null);
    }

    public static UnityEngine.AudioSource PlaySFX(string clipName, string bundleName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, UnityEngine.Vector3 location = default(UnityEngine.Vector3))
    {
        UnityEngine.AudioClip clip = CommonSingleton<PrefabsManager>.Instance.GetSound(bundleName, clipName);
        return SoundManager.PlaySFX(clip, looping, delay, volume, pitch, location, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
    }

    public static UnityEngine.AudioSource PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, UnityEngine.Vector3 location = default(UnityEngine.Vector3))
    {
        // This overload takes its clips from the "sound" bundle.
        return PlaySFX(clipName, soundBundleName, looping, delay, volume, pitch, location);
    }

    public static void PlayBg(SoundBgs bgs)
    {
    }

    public static void Pause()
    {
        // Mutes music without changing MusicOn or the saved key, so a later SetMusic(MusicOn)
        // brings it back.
        SoundManager.MuteMusic(true);
    }
    public static void BgLast()
    {
        PlayBg(lastBgs);
    }
    public static void PlayGetEffect()
    {
        if (!SoundOn)
        {
            return;
        }
        // This and PlayQuestEffect both play box_open; the SoundOn check is repeated inside
        // PlayEffect.
        PlayEffect(SoundSFX.box_open);
    }
    public static void PlayButtonEffect()
    {
        if (!SoundOn)
        {
            return;
        }
        PlayEffect(SoundSFX.button);
    }
    public static void PlayQuestEffect()
    {
        if (!SoundOn)
        {
            return;
        }
        PlayEffect(SoundSFX.box_open);
    }
}
