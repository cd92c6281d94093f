/// <summary>
/// Ducking options run from DoNotDuck (0) up to DuckAll (3).
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck,
    OnlyDuckSFX,
    OnlyDuckMusic,
    DuckAll
}
