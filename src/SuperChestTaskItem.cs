/*
 * Displays one super-chest task row: its name from config, plus either a completion mark or a
 * do-it button depending on the stored task's AlreadyCompleteTask flag. SetItemData binds a config
 * entry and a stored task. After that, each SuperChestTaskDataChange event makes the row re-read
 * the user's task list, take the entry with the same ID and redraw. The do-it button opens a panel
 * chosen by task type, and the treasure-map and crystal-chest panels are gated by player level.
 * Listeners are added once in Initialize and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;

public class SuperChestTaskItem : MonoBehaviour
{
    private Text taskNameText;         //任务
    private Text doItText;             //去做
    private Button doItButton;         //执行按钮
    private Transform medalImage;     //打钩按钮
    private Transform doItTrans;    //做按钮
    private bool isInit;
    private ConfSuperChestTask confTaskData;
    private MSuperChestTask taskData;
    private MSuperChestTask.MSuperChestTaskType mTaskType;
    private void Start()
    {
        Initialize();
    }
    /// <summary>
    /// Guarded by isInit, so Start and SetItemData can both call it without adding the button and
    /// event listeners twice.
    /// </summary>
    private void Initialize()
    {
        if (!isInit)
        {
            taskNameText = transform.Find("TaskDescriptionText").GetComponent<Text>();
            doItText = transform.Find("DoTaskButton/GreenImage/TaskContinue").GetComponent<Text>();
            doItButton = transform.Find("DoTaskButton/GreenImage").GetComponent<Button>();
            medalImage = transform.Find("CompleteImage");
            doItTrans = transform.Find("DoTaskButton");
            RegisterEvent();
            isInit = true;
        }
    }

    private void RegisterEvent()
    {
        doItButton.onClick.AddListener(DoItButtonClick);
        EventManager.Subscribe(EventManagerType.SuperChestTaskDataChange, SuperChestTaskDataChange);

    }
    private void UnRegisterEvent()
    {
        doItButton.onClick.RemoveListener(DoItButtonClick);
        EventManager.Unsubscribe(EventManagerType.SuperChestTaskDataChange, SuperChestTaskDataChange);
        isInit = false;
    }
    /// <summary>
    /// The event carries no task data, so the row finds its entry by ID in a freshly read list.
    /// taskData must already be bound, because its ID is read here. With no matching ID the row
    /// keeps its old data.
    /// </summary>
    private void SuperChestTaskDataChange(object arg = null)
    {
        List<MSuperChestTask> datas = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].ID == taskData.ID)
            {
                taskData = datas[i];
                RefreshInterface();
                break;
            }
        }
    }
    //通过数据库配置里的Id进行关联数据
    public void SetItemData(ConfSuperChestTask confTask, MSuperChestTask taskD)
    {
        Initialize();
        confTaskData = confTask;
        taskData = taskD;
        mTaskType = taskData.taskType;
        RefreshInterface();
    }

    private void RefreshInterface()
    {
        SetText();
    }
    private void SetText()
    {
        taskNameText.text = confTaskData.name;
        // A completed task shows the medal and hides the button; otherwise the reverse, so exactly
        // one of the two is visible.
        if (AlreadyCompleteTask())
        {
            medalImage.gameObject.SetActive(true);
             doItTrans.gameObject.SetActive(false);
        }
        else
        {
            medalImage.gameObject.SetActive(false);
            doItTrans.gameObject.SetActive(true);
        }
    }

    //是否完成了任务
    bool AlreadyCompleteTask()
    {
        // With no bound task, the task counts as not complete.
        if (taskData == null)
        {
            return false;
        }
        return taskData.AlreadyCompleteTask;
    }
    private void DoItButtonClick()
    {
        // Only these three task types have an action; a click on any other type does nothing.
        switch (taskData.taskType)
        {
            case MSuperChestTask.MSuperChestTaskType.PassThreeLevel:
                // Passing three levels is done by playing, so the click opens the game start
                // panel.
                MonoSingleton<UiManager>.Instance.Pop(Pop.GameStartPanel, "publicpanel", GameStartPanel.GameStartType.Start);
                break;
            case MSuperChestTask.MSuperChestTaskType.OpenOnceTreasureMap:
                OpenTreasureMapPanel();
                break;
            case MSuperChestTask.MSuperChestTaskType.OpenOnceCrystalChest:
                OpenCrystalChestPanel();
                break;
        }
    }
    void OpenTreasureMapPanel()
    {
        //判断是否解锁等级
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 12)
        {
            // Below level 12 the treasure-map unlock tip is shown instead; e.g. at level 11 the
            // tip appears and the treasure panel stays closed.
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameUnlockTipPanel, "publicpanel", TipUnlockType.TreasureMapUnlock);
            return;
        }
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameExcavateTreasurePanel, "publicpanel", null);
    }

    void OpenCrystalChestPanel()
    {
        // The crystal chest needs level 16; at levels below that the crystal-chest unlock tip
        // appears instead.
        if (BaseManager<MUserInfoManager>.Instance.userInfo.Level < 16)
        {
            MonoSingleton<UiManager>.Instance.Pop(Pop.GameUnlockTipPanel, "publicpanel", TipUnlockType.CrystalChestUnlock);
            return;
        }
        MonoSingleton<UiManager>.Instance.Pop(Pop.GameChestPanel, "publicpanel", null);
    }
    void AddAnalytics()
    {
        switch (taskData.taskType)
        {
            case MSuperChestTask.MSuperChestTaskType.PassThreeLevel:
                break;
            case MSuperChestTask.MSuperChestTaskType.OpenOnceTreasureMap:
                break;
            case MSuperChestTask.MSuperChestTaskType.OpenOnceCrystalChest:
                break;
        }
    }
    /// <summary>
    /// Removing the listeners stops the event manager from calling into a destroyed row.
    /// </summary>
    private void OnDestroy()
    {
        UnRegisterEvent();
    }

}
