/*
 * Base guide view: Awake sets guide camera depths 18 and 98, and guideEnd resets the main camera
 * ranking if one exists.
 */
using UnityEngine;

public class GuideView : MonoBehaviour
{
    public virtual void Awake()
    {
        MonoSingleton<GuideManager>.Instance.guideCamera.depth = 18;
        MonoSingleton<GuideManager>.Instance.guideCamera2.depth = 98;
    }
    public virtual void guideEnd()
    {
        if (GameCamera.main != null) {
            GameCamera.main.ResetRank();
        }
    }
}
