/*
 * Controls one dig point on the treasure map. SetData gives the point its id and disables it when
 * the current map's diggedPoint list already holds that id. A click checks the shovel count
 * against ConfGame.Last().shovelForPoint, plays a two-second dig animation and rolls a random
 * reward. Rewards whose first goods id is 401 or 402 are granted only when a box slot with valid 0
 * exists. Granting records the point, saves the map, deducts the shovels, disables the point and
 * opens the award panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.DataManager.Table;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TreasurePointItem : MonoBehaviour
{
    private bool isInit = false;
    private Image treasureImage;//底图
    private Button digButton;
    /// <summary>
    /// Stays -1 until SetData assigns the point's id.
    /// </summary>
    private int treasurePointID = -1;
    public static bool IsExcavating = false;
    /// <summary>
    /// Static, so one list is shared by every dig point; DestroyExcavateGo destroys its objects and
    /// empties it.
    /// </summary>
    public static List<GameObject> excavateList = new List<GameObject>();

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        if (isInit)
        {
            return;
        }
        else
        {
            treasureImage = transform.Find("TreasureBtn").GetComponent<Image>();
            digButton = transform.Find("TreasureBtn").GetComponent<Button>();
            digButton.onClick.AddListener(DigButtonClick);
            isInit = true;
        }
    }

    public void SetData(int pointId)
    {
        treasurePointID = pointId;
        // Init is called here because SetData can run before Start has initialized the button.
        Init();
        if (TreasurePointAlreadyDig())
        {
            SetDigPointDisabled();
        }
        else
        {
            digButton.interactable = true;
        }
    }

    private bool TreasurePointAlreadyDig()
    {
        MMap currentMap = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        // Without a current map, the point counts as not dug and stays clickable.
        if (currentMap == null)
        {
            return false;
        }
        else
        {
            return currentMap.diggedPoint.FindIndex(x => x == treasurePointID) >= 0;
        }
    }

    private void DigButtonClick()
    {
        MonoSingleton<GuideManager>.Instance.ClearGuideUI();
        // Shovels are only checked here; they are deducted later, and only when a reward is
        // actually granted.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Shovel < ConfGame.Last().shovelForPoint)
        {
            MonoSingleton<UiManager>.Instance.ShowMessage(
                BaseManager<LanguageManager>.Instance.GetText(130006,
                    BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
            return;
        }
        StartCoroutine(ShowAnim());
    }

    private IEnumerator ShowAnim()
    {
        GameObject excavateAnim = CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "ExcavateAnimGo");
        // If the animation prefab is missing, the coroutine ends without a dig, a reward or any
        // cost.
        if (excavateAnim != null)
        {
            SoundPlay.PlaySFX("digging", true);
            EventManager.Fire(EventManagerType.DiggingTreasure, true);
            GameObject obj = Instantiate(excavateAnim);
            obj.transform.SetParent(transform);
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localPosition = Vector3.zero;
            // Sets the animation at (-2.8, 15, 0) relative to the dig point.
            obj.transform.localPosition = obj.transform.localPosition + new Vector3(-2.8f, 15.0f, 0);
            yield return new WaitForSeconds(2.0f);
            // After the two-second wait, the digging flag is cleared and the looping dig sound
            // stopped before the reward is rolled.
            EventManager.Fire(EventManagerType.DiggingTreasure, false);
            SoundManager.StopSFX();
            Destroy(obj);
            var award = new MapRandomReward().RandowReward();
            List<int> goodsId = award.Keys.ToList();
            List<int> goodCount = award.Values.ToList(); //道具数量   
            // Only the first reward entry's id is checked to decide whether a free box slot is
            // needed.
            if (goodsId[0] == 401 || goodsId[0] == 402)
            {
                if (JudgeTreasureBoxCanCollect())
                {
                    ModifyData();
                    BaseManager<MUserInfoManager>.Instance.userInfo.Shovel -= ConfGame.Last().shovelForPoint;
                    SetDigPointDisabled();
                    MonoSingleton<UiManager>.Instance.Pop(Pop.GameAwardPanel, "publicpanel", award);
                }
                else
                {
                    MonoSingleton<UiManager>.Instance.ShowMessage(
                        BaseManager<LanguageManager>.Instance.GetText(130007,
                            BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language));
                }
            }
            else
            {
                ModifyData();
                BaseManager<MUserInfoManager>.Instance.userInfo.Shovel -= ConfGame.Last().shovelForPoint;
                SetDigPointDisabled();
                MonoSingleton<UiManager>.Instance.Pop(Pop.GameAwardPanel, "publicpanel", award);
            }
        }
    }

    private void DestroyExcavateGo()
    {
        if (excavateList == null || excavateList.Count <= 0)
        {
            return;
        }

        // Each object is destroyed, walking from the last index, and then the list is cleared.
        for (int i = excavateList.Count - 1; i >= 0; i--)
        {
            Destroy(excavateList[i]);
        }
        excavateList.Clear();
    }

    //领奖成功进宝箱
    private bool JudgeTreasureBoxCanCollect()
    {
        var boxInfo = BaseManager<MUserInfoManager>.Instance.userInfo.GetBoxInfo();
        // A null or empty box list means there is no slot to collect into.
        if (boxInfo == null || boxInfo.Count <= 0)
        {
            return false;
        }

        for (int i = 0; i < boxInfo.Count; i++)
        {
            // The first slot whose valid field is 0 is enough to allow the reward.
            if (boxInfo[i].valid == 0)
            {
                return true;
            }
        }

        return false;
    }

    private void SetDigPointDisabled()
    {
        // Disabling swaps in the "map_icon6" sprite at its native size and makes the button
        // non-interactable.
        treasureImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", "map_icon6");
        treasureImage.SetNativeSize();
        digButton.interactable = false;
    }

    private void ModifyData()
    {
        MMap currentMap = BaseManager<MUserInfoManager>.Instance.userInfo.GetCurMap();
        // The Contains check keeps the id from being added twice when the same point is recorded
        // again.
        if (!currentMap.diggedPoint.Contains(treasurePointID))
        {
            currentMap.diggedPoint.Add(treasurePointID);
        }
        BaseManager<MUserInfoManager>.Instance.userInfo.SaveCurMap(currentMap);
    }

    private void OnDestroy()
    {
        isInit = false;
        // Clears the init flag and removes the click listener added in Init.
        digButton.onClick.RemoveListener(DigButtonClick);
    }
}
