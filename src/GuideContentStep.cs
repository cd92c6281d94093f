/*
 * Button hook that passes a click on to GuideManager.NextBtnClickHandler.
 */
using UnityEngine;

public class GuideContentStep : MonoBehaviour
{
    public void ClickHandler()
    {
        MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
    }
}
