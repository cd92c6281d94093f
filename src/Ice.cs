using System.Collections;
using UnityEngine;

/// <summary>
/// Ice over a slot's chip, laid by IceReaction: the chip stays, frozen, until a matched chip
/// beside it breaks the ice.
/// </summary>
public class Ice : IBlock, IDestroyable
{
    /// <summary>
    /// Some ice was hit this move, so IceReaction does not spread it. Each move starts it anew.
    /// </summary>
    public static bool crushed;

    public int destroyReward
    {
        get { return 1; }
    }

    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    void OnContentDestroyed(ISlotContent content)
    {
        if (destroying || content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is StoneChip || content is IBomb) return;
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore(HitReason.Unknown);
    }

    public override int Hit(HitReason reason, ILiveContent from = null)
    {
        crushed = true;
        return base.Hit(reason, from);
    }

    public IEnumerator Destroying()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        SoundPlay.PlaySFX("iceBreak1");
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleIce-FX", 1.5f);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        yield break;
    }
}
