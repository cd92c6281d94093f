/*
 * Lists the configured tasks in a scrolling view, next to the player's crystal count. On Show,
 * SetTaskInfo first creates and saves default per-task progress if the player has none.
 * SetTaskData then creates one task item for each entry in ConfTask.array and pairs it with the
 * saved progress entry at the same index. While the panel exists, the crystal label is kept
 * current through a CrystalChange subscription made in Initialize and removed in OnDestroy.
 */
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameTaskPanel : PopBase {
    /// <summary>
    /// title
    /// </summary>
    private Text titleText;

    /// <summary>
    /// tip，只有在没有任务的时候进行显示
    /// </summary>
    private Text tipText;

   
    /// <summary>
    /// 水晶数量，可能会改变的数量
    /// </summary>
    private Text crystalCountText;

    /// <summary>
    /// 任务容器
    /// </summary>
    private Transform content;

    /// <summary>
    /// Collects the created TaskItem components. Contains keeps each component from being added
    /// twice.
    /// </summary>
    private List<TaskItem> taskItemList = new List<TaskItem>();

    void Start()
    {
        Initialize();
    }

    public override void Initialize()
    {
        if (!isInit)
        {
            titleText = transform.Find("BaseBoard/TitleText").GetComponent<Text>();
            tipText = transform.Find("BaseBoard/TipText").GetComponent<Text>();
            crystalCountText = transform.Find("BaseBoard/CrystalImage/CrystalText").GetComponent<Text>();
            content = transform.Find("BaseBoard/ScrollRect/Viewport/Content");
            CloseButton = transform.Find("BaseBoard/CloseButton").GetComponent<Button>();
        
            // The task configuration is loaded here, before any task items are built from
            // ConfTask.array.
            ConfTask.Init();
            RegisterEvent();
            base.Initialize();
        }
    }

    private void RegisterEvent()
    {
        CloseButton.onClick.AddListener(CloseButtonClick);
        // The subscription lives from the first Initialize until OnDestroy, so the count can
        // update while the panel is open.
        EventManager.Subscribe(EventManagerType.CrystalChange, CrystalChange);
    }

    private void UnRegisterEvent()
    {
        CloseButton.onClick.RemoveListener(CloseButtonClick);
        EventManager.Unsubscribe(EventManagerType.CrystalChange, CrystalChange);
    }

    private void CrystalChange(object arg)
    { 
        // The event argument is ignored. The label is always reread from the user info.
        crystalCountText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Crystal.ToString();
    }
    
    private void CloseButtonClick()
    {
        CloseTop();
    }

    public override void Show(object arg=null)
    {
        ShowAnimation();
        Initialize();

        SetText();
        SetTaskData();
        base.Show(arg);
    }

    private void SetText()
    {
        // The tip text is assigned on every Show, whether or not there are tasks.
        titleText.text = BaseManager<LanguageManager>.Instance.GetText(140005,BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        tipText.text = BaseManager<LanguageManager>.Instance.GetText(140009,BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        crystalCountText.text = BaseManager<MUserInfoManager>.Instance.userInfo.Crystal.ToString();
    }

    private void SetTaskData()
    {
        //如果任务数据不存在，初始化任务数据
        SetTaskInfo();

        //任务item
        TaskItem taskItem;
        //任务item预制体
        GameObject taskItemPrefab;
        //任务配置信息
        ConfTask confTask;
        //任务信息
        List<MTaskData> taskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();

        // Each saved progress entry is indexed by the same position as its config entry. The saved
        // list must therefore have at least as many entries as ConfTask.array.
        for (int i = 0; i < ConfTask.array.Count; i++)
        {
            //任务配置信息
            confTask = ConfTask.array[i];
            taskItemPrefab = Instantiate(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "TaskItem"));
            // Passing false keeps the prefab's local layout values instead of its world position,
            // and rotation and scale are then reset.
            taskItemPrefab.transform.SetParent(content, false);
            taskItemPrefab.transform.localRotation = Quaternion.identity;
            taskItemPrefab.transform.localScale = Vector3.one;

            taskItem = taskItemPrefab.GetComponent<TaskItem>();
            if (!taskItemList.Contains(taskItem))
            {
                taskItemList.Add(taskItem);
            }
            //获取一个任务数据
            taskItem.SetItemData(confTask, taskDatas[i],crystalCountText.transform);
        }
    }

    private void SetTaskInfo()
    {
        List<MTaskData> taskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();
        MTaskData taskData = null;

        // Defaults are built only when the user has no saved task list. Any existing list is left
        // as it is, even if its length differs from the config.
        if (taskDatas == null)
        {
            taskDatas = new List<MTaskData>();
            foreach (var item in ConfTask.array)
            {
                // Each new entry takes its id, daily limit and per-click time from the config, and
                // starts with no start time and zero completions.
                taskData = new MTaskData(item.id);
                taskData.StartTime = string.Empty;
                taskData.TodayCompleteTime = 0;
                taskData.TodayLimitTime = item.limitTodayTime;
                taskData.CompleteTimeForOne = item.clickTime;
                taskData.CompleteTime = 0;
                taskDatas.Add(taskData);
            }
            // The list is saved immediately, so SetTaskData's GetTaskDatas call right after this
            // returns it.
            BaseManager<MUserInfoManager>.Instance.userInfo.SaveTaskData(taskDatas);
        }
    }

    protected override void OnDestroy()
    {
        UnRegisterEvent();
        base.OnDestroy();
    }
}
