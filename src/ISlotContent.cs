using System.Collections;
using Solsalor.Audio;
using UnityEngine;

/// <summary>
/// Content that sits in a slot: a chip, block, cage or modifier.
/// </summary>
public abstract class ISlotContent : ILiveContent
{
    public Slot slot { get; set; }
    public HitReason hitReason { get; set; }
    public bool destroying { get; protected set; }
    public string sign;
    public SpriteRenderer IconRenderer { get; set; }
    public ContentAnimator animator;
    public ContentSound sound;

    public override bool isActiveContent
    {
        get { return base.isActiveContent && !destroying && slot != null; }
    }

    public override void Initialize()
    {
        base.Initialize();
        animator = new ContentAnimator(this);
        sound = new ContentSound();
    }

    public virtual void Setup(Slot slot)
    {
        this.slot = slot;
    }

    public virtual bool CanItContainChip()
    {
        return true;
    }

    /// <summary>
    /// A layered content loses one layer; otherwise it is destroyed: the prepare-to-destroy event
    /// goes out (destroying and hitReason already set), then Destroying runs, then the content
    /// leaves its slot. Returns the score.
    /// </summary>
    public virtual int Hit(HitReason reason, ILiveContent from = null)
    {
        IDestroyable destroyable = this as IDestroyable;
        if (destroying || destroyable == null)
        {
            return 0;
        }
        ILayered layered = this as ILayered;
        if (layered != null && layered.layer > 1)
        {
            layered.layer--;
            layered.OnChangeLayer(layered.layer);
            return layered.destroyLayerReward;
        }
        hitReason = reason;
        destroying = true;
        Project.onSlotContentPrepareToDestroy.Invoke(this);
        StartCoroutine(DestroyingAndKill(destroyable));
        return destroyable.destroyReward;
    }

    IEnumerator DestroyingAndKill(IDestroyable destroyable)
    {
        yield return destroyable.Destroying();
        if (slot)
        {
            slot.DetachContent(this);
        }
        Kill();
    }

    /// <summary>
    /// Gives the content a new colour and redraws its sprites.
    /// </summary>
    public static void Repaint(ISlotContent content, ItemColor color)
    {
        ((IColored)content).color = color;
        foreach (SpriteHelper helper in content.GetComponentsInChildren<SpriteHelper>(true))
        {
            helper.SetTeture(null);
        }
    }
}
