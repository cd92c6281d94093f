/// <summary>
/// Plain data for one box, saved as a JSON list by MUserInfo.SaveBoxInfo.
/// </summary>
public class MBox {
	public enum MBoxType{
		None,
		CuprumBox,
		GoldBox,
		DiamondBox
	}
	public MBoxType type;
	public int startTime;
	public int timeConsuming;
	public int valid;
	public int id;

    public MBox(int id)
    {
        this.id = id;
    }
}
