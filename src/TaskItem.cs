/*
 * Displays one daily crystal task row and handles its daily reset, progress, sign-in and reward
 * collection. SetItemData binds a config entry, the stored MTaskData and the transform that
 * crystals fly to. RefreshInterface resets the stored counters when the saved day is not today.
 * Otherwise it picks one of three states: daily limit reached, reward ready, or in progress.
 * SaveData writes changes back by replacing the matching entry in the user's task list and saving
 * that list, and the row redraws when a TaskDataChange event lets it find its ID in the re-read
 * list. Collecting plays a DOTween flight from the reward icon to the destination before granting
 * 25 crystals.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : MonoBehaviour
{
    private Text taskNameText;         //任务
    private Text taskExecuteText;      //任务执行
    private Text progressText;         //任务进度
    private Text collectText;          //收集
    private Image crystalIamge;        //晶体

    private Button executeButton;      //执行按钮
    private Button collectButton;      //收集按钮
    private Transform executeImageTrans;    //做的按钮
    private Transform collectImageTrans;    //收集按钮
    private Transform completeImage;        //完成按钮

    private Transform crystalFlyDestination;    //晶体飞的目的地
    private GameObject crystalFlyGO;
    private bool isInit;
    private ConfTask confTaskData;            //配置文件项数据
    private MTaskData taskData;               //本地存储数据
    private MTaskData.MTaskType mTaskType;

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Runs once per isInit. It hides the fly template, both buttons, the mark, the progress text
    /// and the reward icon, so nothing shows before data is bound.
    /// </summary>
    private void Initialize()
    {
        if (!isInit)
        {
            taskNameText = transform.Find("TaskDescriptionText").GetComponent<Text>();
            taskExecuteText = transform.Find("DoTaskButton/GreenImage/TaskContinue").GetComponent<Text>();
            progressText = transform.Find("TaskProgress").GetComponent<Text>();
            collectText = transform.Find("AcceptPrizeButton/YellowImage/CollectText").GetComponent<Text>();
            crystalIamge = transform.Find("RewardImage").GetComponent<Image>();

            executeButton = transform.Find("DoTaskButton/GreenImage").GetComponent<Button>();
            collectButton = transform.Find("AcceptPrizeButton/YellowImage").GetComponent<Button>();
            executeImageTrans = transform.Find("DoTaskButton");
            collectImageTrans = transform.Find("AcceptPrizeButton");
            completeImage = transform.Find("CompleteImage");
            // This child stays inactive as a template; PlayCrystalFlyAnim clones it for each
            // collection.
            crystalFlyGO = transform.Find("FlyCrystalGo").gameObject;

            crystalFlyGO.SetActive(false);
            executeImageTrans.gameObject.SetActive(false);
            collectImageTrans.gameObject.SetActive(false);
            completeImage.gameObject.SetActive(false);
            progressText.gameObject.SetActive(false);
            crystalIamge.gameObject.SetActive(false);
            RegisterEvent();
            isInit = true;
        }
    }

    private void RegisterEvent()
    {
        executeButton.onClick.AddListener(ExecuteButtonClick);
        collectButton.onClick.AddListener(CollectButtonClick);
        EventManager.Subscribe(EventManagerType.TaskDataChange, TaskDataChange);

    }
    private void UnRegisterEvent()
    {
        executeButton.onClick.RemoveListener(ExecuteButtonClick);
        collectButton.onClick.RemoveListener(CollectButtonClick);
        EventManager.Unsubscribe(EventManagerType.TaskDataChange, TaskDataChange);
        isInit = false;
    }

    /// <summary>
    /// The event has no payload, so the row looks up its task by ID in the fresh list; with no
    /// match nothing changes.
    /// </summary>
    private void TaskDataChange(object arg = null)
    {
        List<MTaskData> datas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();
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
    public void SetItemData(ConfTask confTask, MTaskData taskD, Transform crystalFlyTrans)
    {
        Initialize();
        confTaskData = confTask;
        taskData = taskD;
        mTaskType = taskData.taskType;
        crystalFlyDestination = crystalFlyTrans;
        RefreshInterface();
    }

    private void RefreshInterface()
    {


        #region  新的一天数据的刷新
        // StartTime holds the day the counters belong to, in yyyyMMdd form. An empty value or a
        // different day zeroes both counters, stamps today and saves.
        if (string.IsNullOrEmpty(taskData.StartTime) || !IsSameDate())
        {
            taskData.StartTime = DateTime.Now.ToString("yyyyMMdd");
            taskData.CompleteTime = 0;
            taskData.TodayCompleteTime = 0;

            // Returns without calling SetText, so in this pass the widgets stay as they were.
            SaveData();
            return;
        }
        SetText();
        #endregion


    }

    private void SetText()
    {
        taskNameText.text = BaseManager<LanguageManager>.Instance.GetText(confTaskData.name, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        taskExecuteText.text = BaseManager<LanguageManager>.Instance.GetText(140010, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        collectText.text = BaseManager<LanguageManager>.Instance.GetText(140008, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language);
        //已经达到状态
        if (AlreadyRewardMaximize())
        {
            // The daily-limit check comes first, so a task that still has rewards pending but has
            // used up today's limit shows only the completed mark.
            completeImage.gameObject.SetActive(true);
            taskNameText.gameObject.SetActive(true);
            executeImageTrans.gameObject.SetActive(false);
            collectImageTrans.gameObject.SetActive(false);
            progressText.gameObject.SetActive(false);
            crystalIamge.gameObject.SetActive(false);
        }
        //可以领取的
        else if (CanGetRewards())
        {
            // The ready state hides the task name and shows the collect button next to the crystal
            // icon.
            collectImageTrans.gameObject.SetActive(true);
            crystalIamge.gameObject.SetActive(true);
            executeImageTrans.gameObject.SetActive(false);
            progressText.gameObject.SetActive(false);
            completeImage.gameObject.SetActive(false);
         
            taskNameText.gameObject.SetActive(false);
        }
        else
        {
            taskNameText.gameObject.SetActive(true);
            crystalIamge.gameObject.SetActive(false);
            collectImageTrans.gameObject.SetActive(false);
            completeImage.gameObject.SetActive(false);
            // Sign-in tasks show the do button, which plays an ad. Other types have no button
            // action and show progress text such as "1/3", which is CompleteTime over
            // CompleteTimeForOne.
            if (mTaskType == MTaskData.MTaskType.SignIn)
            {
                executeImageTrans.gameObject.SetActive(true);
                progressText.gameObject.SetActive(false);
            }
            else
            {
                executeImageTrans.gameObject.SetActive(false);
                progressText.gameObject.SetActive(true);
                progressText.text = taskData.CompleteTime + "/" + taskData.CompleteTimeForOne;
  
            }
        }
    }

    private bool AlreadyRewardMaximize()
    {
        bool alreadyRewardMaximize = false;
        // True once today's collections reach or pass the daily limit; e.g. TodayCompleteTime 3
        // with TodayLimitTime 3 gives true.
        if (taskData.TodayCompleteTime >= taskData.TodayLimitTime)
        {
            alreadyRewardMaximize = true;
        }
        else
        {
            alreadyRewardMaximize = false;
        }
        return alreadyRewardMaximize;
    }

    private bool CanGetRewards()
    {
        bool alreadyReach = false;
        // Integer division counts whole rewards earned: CompleteTime 5 with CompleteTimeForOne 2
        // gives 2, so true, while CompleteTime 1 gives 0. A CompleteTimeForOne of zero throws
        // DivideByZeroException.
        int can = taskData.CompleteTime / taskData.CompleteTimeForOne;

        if (can > 0)
        {
            alreadyReach = true;
        }
        else
        {
            alreadyReach = false;
        }
        return alreadyReach;
    }

    private bool IsSameDate()
    {
        bool isSameDay = false;
        // Compares local dates as yyyyMMdd strings, so the day rolls over at local midnight.
        string nowDateString = DateTime.Now.ToString("yyyyMMdd");
        if (taskData.StartTime.Equals(nowDateString))
        {
            isSameDay = true;
        }
        else
        {
            isSameDay = false;
        }
        return isSameDay;
    }

    private void SaveData()
    {
        // Writes this row's taskData into the list slot with the same ID and saves the whole list;
        // if the ID is absent, nothing is saved.
        List<MTaskData> datas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].ID == taskData.ID)
            {
                datas[i] = taskData;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveTaskData(datas);
                break;
            }
        }
    }

    private void ExecuteButtonClick()
    {
        if (mTaskType == MTaskData.MTaskType.SignIn)
        {
            AdManager.Instance.ShowRewardAd(null, SingInCallback, "CrystalChest_SignIn");
        }
    }

    private void SingInCallback()
    {
        // One progress step per completed ad. The widgets change only when RefreshInterface runs
        // again, e.g. on a TaskDataChange event.
        taskData.CompleteTime++;
        SaveData();
    }

    private void CollectButtonClick()
    {
        AddAnalytics();
        // Disabled during the 0.8-second flight so a second tap cannot queue another grant; the
        // completion callback enables it again.
        collectButton.interactable = false;
        PlayCrystalFlyAnim(() =>
        {
            // After the flight, adds 25 crystals, counts one collection for today and spends one
            // reward's worth of progress; e.g. CompleteTime 5 with CompleteTimeForOne 2 leaves 3.
            BaseManager<MUserInfoManager>.Instance.userInfo.Crystal += 25;
            taskData.TodayCompleteTime++;
            taskData.CompleteTime -= taskData.CompleteTimeForOne;
            SaveData();
            collectButton.interactable = true;
        });
    }


void AddAnalytics()
    {
        // Sends one analytics event per listed task type; any other type sends nothing.
        switch (taskData.taskType)
        {
            case MTaskData.MTaskType.SignIn:

                BlastAnalytics.Analytics(BlastAnalytics.event_60003TB);
                break;
            case MTaskData.MTaskType.AddThreeMove:

                BlastAnalytics.Analytics(BlastAnalytics.event_60004TB);
                break;
            case MTaskData.MTaskType.UseFrontBooster:

                BlastAnalytics.Analytics(BlastAnalytics.event_60005TB);
                break;
            case MTaskData.MTaskType.UseGameBooster:

                BlastAnalytics.Analytics(BlastAnalytics.event_60006TB);
                break;
            case MTaskData.MTaskType.AddFiveMove:

                BlastAnalytics.Analytics(BlastAnalytics.event_60007TB);
                break;

        }	    
}
    private void PlayCrystalFlyAnim(Action callback)
    {
        // The clone is parented under the destination, given unit scale and identity rotation, and
        // placed at the reward icon's world position before it flies.
        GameObject flyGo = Instantiate(crystalFlyGO);
        flyGo.transform.SetParent(crystalFlyDestination);
        flyGo.transform.localScale = Vector3.one;
        flyGo.transform.localRotation = Quaternion.identity;
        flyGo.transform.position = crystalIamge.transform.position;
        flyGo.SetActive(true);
        // Moving to the destination and shrinking to scale 0.3 run together through Join over 0.8
        // seconds. When both finish, the callback runs and the clone is destroyed.
        Sequence seq = DOTween.Sequence().Append(flyGo.transform.DOMove(crystalFlyDestination.position, 0.8f)).Join(flyGo.transform.DOScale(0.3f, 0.8f)).OnComplete(() =>
          {
              if (callback != null)
              {
                  callback();
              }
              Destroy(flyGo);
          });
    }
    /// <summary>
    /// Removes the button and event listeners so TaskDataChange no longer reaches a destroyed row.
    /// </summary>
    private void OnDestroy()
    {
        UnRegisterEvent();
    }
}
