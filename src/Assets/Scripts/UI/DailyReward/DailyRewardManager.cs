/*
 * Runs the daily video-reward panel. It shows a daily cash goal, the remaining video views and a
 * level progress bar, with each value persisted in PlayerPrefs. Initial must run before the panel
 * is enabled, since it caches the UI references that OnEnable, UpdateMoney and OnDisable use. A
 * video click registers DailyVideoReward as GameManager's itemReward and then requests the video.
 * That callback spends a view, bumps task counters, advances LevelProgress and advances every
 * reward item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DailyRewardManager : MonoBehaviour
{
    /// <summary>
    /// The setter keeps slider, level text and the saved value in step. For example, 2.7 shows "2级"
    /// with the slider at 2.7.
    /// </summary>
    public float LevelProgress
    {
        get => levelProgress;
        set
        {
            levelProgress = value;
            _LevelSlider.value = levelProgress;
            level = (int)levelProgress;
            _LevelTe.text = level + "级";
            PlayerPrefs.SetFloat("MyRewardLevel", levelProgress);
        }
    }

    VideoRewardItem[] videoRewardItems;

    Button _VideoBtn;

    Text _AdvRemainTe;

    int videoLookNum;

    /// <summary>
    /// Writes through to PlayerPrefs. Initial assigns the field directly, so loading does not write
    /// back.
    /// </summary>
    int VideoLookNum
    {
        get => videoLookNum; set
        {
            videoLookNum = value;
            PlayerPrefs.SetInt("videoLookNum", videoLookNum);
        }
    }
    int sceneIndex;
    float money;

    Text _ShowMoneyTe;
    Text _LevelTe;
    Slider _LevelSlider;

    float levelProgress;
    int level;
    ScrollRect scrollRect;
    public void Initial()
    {
        scrollRect = transform.Find("BG/Scroll View").GetComponent<ScrollRect>();
        _VideoBtn = transform.Find("BG/Go/VideoBtn").GetComponent<Button>();
        _AdvRemainTe = _VideoBtn.transform.Find("BG/AdvRemainTe").GetComponent<Text>();
        Transform _TakeInfo = transform.Find("BG/TakeInfo");
        _LevelSlider = _TakeInfo.Find("LevelSlider").GetComponent<Slider>();
        _LevelTe = _LevelSlider.transform.Find("Fill Area/LevelTe").GetComponent<Text>();
        _ShowMoneyTe = _TakeInfo.Find("ShowMoneyTe").GetComponent<Text>();
        Transform _Content = transform.Find("BG/Scroll View/Viewport/Content");

        int child_num = _Content.childCount;
        videoRewardItems = new VideoRewardItem[child_num];

        for (int i = 0; i < child_num; i++)
        {
            videoRewardItems[i] = _Content.GetChild(i).GetComponent<VideoRewardItem>();
        }
        // A first run defaults to the full 20 views.
        videoLookNum = PlayerPrefs.GetInt("videoLookNum", 20);
        if (videoLookNum <= 0)
        {
            _VideoBtn.interactable = false;
        }
        _AdvRemainTe.text = "今日剩余:（" + videoLookNum + "/20）";
        money = PlayerPrefs.GetFloat("DailyTarget");
        _ShowMoneyTe.text = money.ToString("F2") + "元";
        LevelProgress = PlayerPrefs.GetFloat("MyRewardLevel", 0f);
        _VideoBtn.onClick.AddListener(() =>
        {
            GameManager.gameManager.itemReward = DailyVideoReward;
            GameManager.gameManager.PlayeVideo("bfq_hb_video");
        });
    }

    private void OnEnable()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        // Each key drives its own new-day check. Here "SaveTime" resets SaveTimes to 25 and
        // SaveDailyMax to 0.
        if (GameManager.gameManager.CheckIsNewDay("SaveTime"))
        {
            PlayerPrefs.SetString("SaveTime", System.DateTime.Today.ToString());
            PlayerPrefs.SetInt("SaveTimes", 25);
            PlayerPrefs.SetInt("SaveDailyMax", 0);
        }
        GameManager.gameManager.CanClickBall = false;
        UpdateMoney();
    }

    public float UpdateMoney()
    {
        // On a new day this rolls a goal between 50 and 100, resets the views to 20 and re-enables
        // the button.
        if (GameManager.gameManager.CheckIsNewDay("IsNewDay"))
        {
            money = Random.Range(50f, 100f);
            _ShowMoneyTe.text = money.ToString("F2") + "元";
            PlayerPrefs.SetFloat("DailyTarget", money);
            PlayerPrefs.SetString("IsNewDay", System.DateTime.Today.ToString());
            VideoLookNum = 20;
            _VideoBtn.interactable = true;
            _AdvRemainTe.text = "今日剩余:（" + VideoLookNum + "/20）";

        }
        // Returns the stored goal, with the in-memory value as fallback.
        return PlayerPrefs.GetFloat("DailyTarget", money);
    }
    private void Start()
    {
        Invoke("ActiveScroll", 0.1f);
    }
    private void OnDisable()
    {
        // The build index chooses which scene's cash display receives the goal. Only scene 2 also
        // restores clicking through ActiveClick.
        if (sceneIndex == 1)
        {
            StartSceneManager.SetCashTe = money;
        }
        else if (sceneIndex == 2)
        {
            UITitleManger.SetCashTe = money;
            GameManager.gameManager.ActiveClick();
        }
        // Scroll resets to the top so the next open starts there.
        scrollRect.verticalNormalizedPosition = 1f;
    }

    private void ActiveScroll()
    {
        scrollRect.vertical = true;
    }

    private void DailyVideoReward()
    {
        VideoLookNum--;
        if (videoLookNum <= 0)
        {
            _VideoBtn.interactable = false;
        }
        GameData.gameData.CalSavePercent(GameData.gameData.CheckNoviceProRandom());
        //每日次数+1
        int dTaskKey = DailyTask.WatchVideos.GetHashCode();
        int todayTaskNum = PlayerPrefs.GetInt("DailyTask" + dTaskKey, 0) + 1;
        PlayerPrefs.SetInt("DailyTask" + dTaskKey, todayTaskNum);

        int achieveKey = AchieveTask.WatchVideos.GetHashCode();
        int totalTaskNum = PlayerPrefs.GetInt("AchieveTask" + achieveKey, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + achieveKey, totalTaskNum);

        // Brackets are looked up by the keys "1" up to Count. Only the first bracket containing
        // the current level adds its classVal. For example, level 3 in [1,5] with classVal 0.2
        // moves progress from 3.0 to 3.2.
        for (int i = 0; i < GameData.gameData.ultimateRewardInfo.Count; i++)
        {
            UltimateReward info = GameData.gameData.ultimateRewardInfo[(i + 1).ToString()];
            if (level >= info.GoalMin && level <= info.GoalMax)
            {
                LevelProgress += info.classVal;
                break;
            }
        }
        _AdvRemainTe.text = "今日剩余:（" + videoLookNum + "/20）";

        for (int i = 0; i < videoRewardItems.Length; i++)
        {
            videoRewardItems[i].AddProgress();
        }
    }
}
