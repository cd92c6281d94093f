/*
 * Shows one level goal as an icon and a number. It reads both from the LevelGoalInfo given to
 * SetData.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalItem : MonoBehaviour
{
    private Image targetImage;
    private Text targetNumberText;
    
    private bool isInit;

    private LevelGoalInfo levelGoalInfo;
    void Start()
    {
    }

    void Initialize()
    {
        // Runs only once per instance, because isInit is set at the end. A later SetData stores
        // the new goal but leaves the display unchanged.
        if (!isInit)
        {
            targetImage = transform.Find("TargetImage").GetComponent<Image>();
            targetNumberText = transform.Find("TargetText").GetComponent<Text>();

            var goalId = levelGoalInfo.goalId;
            // The icon is looked up from the colour table by the goal's id.
            targetImage.sprite = CommonSingleton<PrefabsManager>.Instance.GetSprite("publictexture", Assets.Game.Scripts.DataManager.Table.ConfColor.Get(levelGoalInfo.goalId).goalIcon);
            // Which key supplies the number depends on the goal id. Ids 22 to 27 read "color", 32
            // reads "target", and any other id reads "count". For example, id 24 reads "color".
            if (goalId > 21 && goalId < 28)
            {
                targetNumberText.text = levelGoalInfo["color"].Int.ToString();
            }
            else if(goalId==32)
            {
                targetNumberText.text = levelGoalInfo["target"].Int.ToString();
            }
            else
            {
                targetNumberText.text = levelGoalInfo["count"].Int.ToString();
            }
            isInit = true;
        }
    }

    public void SetData(LevelGoalInfo levelGoalInfo)
    {
        // The goal must be stored before Initialize, because Initialize reads it.
        this.levelGoalInfo = levelGoalInfo;
        Initialize();
    }
}
