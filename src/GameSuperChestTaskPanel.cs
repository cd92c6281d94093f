/*
 * Shows the super chest task list and a countdown to the end of the event, and gates opening the
 * reward panel. Initialize loads the task config and the cached chest data and subscribes to a
 * per-second tick and a data-change event. Show fills the time text and builds one task item per
 * config entry. The open button checks the chest state and, if opening is allowed, closes this
 * panel and pops GameSuperChestRewardPanel.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;

public class GameSuperChestTaskPanel : PopBase
{
    private Transform content;
    private Text titleText;
    private Text tipText;
    private Text openText;
    private Text timeText;
    private Button openChestButton;

    /// <summary>
    /// Cached snapshot of the chest state. SuperChestDataChange replaces it whenever the event
    /// fires.
    /// </summary>
    MSuperChest superChestData;
    private List<SuperChestTaskItem> taskItemList = new List<SuperChestTaskItem>();

    private void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (isInit == false)
        {
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            tipText = transform.Find("BaseBoard/TipText").GetComponent<Text>();
            openText = transform.Find("BaseBoard/OpenImage/OpenText").GetComponent<Text>();
            timeText = transform.Find("BaseBoard/TimeImage/TimeText").GetComponent<Text>();
            content = transform.Find("BaseBoard/ScrollRect/Viewport/Content");
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
            openChestButton = transform.Find("BaseBoard/OpenImage").GetComponent<Button>();

            // The config must be initialised before SetTaskData reads ConfSuperChestTask.array.
            Assets.Game.Scripts.DataManager.Table.ConfSuperChestTask.Init();
            superChestData = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();

            RegisterEvent();

            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
        openChestButton.onClick.AddListener(OpenChestButtonClick);

        // PassOneSecond drives the countdown text. Both subscriptions are removed in OnDestroy.
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.SuperChestDataChange, SuperChestDataChange);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
        openChestButton.onClick.RemoveListener(OpenChestButtonClick);

        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Unsubscribe(EventManagerType.SuperChestDataChange, SuperChestDataChange);
    }

    private void CloseButtonClick()
    {
        CloseTop();
    }

    private void OpenChestButtonClick()
    {
        // Checks run in order: already opened, event ended, then tasks incomplete. The first one
        // that fails shows its message and stops.
        if (superChestData.IsAlreadyOpenSuperChest)
        {
            MonoSingleton<UiManager>.Instance.ShowMessage("superChest prize already accept!");
            return;
        }

        if (superChestData.StartTime <= 0)
        {
            MonoSingleton<UiManager>.Instance.ShowMessage("superChest activity end!");

            return;
        }

        if (!superChestData.CanOpenChest)
        {
            MonoSingleton<UiManager>.Instance.ShowMessage("mission not completed!");
            return;
        }

        // This panel is closed before the reward panel is popped, so the reward panel replaces it.
        CloseTop();
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameSuperChestRewardPanel, "publicpanel", null);
    }

    private void PassOneSecond(object arg = null)
    {
        // With null data the code falls through to RefreshTime, which returns straight away.
        if (superChestData != null && superChestData.StartTime <= 0)
        {
            timeText.text = "---";
            return;
        }

        RefreshTime();
    }

    private void SuperChestDataChange(object arg = null)
    {
        superChestData = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
    }

    public override void Show(object arg = null)
    {
        ShowAnimation();

        Initialize();

        SetText();

        RefreshTime();

        SetTaskData();

        base.Show(arg);
    }

    private void SetText()
    {
    }

    private void RefreshTime()
    {
        if (superChestData == null) return;

        // Remaining time is start plus duration minus now. For example, a start of 1000, a valid
        // time of 3600 and a current time of 2000 leave 2600 seconds.
        double leftSeconds = superChestData.StartTime + superChestData.ValidTime - MonoSingleton<SystemClock>.Instance.Now;
        if (leftSeconds <= 0)
        {
            timeText.text = "---";
            // When time runs out the text shows "---" and the task manager is told the event has
            // ended.
            MonoSingleton<TaskManager>.Instance.SuperChestEnd();
            return;
        }

        timeText.text = CommonUtil.SecondToTimeFormat((int)leftSeconds);
    }

    private void SetTaskData()
    {
        // Runs first so that a saved task list exists before it is read below.
        SetTaskInfo();

        GameObject go;

        List<MSuperChestTask> taskList = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        var confList = ConfSuperChestTask.array;
        SuperChestTaskItem item;
        ConfSuperChestTask conf;

        // The config entry and the saved task are paired by index, so the saved list must be at
        // least as long as the config and in the same order. Each call instantiates a new set of
        // items under content.
        for (int i = 0; i < confList.Count; i++)
        {
            conf = confList[i];
            go = UnityEngine.Object.Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "SuperChestTaskItem"));
            // Passing false to SetParent keeps the prefab's local layout under the scroll content.
            go.transform.SetParent(content, false);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            item = go.GetComponent<SuperChestTaskItem>();
            if (!taskItemList.Contains(item))
            {
                taskItemList.Add(item);
            }
            item.SetItemData(conf, taskList[i]);
        }
    }

    private void SetTaskInfo()
    {
        List<MSuperChestTask> taskList = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        MSuperChestTask taskObj = null;
        // Defaults are built only when nothing is saved: one task per config entry, not completed,
        // with a count of zero. Existing saved progress is left untouched.
        if (taskList == null)
        {
            taskList = new List<MSuperChestTask>();

            foreach (var conf in ConfSuperChestTask.array)
            {
                taskObj = new MSuperChestTask(conf.id);
                taskObj.AlreadyCompleteTask = false;
                taskObj.CompleteTimeForOne = conf.clickTime;
                taskObj.CompleteTime = 0;

                taskList.Add(taskObj);
            }

            BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChestTaskData(taskList);
        }
    }

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
