/*
 * Home scene root: Awake publishes this object as the static Instance, and Start initializes the
 * child MainPanel and then starts UiManager's coroutine that hides the loading tip.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour
{
  
    private Button StartLevel;
    private Button CloseButton;
    [HideInInspector]
    public MainPanel mainPanel;
    public static HomeScene Instance = null;
    private void Awake()
    {

        // Each new instance replaces the static reference.
        Instance = this;
    }

    private static int i = 0;


    private void Start()
    {
        InitMainPanel();
        StartCoroutine(UiManager.Instance.HideLoadingTip());
    }
    void InitMainPanel()
    {
        // Looks the panel up only when unassigned; a missing child named MainPanel makes
        // GetComponent throw on the null transform.
        if(mainPanel ==null)
        {
            mainPanel =  transform.Find("MainPanel").GetComponent<MainPanel>();
            if (mainPanel != null)
                mainPanel.Initialize();
        }
    }

    private void OnCloseButton()
    {
        UiManager.Instance.CloseTop();
    }
    private void OnStartLevel()

    {
       BaseManager<LevelsManager>.Instance.loadLevel(BaseManager<MUserInfoManager>.Instance.userInfo.Level);
        UiManager.Instance.Pop(Pop.GameStartPanel, "publicpanel", GameStartPanel.GameStartType.Start);
    }

    private void Update()
    {

    }

}
