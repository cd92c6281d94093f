using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goal in the level header: its icon and the amount left.
/// </summary>
public class TargetCounter : MonoBehaviour
{
    public Image icon;
    public Text count;

    public void SetIcon(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    public void SetCount(int left)
    {
        count.text = left.ToString();
    }
}
