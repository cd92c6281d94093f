/*
 * A fish block that shoots bubbles onto random board slots whenever a matched chip is destroyed
 * next to it, up to a count read from the level's BubbleGoal. The remaining count and the slots
 * with a bubble in flight are static, so every fish on the board draws from one shared pool. Each
 * shot reserves its target slot, animates a flying bubble for 1.1 seconds and then places a real
 * Bubble there. When the pool runs out, a BubbleFishDie event fires, and FishDie switches on a
 * child object and unsubscribes.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Solsalor.GameCore;

public class BubbleFishTriggerChip : IBlock , INeedToBeSetup , ILayered , ISortingLayer {

    /// <summary>
    /// Shared by all fish instances and reset by each Initialize, so the fish initialized last sets
    /// the pool.
    /// </summary>
    static int bubbleCount=1;
    /// <summary>
    /// Target slots whose bubble is still flying. They are left out of later picks, so two shots
    /// never aim at one slot.
    /// </summary>
    static List<Slot> bubbleTarget=new List<Slot>();

    public override void Initialize() {
        bubbleCount = 3;
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
        LevelGoalInfo goalInfo = SessionInfo.current.design.GetGoalInfo("BubbleGoal");
        // Without a BubbleGoal the pool defaults to 10; otherwise it takes the goal's count value.
        if (goalInfo == null) {
            bubbleCount = 10;
        } else {
            bubbleCount = goalInfo["count"].Int;
        }
        layer = 100;
        Debug.Log("===================llllllllllllllllllll");
        EventManager.Subscribe(EventManagerType.BubbleFishDie, FishDie);
    }
    public void sortingLayer(int _layer) {
        SpriteRenderer[] sprites = transform.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < sprites.Length; i++) {
            // Example: _layer 2 gives sorting orders 50, 51, 52 and so on, one per child renderer
            // in hierarchy order.
            sprites[i].sortingOrder = (_layer+3) * 10 + i;
        }
    }
    void FishDie(object obj) {
        transform.Find("Zhangyu/shenti/Yan02").gameObject.SetActive(true);
        Debug.Log("===================eeeeee");
        EventManager.Unsubscribe(EventManagerType.BubbleFishDie, FishDie);
    }
    public int destroyLayerReward {
        get {
            return 1;
        }
    }
    public override void OnKill() {
        EventManager.Unsubscribe(EventManagerType.BubbleFishDie, FishDie);
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }
    /// <summary>
    /// Always reads 4; any assignment, including those in Initialize and OnSetupByContentInfo,
    /// leaves it unchanged.
    /// </summary>
    public int layer {
        get {
            return 4;
        }
        set {
            
        }
    }
    public void OnChangeLayer(int layer) {
        SessionInfo.current.rule.LittleMatchCount = 0;
        GenerateBubble();
    }
    private void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching) {
            return;
        }
        if (content is IBomb) {
            return;
        }
        // Reacts only to matched, non-bomb chips within a four-side distance of 1 from the fish's
        // slot.
        if (content is IChip && this.slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            GenerateBubble();
        }
    }
    
    private void GenerateBubble() {
        if (bubbleCount <= 0) {
            return;
        }
        // Candidates are all active slots except those holding a block, those already carrying a
        // Bubble modifier and those already reserved. If none are left, no bubble is used up.
        List<Slot> list = new List<Slot>(Slot.allActive.Values);
        list.RemoveAll(x => {
            return (x.block) || x.GetModifier(t => t is Bubble) || bubbleTarget.Contains(x);
        });
        if (list.Count > 0) {
            bubbleCount--;
            Slot item = list.GetRandom();
            // The event fires as soon as the last bubble is taken, before that bubble has landed.
            if (bubbleCount <= 0) {
                EventManager.Fire(EventManagerType.BubbleFishDie);
            }
            bubbleTarget.Add(item);
            StartCoroutine(ShootBubble(item));
        }
    }

    private IEnumerator ShootBubble(Slot slotTarget) {
        SoundPlay.PlaySFX("fish_bubble");
        // Z02 is shown for the shot and hidden again when the bubble lands.
        transform.Find("Zhangyu/shenti/Z02").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        Bubble bubble = Content.Emit<Bubble>(null);
        bubble.transform.SetParent(slot.transform);
        SpriteRenderer[] spriteRen = bubble.GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < spriteRen.Length; i++) {
            // Raises the flying bubble's sprites to order 1000, well above the 50 that a placed
            // Bubble sets on itself.
            spriteRen[i].sortingOrder = 1000;
        }
        bubble.transform.localPosition = Vector3.zero;
        bubble.transform.DOMove(slotTarget.transform.position, 1.1f, false).OnComplete(() => {
            transform.Find("Zhangyu/shenti/Z02").gameObject.SetActive(false);
            // The reservation is released only on landing, which keeps the slot out of
            // GenerateBubble's candidates for the whole flight. The emitted copy is only a visual
            // and is killed once the real Bubble has been added.
            bubbleTarget.Remove(slotTarget);
            var newBubble = FieldAssistant.main.Add<Bubble>(slotTarget, ItemColor.Unknown);
            newBubble.transform.localPosition = Vector3.zero;
            bubble.Kill();
        });
    }
    public override bool CanItContainChip() {
        return false;
    }

    public int GetLayerCount() {
        return layer;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        layer = info["layer"].Int;
    }

    public void OnSetup(Slot slot) {
        // Mirrors the fish by negating its x scale when its sign asks it to face right.
        if (sign == "faceRight") {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
    public override void Setup(Slot slot) {
        base.Setup(slot);
        if (sign == "faceRight") {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
    private void OnDestroy() {
        Kill();
        EventManager.Unsubscribe(EventManagerType.BubbleFishDie, FishDie);
    }
}
