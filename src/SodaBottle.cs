/*
 * Implements a five-layer block with a size-2 footprint, where each layer is a coloured can that
 * is removed when a matched chip of that colour is destroyed next to the block. OnContentDestroyed
 * listens to the project-wide prepare-to-destroy event, records the chip's colour in
 * destoryContentColor and hits the slot. OnChangeLayer later reads that colour to hide the
 * matching can, play a tinted effect and drop the colour from layerColors. isHit and privBombs
 * allow one colour or plain hit per reaction pass and one hit per bomb or booster source, and
 * SodaReaction clears both. Initialize must run before any layer change, because it caches the
 * five shake animators.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Solsalor.GameCore;
using UnityEngine;

public class SodaBottle : IBlock, ILayered, IDestroyable, INeedToBeSetup,IBigSize
{
    /// <summary>
    /// Cans indexed by colour as OnChangeLayer uses them: 0 red, 1 green, 2 blue, 3 yellow, 4
    /// purple. GetLayerCount returns this array's length, not the current layer.
    /// </summary>
    public GameObject[] layerObjects;
    /// <summary>
    /// Set by the first colour hit or plain hit. While it is true, further matched neighbours and
    /// hits without a source are ignored until SodaReaction clears it.
    /// </summary>
    public bool isHit;
    internal int _size = 2;
    /// <summary>
    /// Colours of cans still standing. OnChangeLayer removes each colour once its can is hidden, so
    /// no colour triggers a hit twice.
    /// </summary>
    private List<ItemColor> layerColors = new List<ItemColor> {ItemColor.Red, ItemColor.Green, ItemColor.Blue, ItemColor.Yellow, ItemColor.Purple};
    /// <summary>
    /// Unknown means no colour has been recorded, which sends OnChangeLayer into its random-colour
    /// case.
    /// </summary>
    private ItemColor _destoryContentColor = ItemColor.Unknown;

    private Animator shakeAnimator1;
    private Animator shakeAnimator2;
    private Animator shakeAnimator3;
    private Animator shakeAnimator4;
    private Animator shakeAnimator5;

    /// <summary>
    /// Bomb or booster sources that have already hit this pass. A listed source deals no further
    /// hits until SodaReaction clears the list.
    /// </summary>
    public List<ILiveContent> privBombs = new List<ILiveContent>();

    public override bool CanItContainChip()
    {
        return false;
    }

    public override void Initialize()
    {
        base.Initialize();
        // OnKill removes this listener; otherwise a killed bottle would keep reacting to matches.
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
        shakeAnimator1 = transform.Find("Icon/layers/can1/ObstacleSoda-02").GetComponent<Animator>();
        var animEnd1 = transform.Find("Icon/layers/can1/ObstacleSoda-02").GetComponent<AnimEnd>();
        // Both end callbacks of every can's animation reset the move parameter of all five cans to
        // 0, which stops the shake started in OnChangeLayer.
        animEnd1.Action0 = () => { SetPlayShakeCancel(); };
        animEnd1.Action1 = () => { SetPlayShakeCancel(); };

        shakeAnimator2 = transform.Find("Icon/layers/can2/ObstacleSoda-02").GetComponent<Animator>();
        var animEnd2 = transform.Find("Icon/layers/can2/ObstacleSoda-02").GetComponent<AnimEnd>();
        animEnd2.Action0 = () => { SetPlayShakeCancel(); };
        animEnd2.Action1 = () => { SetPlayShakeCancel(); };

        shakeAnimator3 = transform.Find("Icon/layers/can3/ObstacleSoda-02").GetComponent<Animator>();
        var animEnd3 = transform.Find("Icon/layers/can3/ObstacleSoda-02").GetComponent<AnimEnd>();
        animEnd3.Action0 = () => { SetPlayShakeCancel(); };
        animEnd3.Action1 = () => { SetPlayShakeCancel(); };

        shakeAnimator4 = transform.Find("Icon/layers/can4/ObstacleSoda-02").GetComponent<Animator>();
        var animEnd4 = transform.Find("Icon/layers/can4/ObstacleSoda-02").GetComponent<AnimEnd>();
        animEnd4.Action0 = () => { SetPlayShakeCancel(); };
        animEnd4.Action1 = () => { SetPlayShakeCancel(); };

        shakeAnimator5 = transform.Find("Icon/layers/can5/ObstacleSoda-02").GetComponent<Animator>();
        var animEnd5 = transform.Find("Icon/layers/can5/ObstacleSoda-02").GetComponent<AnimEnd>();
        animEnd5.Action0 = () => { SetPlayShakeCancel(); };
        animEnd5.Action1 = () => { SetPlayShakeCancel(); };
    }

    private void SetPlayShakeCancel()
    {
        shakeAnimator1.SetInteger("move", 0);
        shakeAnimator2.SetInteger("move", 0);
        shakeAnimator3.SetInteger("move", 0);
        shakeAnimator4.SetInteger("move", 0);
        shakeAnimator5.SetInteger("move", 0);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    private void OnContentDestroyed(ISlotContent content)
    {
       
        // Only matched, non-bomb content is considered here.
        if (content.hitReason != HitReason.Matching) return;
        if (content is IBomb) return;
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1 && content is IColored)
        {
            var colored = (content as IColored).color;
            // The chip's colour must still have a standing can. A colour whose can is gone does
            // nothing, and neither does any chip once isHit is set.
            if (layerColors.Contains(colored) && isHit == false)
            {
                // The colour is stored before the hit so that OnChangeLayer can read it.
                destoryContentColor = (content as IColored).color;
                slot.HitAndScore(HitReason.Unknown);
                isHit = true;
            }
        }
        // The same test is repeated for each colony slot, so a chip next to any covered slot can
        // trigger the hit. Even if several slots are adjacent, isHit keeps it to a single hit.
        foreach (var c in slot.Colonies)
        {
            if (content is IChip && c.position.FourSideDistanceTo(content.slot.position) <= 1 && content is IColored)
            {
                var colored = (content as IColored).color;
                if (layerColors.Contains(colored) && isHit == false)
                {
                    destoryContentColor = (content as IColored).color;
                    slot.HitAndScore(HitReason.Unknown);
                    isHit = true;
                }
            }
        }
    }

    public int GetSize()
    {
        return _size;
    }

    /// <summary>
    /// Starts at 5 in both setup paths.
    /// </summary>
    public int layer { get; set; }

    public int GetLayerCount()
    {
        return layerObjects.Length;
    }

    public int destroyReward => 3;

    public int destroyLayerReward => 1;

    public ItemColor destoryContentColor
    {
        get { return _destoryContentColor;}
        set { _destoryContentColor = value; }
    }

    /// <summary>
    /// With a source, only a bomb explosion or booster from a source not yet in privBombs gets
    /// through. For example, two hits from the same bomb give one hit and then 0. Without a source,
    /// only the first hit before isHit is set counts.
    /// </summary>
    public override int Hit(HitReason hitReason, ILiveContent from = null)
    {
        if (from != null)
        {
            if(hitReason == HitReason.BombExplosion && from != null && !privBombs.Contains(from))
            {
                privBombs.Add(from);
                return base.Hit(hitReason);
            }
            else if(hitReason == HitReason.Booster && from != null && !privBombs.Contains(from))
            {
                privBombs.Add(from);
                return base.Hit(hitReason);
            }
            else
            {
                return 0;
            }
        }
        if (isHit == false)
        {
            isHit = true;
            return base.Hit(hitReason);
        }

        return 0;

    }
    
    public void OnChangeLayer(int layer)
    {
        // Every layer change resets the session rule's LittleMatchCount to 0.
        SessionInfo.current.rule.LittleMatchCount = 0;
        // Random.Range with int bounds returns 0 to 9. A roll of 6 to 9 (four in ten) sets move to
        // 1, and a roll of 0 to 5 sets it to -1.
        float roll1 = Random.Range(0, 10);
        float roll2 = Random.Range(0, 10);
        float roll3 = Random.Range(0, 10);
        float roll4 = Random.Range(0, 10);
        float roll5 = Random.Range(0, 10);
        shakeAnimator1.SetInteger("move", roll1 > 5 ? 1 : -1);
        shakeAnimator2.SetInteger("move", roll2 > 5 ? 1 : -1);
        shakeAnimator3.SetInteger("move", roll3 > 5 ? 1 : -1);
        shakeAnimator4.SetInteger("move", roll4 > 5 ? 1 : -1);
        shakeAnimator5.SetInteger("move", roll5 > 5 ? 1 : -1);
        GameObject effectObj = null;
        // The recorded colour chooses which can to hide and which tinted child of the shared
        // disappear effect to enable. The effect is parented to the slot and placed on that can.
        switch (destoryContentColor)
        {
            case ItemColor.Red:
                layerObjects[0].SetActive(false);
                effectObj  = EffectManager.Instance().ShowFightOnceEffect("ObstacleSodaDisappear-FX", 1.5f);
                effectObj.transform.SetParent(slot.transform);
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.Find("ObstacleSodaDisappear-red").gameObject.SetActive(true);
                effectObj.transform.position = layerObjects[0].transform.position;
                break;
            case ItemColor.Green:
                layerObjects[1].SetActive(false);
                effectObj  = EffectManager.Instance().ShowFightOnceEffect("ObstacleSodaDisappear-FX", 1.5f);
                effectObj.transform.SetParent(slot.transform);
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.Find("ObstacleSodaDisappear-green").gameObject.SetActive(true);
                effectObj.transform.position = layerObjects[1].transform.position;
                break;
            case ItemColor.Blue:
                layerObjects[2].SetActive(false);
                effectObj  = EffectManager.Instance().ShowFightOnceEffect("ObstacleSodaDisappear-FX", 1.5f);
                effectObj.transform.SetParent(slot.transform);
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.Find("ObstacleSodaDisappear-blue").gameObject.SetActive(true);
                effectObj.transform.position = layerObjects[2].transform.position;
                break;
            case ItemColor.Yellow:
                layerObjects[3].SetActive(false);
                effectObj  = EffectManager.Instance().ShowFightOnceEffect("ObstacleSodaDisappear-FX", 1.5f);
                effectObj.transform.SetParent(slot.transform);
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.Find("ObstacleSodaDisappear-yellow").gameObject.SetActive(true);
                effectObj.transform.position = layerObjects[3].transform.position;
                break;
            case ItemColor.Purple:
                layerObjects[4].SetActive(false);
                effectObj  = EffectManager.Instance().ShowFightOnceEffect("ObstacleSodaDisappear-FX", 1.5f);
                effectObj.transform.SetParent(slot.transform);
                effectObj.transform.localScale = Vector3.one;
                effectObj.transform.Find("ObstacleSodaDisappear-purple").gameObject.SetActive(true);
                effectObj.transform.position = layerObjects[4].transform.position;
                break;
            default:
                // No colour is recorded after a bomb, booster or plain hit. In that case a random
                // remaining colour is chosen and the method reruns, so the shake rolls and the
                // LittleMatchCount reset happen again.
                destoryContentColor = layerColors[Random.Range(0, layerColors.Count)];
                OnChangeLayer(layer);
                return;
        }
        
        // Removing the colour stops later matches of that colour from hitting. Resetting to
        // Unknown sends the next colourless hit to the random case.
        layerColors.Remove(destoryContentColor);
        destoryContentColor = ItemColor.Unknown;
        if (layer > 0)
        {
            // While layers remain, the bottle raises the prepare-to-destroy event with itself as
            // content. At layer 0 it does not.
            Project.onSlotContentPrepareToDestroy.Invoke(this);
        }
    }

    public IEnumerator Destroying()
    {
        // Removes the last can through the layer-0 path, so no event is raised, then adds an end
        // effect at the second can's position.
        OnChangeLayer(0);
        var effect = EffectManager.Instance().ShowFightOnceEffect("ObstaclePineapple-End-FX", 1.5f);
        effect.transform.SetParent(this.slot.transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.position = layerObjects[1].transform.position;
        yield break;
    }

    public void OnSetup(Slot slot)
    {
        layer = 5;
        transform.SetParent(slot.transform);

        // Shifts the bottle half a slot_offset along x and minus half along y from the slot
        // origin, so it sits off the slot centre.
        transform.localPosition = new Vector3(MonoBehaviourAssistant<Project>.main.slot_offset / 2, -MonoBehaviourAssistant<Project>.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;

        this.slot = slot;

        slot.AttachContent(this);

        // All cans are shown, which matches the starting layer of 5.
        for (int i = 0; i < layerObjects.Length; i++)
        {
            layerObjects[i].SetActive(true);
        }
    }
    public void Setup(Slot slot)
    {
        OnSetup(slot);
    }
    /// <summary>
    /// Repeats OnSetup's steps without reading info, so every bottle starts with five layers.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = 5;
        transform.SetParent(slot.transform);

        transform.localPosition = new Vector3(MonoBehaviourAssistant<Project>.main.slot_offset / 2, -MonoBehaviourAssistant<Project>.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;

        this.slot = slot;

        slot.AttachContent(this);
        for (int i = 0; i < layerObjects.Length; i++)
        {
            layerObjects[i].SetActive(true);
        }
    }
}
