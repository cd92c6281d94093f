/*
 * Runs a layered balloon chip that is hit when a neighbouring chip is destroyed by a match. It
 * subscribes to the slot-content destroy event in Initialize and unsubscribes in OnKill. Its
 * layers are shown through layerObjects, with the top remaining layer's object as the only visible
 * one.
 */
using UnityEngine;
using Solsalor.Audio;
using Solsalor.GameCore;

public class BalloonChip : IChip, ILayered, IDestroyable, INeedToBeSetup, IGeneratedWithProbability, IGenerated {

    public GameObject[] layerObjects;

    public override void Initialize() {
        base.Initialize();
        // Paired with the RemoveListener in OnKill, so a killed balloon stops reacting to other
        // chips.
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public int destroyReward { get { return 1; } }

    public System.Collections.IEnumerator Destroying() {
        sound.Play("Destroying");
        OnChangeLayer(0);
        yield break;
    }

    void OnChipDestroyed(ISlotContent content) {
        if (destroying) return;
        if (content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is StoneChip) return; //  Чтобы камень в мешке по соседству сам рушился
        if (content is IBomb) return;
        if (slot == null || slot.cage != null)
            return; //если шар в покинутой клетке, то мы не хотим его уничтожать
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            // The hit uses HitReason.Unknown, and balloons ignore anything that is not a Matching
            // hit, so this hit does not trigger other balloons.
            slot.HitAndScore(HitReason.Unknown);
        }
    }
    #region Layers
    public int GetLayerCount() {
        return layer;
    }
    public int layer { get; set; }

    public void OnChangeLayer(int layer) {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("G_monsterbroken");
        if (layer == 0) {
            var effect = EffectManager.Instance().ShowFightOnceEffect("ObstacleBall-FX", 1.25f);
            effect.transform.SetParent(slot.transform);
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
        }
        // Example with three objects and a new layer of 1: at i=2 it shows [1] and destroys [2],
        // then at i=1 it shows [0] and destroys [1], which leaves [0] visible.
        for (var i = layerObjects.Length - 1; i >= layer; i--)
            if (layerObjects[i]) {
                if (i - 1 >= 0)
                    layerObjects[i - 1].SetActive(true);
                Destroy(layerObjects[i]);
            }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        // Layer is clamped to at least 1. Example with three objects and layer 2: it destroys [2],
        // then hides [0], which leaves [1] visible.
        layer = info["layer"].Int;
        if (layer < 1)
            layer = 1;
        for (var i = layerObjects.Length - 1; i >= layer; i--)
            if (layerObjects[i]) {
                Destroy(layerObjects[i]);
            }
        if (layerObjects.Length > 1) {
            for (var i = 0; i < layer - 1; i++) {
                layerObjects[i].SetActive(false);
            }
        }
    }

    public int destroyLayerReward { get { return 1; } }

    #endregion
    public void OnSetup(Slot slot) {

    }
}
