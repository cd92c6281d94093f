/*
 * Runs the bottom bar of a level: it sets up one BoosterItem per bomb booster and manages a reward
 * ad button. For players above level 7, the button appears when exactly five moves remain outside
 * Bonus mode. A finished ad grants one or two random bombs through the level rule and then hides
 * the button. Init must run before the move and target view events arrive, since it looks up the
 * button they use.
 */
using Assets.Game.Scripts.DataManager.Table;
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelBottom : MonoBehaviour
{
    public Button ADBUtton;
    Text freeText;
    Transform randomBombImage;
    bool inited;

    /// <summary>
    /// Order matters: entry i goes to the child named BoosterItem(i+1).
    /// </summary>
    public List<int> boosterIds = new List<int>() { (int) BoosterType.AddDisoBombBooster, (int) BoosterType.AddGrayBombBooster,
        (int) BoosterType.AddHorvGrayBombBooster, (int) BoosterType.AddMegaGrayBombBooster };
    public List<BoosterItem> boosterItems = new List<BoosterItem>();
    Vector2 beginAnchoredPosition;

    public void Init()
    {
        // A second Init call returns here, so the items and subscriptions are added once.
        if (inited) return;
        inited = true;
        for (int i = 0; i < boosterIds.Count; i++)
        {
           
            // For example, i = 0 finds BoosterItem1 and gives it the first id.
            BoosterItem item = transform.Find("BoosterItem" + (i + 1)).GetComponent<BoosterItem>();
            item.setData(boosterIds[i], i);
            transform.localScale = Vector3.one;
            boosterItems.Add(item);
        }

        EventManager.Subscribe(EventManagerType.PopShowTargetViewClose, OnTargetViewClose);
        EventManager.Subscribe(EventManagerType.MoveCountChange, MoveCountChange);

        ADBUtton = transform.Find("ADButton").GetComponent<Button>();
        freeText = transform.Find("ADButton/Text").GetComponent<Text>();
        freeText.text = BaseManager<LanguageManager>.Instance.GetText(50005,BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language ); //free;
        randomBombImage = transform.Find("ADButton/Image");
        ADBUtton.onClick.AddListener(OnAdButton);
        beginAnchoredPosition = (transform as RectTransform).anchoredPosition;
    }

    void OnTargetViewClose(object obj = null)
    {
        // Closing the target view hides the ad button.
        ADBUtton.gameObject.SetActive(false);
        hasUsed = false;
    }


    bool hasUsed = false;
    void OnAdButton()
    {
        // ONADSucess is passed as the success callback, with the placement name "Last5Move".
        AdManager.Instance.ShowRewardAd(null, ONADSucess, "Last5Move");
    }

    void ONADSucess()
    {
        StartCoroutine(ONADSucessCorutinue());
    }
    int i = 0;
    bool upOnBanner;
    IEnumerator ONADSucessCorutinue()
    {
        hasUsed = true;
        // One grant, or two when this roll is above 0.6, which is about 40 percent of the time.
        int canUserCount = 1;
        if (UnityEngine.Random.Range(0f, 1f) > 0.6f)
        {
            canUserCount = 2;
        }
        while (canUserCount > 0)
        {
            // The roll picks the bomb: below 0.45 small, from 0.45 to under 0.8 medium, and the
            // rest large. Each branch sets a FrontBoosters slot and asks the rule to generate
            // boosters. The float Random.Range can return 1, and the last branch takes it.
            var r0 = UnityEngine.Random.Range(0f, 1f);
            if (r0 < 0.45f)
            {
                BaseManager<LevelHelper>.Instance.FrontBoosters[(int) LevelBooster.SmallRandomBombBooster] =
                    "AddHorvGrayBombBooster";
                SessionInfo.current.rule.GenerateBoosters(true);
            }
            else if (r0 < 0.8f)
            {
                BaseManager<LevelHelper>.Instance.FrontBoosters[(int) LevelBooster.MediumRandomBombBooster] =
                    "AddGrayBombBooster";
                SessionInfo.current.rule.GenerateBoosters(true);
            }
            else if (r0 <= 1)
            {
                BaseManager<LevelHelper>.Instance.FrontBoosters[(int) LevelBooster.LargeRandomBombBooster] =
                    "AddDisoBombBooster";
                SessionInfo.current.rule.GenerateBoosters(true);
            }

            canUserCount--;
            // The 0.2 s pause separates two grants.
            yield return new WaitForSeconds(0.2f);
        }
        ADBUtton.GetComponent<Animator>().Play("AdButtonDisappear");
        // Waits two seconds for the disappear animation before deactivating the button.
        yield return new WaitForSeconds(2);
        ADBUtton.transform.gameObject.SetActive(false);
    }


    void MoveCountChange(object obj)
    {
        // Runs on every move count change but acts only from level 8 up, and only when exactly
        // five moves remain.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level > 7)
        {
            int count = SessionInfo.current.GetMovesCount();
            int maxCount = SessionInfo.current.design.originMovesCount;
            if (SessionInfo.current.GetMovesCount() == 5 &&
                SessionInfo.current.rule.GetMode() != PlayingMode.Bonus)
            {
                ADBUtton.gameObject.SetActive(true);
                Vector3 localPos = ADBUtton.transform.localPosition;
                Vector3 localScale = ADBUtton.transform.localScale;
                // Places the button 200 units left of its current spot before the appear animation
                // plays.
                Vector3 pos = new Vector3(localPos.x - 200, localPos.y, localPos.z);

                ADBUtton.transform.localPosition = pos;
                ADBUtton.transform.gameObject.SetActive(true);
                ADBUtton.GetComponent<Animator>().Play("AdBottonAppear");
            }
        }
    }

    public void OnDestroy()
    {
        hasUsed = false;
        ADBUtton.onClick.RemoveListener(OnAdButton);
        EventManager.Unsubscribe(EventManagerType.PopShowTargetViewClose, OnTargetViewClose);
        EventManager.Unsubscribe(EventManagerType.MoveCountChange, MoveCountChange);
    }

    public void Update()
    {
    }
}
