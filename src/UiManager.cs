/*
 * Singleton that owns a popup stack, cached full-screen panels, tip messages and the loading
 * overlay fade. Pop hides the current top popup, builds the new one from a prefab under the Pop
 * container and pushes it. CloseTop destroys the top popup and reactivates the one below it, and
 * Update hides the dark background once the stack is empty. Panels are cached per Panel value, and
 * only one is shown at a time. Awake runs InitCanvas, which fills the child transforms every other
 * method relies on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// ui层级管理器
/// </summary>
public class UiManager : MonoSingleton<UiManager> {

	public const string PrefabBundleName = "publicpanel";
	public const string SpriteBundleName = "publictexture";
	public const string ShopCoinBundleName = "shopcoinicon";

    public static float CanvasW = 720;
    public static float CanvasH = 1280;
    /// <summary>
    /// Length in seconds of each loading-tip fade; the coroutines also wait this long.
    /// </summary>
    public static float FadeTime = 0.3f;

    private Transform PopContainer;
    private Transform DarkBg;
    private Transform Tips;
    private Transform LoadingTip;

    private bool _acting = false;
    private bool _showwing = false;
	
	private object argp;

	private TipMessage message;

	private TipMessage customMessage;
    /// <summary>
    /// 栈形式的数据结构  =》list  先进后出
    /// </summary>
    List<PopBase> PopBaseList = new List<PopBase>();

    /// <summary>
    /// Panel面板容器
    /// </summary>
    Dictionary<Panel, UIPanelBase> panelDictionary = new Dictionary<Panel, UIPanelBase>();

    public override void Awake(){
        base.Awake();
        InitCanvas();
    }

    protected void Start () {

    }

    void InitCanvas()
    {
        // Transform.Find returns null for a missing path, which shows up later as a null reference
        // when the field is used.
        DarkBg = transform.Find("GameObject/DarkBg");
        PopContainer = transform.Find("Pop");
        Tips = transform.Find("Tips");
        LoadingTip = transform.Find("LoadingTip");

    }

    /// <summary>
    /// The previous top is only deactivated, not destroyed, so CloseTop can bring it back; arg is
    /// passed to the new popup's Show.
    /// </summary>
    public void Pop(Pop pop,string bundleName = PrefabBundleName, object arg = null)
	{
        if (PopBaseList.Count > 0) {
            PopBaseList[PopBaseList.Count-1].Hide();
        }
        PopBase popBase = CreatePop(pop, bundleName);
        PopBaseList.Add(popBase);
		popBase.Show(arg);
        DarkBg.gameObject.SetActive(true);
	}

    public void CloseTop() {
        if (PopBaseList.Count > 0)
        {
            PopBase top = PopBaseList[PopBaseList.Count - 1];
            // The popup leaves the list before OnClose runs, and the base OnClose destroys it.
            PopBaseList.RemoveAt(PopBaseList.Count-1);
            top.OnClose();
        }
        // The new top was hidden when it was covered, so it is reactivated and then told it is
        // back.
        if (PopBaseList.Count > 0) {
            PopBase top = PopBaseList[PopBaseList.Count - 1];
            top.transform.gameObject.SetActive(true);
            top.OnResume();
        }
    }

    /// <summary>
    /// 清空弹窗栈
    /// </summary>
    public void ClearPop() {
        while (PopBaseList.Count > 0) {
            CloseTop();
        }
    }

    private PopBase CreatePop(Pop _pop, string bundleName)
    {
        string popStr = _pop.ToString ();
		GameObject prefab = null;
		// The popup's enum name is used as the prefab name; the prefab root needs a PopBase
		// component, or the method returns null.
		prefab = CommonSingleton<PrefabsManager> .Instance.GetPrefab(bundleName, popStr);
        GameObject obj = Instantiate(prefab);        
        obj.transform.SetParent(PopContainer, false);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
        return obj.GetComponent<PopBase>();
    }

    public void ShowMessage(string str){
        // One TipMessage is created on first use and reused for every later message.
        if (message == null)
        {
            var obj = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab(PrefabBundleName,"TipMessage"));
            obj.transform.SetParent(Tips);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            message = obj.GetComponent<TipMessage>();
        }
        message.setTip(str);

    }

	public void ShowCustomMessage(string prefabName, string str,Transform anchor, Vector3 offset){

		// Created only once, so prefabName matters only on the first call; later calls reuse that
		// object whatever name they pass.
		if (customMessage == null)
		{
			var obj = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab(PrefabBundleName,prefabName));
			obj.transform.SetParent(Tips);
			obj.transform.localScale = Vector3.one;
			customMessage = obj.GetComponent<TipMessage>();
		}
		customMessage.transform.position = anchor.position;
		// Placed at the anchor's world position, then shifted by offset in local space.
		customMessage.transform.localPosition += offset;
		customMessage.setTip(str);
	}

    public void ShowPanel(Panel _panel, object arg = null)
    {
        // Every cached panel gets OnExit first, so only the requested panel stays visible.
        HideAllPanel();
        UIPanelBase panel = null;
        if (panelDictionary.ContainsKey(_panel))
        {
            panel = panelDictionary[_panel];
        }
        else
        {
            // LoadPanel returns null here, so for a panel not already in the dictionary nothing is
            // shown, and all panels stay hidden.
            panel = LoadPanel(_panel);
        }
        if (panel != null)
        {
            panel.gameObject.SetActive(true);
            panel.transform.SetAsLastSibling();
            panel.OnEnter(arg);
        }
    }

    public void HidePanel(Panel _panel)
    {
        if (panelDictionary.ContainsKey(_panel))
        {
            panelDictionary[_panel].OnExit();
        }
    }

    public void HideAllPanel() {
        foreach (KeyValuePair<Panel, UIPanelBase> kv in panelDictionary) {
            kv.Value.OnExit();
        }
    }

    public void ClearPanels() {
        foreach (KeyValuePair<Panel, UIPanelBase> kv in panelDictionary)
        {
            // Destroys the panel objects and forgets them, so later ShowPanel calls go through
            // LoadPanel again.
            Destroy(kv.Value.gameObject);
        }
        panelDictionary.Clear();
    }


    /// <summary>
    /// 加载panel
    /// </summary>
    /// <param name="_panel">Panel.</param>
    public UIPanelBase LoadPanel(Panel _panel)
    {
        return null;
    }

    /// <summary>
    /// Any running fade, shown or hidden, is killed first so two tweens never fight over alpha.
    /// If immediately is set or the tip is already opaque, alpha becomes 1 at once with no wait.
    /// </summary>
    public IEnumerator ShowLoadingTip(bool immediately = false) {
        LoadingTip.gameObject.SetActive(true);
        CanvasGroup canvasGroup = LoadingTip.GetComponent<CanvasGroup>();
        if (tweenAlpha != null) {
            tweenAlpha.Kill();
            tweenAlpha = null;
        }
        if (immediately || canvasGroup.alpha >= 1) {
            canvasGroup.alpha = 1;
            yield break;
        }
        tweenAlpha = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1, FadeTime);
        tweenAlpha.onComplete = () => { tweenAlpha = null; };
        // Callers that yield on this coroutine resume once the fade-in time has passed.
        yield return new WaitForSeconds(FadeTime);
    }

    public IEnumerator HideLoadingTip() {
        CanvasGroup canvasGroup = LoadingTip.GetComponent<CanvasGroup>();
        // If a fade-in may still be running, waits one fade length so it can finish before the
        // fade-out starts.
        if(canvasGroup.alpha < 1)
            yield return new WaitForSeconds(FadeTime);
        if (tweenAlpha != null) {
            tweenAlpha.Kill();
            tweenAlpha = null;
        }
        tweenAlpha = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, FadeTime);
        // When the fade ends, alpha is reset to 0.2 and the tip is deactivated, so the next
        // ShowLoadingTip fades in from 0.2.
        tweenAlpha.onComplete = () => { canvasGroup.alpha = 0.2f; LoadingTip.gameObject.SetActive(false); tweenAlpha = null; };
        yield return new WaitForSeconds(FadeTime);
    }

    /// <summary>
    /// 背景渐变过渡
    /// </summary>
    Tween tweenAlpha = null;

    void Update(){
        if (Input.GetKeyDown(KeyCode.Escape) && PopBaseList.Count > 0) {
           
        }

        // Checked every frame, so the dark background turns off on the first Update after the last
        // popup closes.
        if (PopBaseList.Count <= 0) {
            DarkBg.gameObject.SetActive(false);
        }

    }


}
