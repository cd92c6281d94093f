/*
 * Turns the cross bomb into a one-axis rocket. Start picks horizontal or vertical, keeps only the
 * left/right or top/bottom direction flags, and switches the icon and an optional marker object to
 * match. When the bomb finishes, PlayDestroyCompleteEffect reads the left flag set in Start to
 * decide whether to rotate the launch effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HorVCrossGrayBomb : CrossGrayBomb
{
    public Sprite[] icons;
    public GameObject HGameObject;
    public GameObject VGameObject;

    public new void Start()
    {
        bool mHori=true;

        if (string.IsNullOrEmpty(sign))
        {
            // Range(0, 100) returns 0..99, so only 51..99 count as horizontal, which is 49 of 100
            // draws.
            mHori = UnityEngine.Random.Range(0, 100) > 50;
        }
        else
        {
            // Any non-empty sign other than hRocketBomb gives a vertical rocket.
            mHori = sign=="hRocketBomb";
        }

        if (mHori)//横
        {
            this.top = false;
            this.topRight = false;
            this.right = true;
            this.bottomRight = false;
            this.bottom = false;
            this.bottomLeft = false;
            this.left = true;
            this.topLeft = false;
            this.IconRenderer.sprite = icons[0];

            if (HGameObject)
            {
                HGameObject.SetActive(true);
            }
        }
        else
        {
            this.top = true;
            this.topRight = false;
            this.right = false;
            this.bottomRight = false;
            this.bottom = true;
            this.bottomLeft = false;
            this.left = false;
            this.topLeft = false;
            this.IconRenderer.sprite = icons[1];

            if (VGameObject)
            {
                VGameObject.SetActive(true);
            }
        }
    }

    public override void OnCreateDestroyingEffect(IEffect effect)
    {
    }

    public override void PlayDestroyCompleteEffect(Slot slot)
    {
        if (destroyCompleteEffectName != null)
        {
            GameObject go=null;
            if (!left)
            {
                go = EffectManager.Instance().ShowFightOnceEffect("RocketLaunch-FX", 2.5f);
                // A vertical rocket (left is false) turns the effect 90 degrees on z.
                go.transform.Rotate(0, 0, 90);
            }
            else
            {
                go = EffectManager.Instance().ShowFightOnceEffect("RocketLaunch-FX", 2.5f);
            }
            TrailRenderer[] renders = go.GetComponentsInChildren<TrailRenderer>(true);

            go.transform.SetParent(slot.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            foreach (TrailRenderer r in renders)
            {
                // The trails are cleared after the effect moves onto the slot, so no streak is
                // drawn from where it spawned.
                r.Clear();
            }

            SoundPlay.PlaySFX("bonus_rocket", false, 0);

        }
    }

}
