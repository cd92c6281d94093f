/// <summary>
/// Lists hit causes; Unknown is 0, so an unset HitReason reads Unknown.
/// </summary>
public enum HitReason
{
    Unknown,
    Matching,
    BombExplosion,
    GrayBombExplosion,
    Reaction,
    Booster
}
