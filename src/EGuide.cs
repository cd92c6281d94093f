/// <summary>
/// The guides of the in-level boosters, by guide id.
/// </summary>
public enum EGuide
{
    DisoBomb = 10,
    GrayBomb = 13,
    HorGrayBomb = 17,
    MegaBomb = 20
}
