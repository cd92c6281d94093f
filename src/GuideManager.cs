/*
 * Shows step-by-step tutorial prefabs under a canvas. A guide is identified by its type and a
 * level number, and each step's prefab is loaded under the name Guide + type + id + _ + step.
 * ShowGuide starts at step 0, and NextGuide or a slot click moves to the next step until no prefab
 * with that name exists. Showing an in-game guide records its level as finished in a saved int, so
 * later in-game guides for that level or earlier ones are skipped. DebugConfig.hideGuide turns
 * most entry points into no-ops.
 */
using System.Collections;
using Assets.Game.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using Solsalor.GameCore;

public class GuideManager : MonoSingleton<GuideManager>
{
    public Camera guideCamera;
    public Camera guideCamera2;
    /// <summary>
    /// 引导父物体
    /// </summary>
    public Transform canvas;
    /// <summary>
    /// 当前引导ID
    /// </summary>
    public int currentGuideID = 0;
    /// <summary>
    /// 当前引导步骤
    /// </summary>
    public int guideStep = 0;

    /// <summary>
    /// Set from the clicked slot when that click advances the guide to a next step.
    /// </summary>
    public int2 clickSlotPosition;

    /// <summary>
    /// 引导类型
    /// </summary>
    private GuideType currType;
    /// <summary>
    /// One past the level of the last in-game guide shown, mirrored to the saved GuideFinishLevel.
    /// </summary>
    private int finishLevel;

    GuideView guideView;

    string guidePrefabNamePrefix = "Guide";

    public override void Awake()
    {
        base.Awake();
        InitCanvas();
        finishLevel = CacheUtil.GetInt("GuideFinishLevel");
    }

    void InitCanvas()
    {
    }

    public void ShowGuide(GuideType type,int level)
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) return;
        // An in-game guide shows once: GuideFinishLevel is past every level whose guide was shown.
        if (type == GuideType.InGame && level < finishLevel) return;
        
        SetCameraDepth(type);

        currentGuideID = level;
        guideStep = 0;
        currType = type;
        // Example: type InGame at level 3 and step 0 gives the name GuideInGame3_0; a missing
        // prefab means this level has no guide and nothing is cleared.
        string guidePrefabName = guidePrefabNamePrefix  + type +currentGuideID+"_"+guideStep;
        GameObject go = CreateGuidePrefab(guidePrefabName);
        if (go == null)
        {
            return;
        }

        // Clearing here also saves the finish level, because currType is already set. Showing
        // in-game level 3 saves 4.
        ClearGuideUI();
        go.transform.SetParent(canvas, false);
        // At the listed levels the prefab keeps its own position; at every other level it is
        // placed 44 units above FieldArea's position.
        if (level == 0 || level == 7 || level == 10 || level == 12 || level == 13 || level == 17 || level == 20)
        { }
        else
        {
             go.transform.localPosition = FieldArea.position + new Vector2(0, 44);
        }
        guideView = go.transform.GetComponent<GuideView>();
        SetRectTransform(go);
    }

    public void ShowExcavateTreasureGuide(string prefabName)
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) return;
        GameObject go = CreateGuidePrefab(prefabName);
        if (go == null)
        {
            return;
        }
        ClearGuideUI();
        go.transform.SetParent(canvas, false);
        go.transform.Reset();
        guideView = go.transform.GetComponent<GuideView>();
    }

    public void ClearGuideUI()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every child is removed.
        for (int i = 0; i < canvas.childCount; i++)
        {
            var child = canvas.GetChild(i).gameObject;
            Destroy(child);
        }

        //新手引导完成，记录关卡
        if (currType == GuideType.InGame)
        {
            finishLevel = currentGuideID+1;
            CacheUtil.SaveInt("GuideFinishLevel", finishLevel);
        }
    }
    //隐藏，返回隐藏所需时间
    float HideGuide()
    {
        // The hide animation plays only when exactly one guide is showing, and the caller then
        // waits 0.1 seconds; otherwise it waits 0.
        if (canvas.childCount == 1)
        {
            var animators = canvas.GetComponentsInChildren<Animator>();
            foreach (var animator in animators)
            {
                animator.Play("GuideHide");
            }
            return 0.1f;
        }
        return 0;
    }

    GameObject CreateGuidePrefab(string guidePrefabName)
    {
        GameObject guidePrefab = CommonSingleton<PrefabsManager>.Instance.GetPrefab("guide", guidePrefabName);
        if (guidePrefab == null)
        {
            return null;
        }
        return Instantiate(guidePrefab);
    }

    /// <summary>
    /// 下一步引导
    /// </summary>
    public IEnumerator NextGuide()
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) yield break;
        if (guideView!=null)
        {
            // The current view is told its step ended before ClearGuideUI destroys its object.
            guideView.guideEnd();
            guideView = null;
        }
        float hideTime = HideGuide();
        yield return new WaitForSeconds(hideTime);
        ClearGuideUI();
        ++guideStep;
        yield return new WaitForSeconds(0.2f);
        string guidePrefabName = guidePrefabNamePrefix +currType+currentGuideID +"_"+ guideStep;
        GameObject guideUI = CreateGuidePrefab(guidePrefabName);
        // With no prefab for the new step, the guide stays cleared while guideStep keeps its
        // advanced value.
        if (guideUI == null)
        {
            yield break;
        }

        guideUI.transform.SetParent(canvas, false);
        guideUI.transform.localPosition = FieldArea.position + new Vector2(0, 44);
        guideView = guideUI.transform.GetComponent<GuideView>();
        SetRectTransform(guideUI);
    }
    public void NextBtnClickHandler()
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) return;

        StartCoroutine(NextGuide());
    }

    /// <summary>
    /// 点击某个slot格子时检查是否需要拖引导。
    /// </summary>
    public void ChectFightSlotClickGuide(Slot slot)
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) return;

        // Looks ahead one step. If a prefab exists for guideStep+1, the click records the slot and
        // advances the guide. Otherwise, if a step is showing, that step is hidden and guideStep
        // still advances, so the next lookup targets the following step.
        string guidePrefabName = guidePrefabNamePrefix + currType + currentGuideID + "_" + (guideStep+1);
        GameObject guidePrefab = CommonSingleton<PrefabsManager>.Instance.GetPrefab("guide", guidePrefabName);
        if (guidePrefab != null)
        {
            clickSlotPosition = slot.position;
            StartCoroutine(NextGuide());
        }else if (canvas.childCount>0)
        {
            StartCoroutine(SlotClick());
        }
    }

    IEnumerator SlotClick()
    {
        float hideTime = HideGuide();
        yield return new WaitForSeconds(hideTime);

        ClearGuideUI();
        ++guideStep;
    }

    void SetRectTransform(GameObject go)
    {
    }
    /// <summary>
    /// 显示对话框
    /// </summary>
    public void ShowDialog(int startId, int endId)
    {
        if (MonoSingleton<DebugConfig>.Instance.hideGuide) return;
        ClearGuideUI();
    }

    public void ShowOtherGuide(string name)
    {
        GameObject go = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("guide", name));
        go.transform.SetParent(canvas, false);
    }
    public void ShowOtherGuide(string name,Transform parent)
    {
        GameObject go = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("guide", name));
        go.transform.SetParent(parent, false);
        // Places the guide 80 units above the parent's origin.
        go.transform.localPosition = new Vector3(0, 80, 0);
    }

    public void SetCameraDepth(GuideType type)
    {
        // In-game guides use depth 7 and all others use 20; a camera with a higher depth draws
        // over cameras with a lower one.
        if (type==GuideType.InGame)
        {
            guideCamera.depth = 7;
        }
        else
        {
            guideCamera.depth = 20;
        }
    }

}
