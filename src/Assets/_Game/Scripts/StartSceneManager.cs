/*
 * Sets up the start scene's UI. Awake caches panels and widgets, many in static fields used by
 * other classes, initializes the sign-in, wallet, daily and achievement panels, and wires buttons
 * that load GameScene or open panels. OnEnable does the once-a-day PlayerPrefs work: login task
 * progress, piggy bank opening and the sign-in panel. Start applies mute settings, spawns the
 * first cash red paper for a new player, sets the money and progress labels and refreshes the task
 * dot. The SetProTe and SetCashTe setters format values to two decimals for the top-left labels
 * and sliders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartSceneManager : MonoBehaviour
{
    //签到面板
    public static GameObject _SignInPanel;
    //存钱罐
    public static GameObject _PiggyBank;
    //开始按钮Go
    public static GameObject _StartBtnGo;
    //转盘面板
    public static GameObject _TurntablePanel;
    //父物体Canvas
    public static Transform _Canvas;
    /// <summary>
    /// The statics hold objects from the most recent Awake, so the static setters work only after
    /// the start scene has loaded.
    /// </summary>
    private static Text _CashTe;
    private static Text _ProTe;
    //现金提现进度
    private static Slider _CashWithdSlider;
    //进度提现进度
    private static Slider _ProWithdSlider;
    //任务完成小红点
    private GameObject _DotTips;
    //设置进度文本
    public static float SetProTe
    {
        set
        {
            // Two decimals and a percent sign, e.g. 12.5 shows 12.50%; _CashWithdSlider gets the
            // unrounded value.
            _ProTe.text = value.ToString("F2") + "%";
            _CashWithdSlider.value = value;
        }
    }
    //设置现金文本
    public static float SetCashTe
    {
        set
        {
            string cash = value.ToString("F2");
            _CashTe.text = cash + "元";
            // The slider gets the rounded text parsed back, e.g. 3.456 shows 3.46元 and sets the
            // slider to 3.46.
            _ProWithdSlider.value = float.Parse(cash);
        }
    }

    private void Awake()
    {
        _Canvas = transform.Find("Canvas");
        Transform leftTopMoney = _Canvas.Find("UpLeft");
        Transform _TaskPanel = _Canvas.Find("TaskPanel");
        _SignInPanel = _Canvas.Find("SignInPanel").gameObject;
        _PiggyBank = _Canvas.Find("PiggyBank").gameObject;
        _DotTips = _Canvas.Find("Left/TaskBtn/DotTips").gameObject;
        GameObject _DailyRewardPanel = _Canvas.Find("DailyRewardPanel").gameObject;
        GameObject _MyWalletPanel = _Canvas.Find("MyWalletPanel").gameObject;
        _TurntablePanel = _Canvas.Find("TurntablePanel").gameObject;
        Transform _DailyTaskItem = _TaskPanel.Find("BG/DailyTask/Mask/Content");
        Transform _AchTaskItem = _TaskPanel.Find("BG/AchTask/Mask/Content");
        Button _StartBtn = _Canvas.Find("StartBtn").GetComponent<Button>();
        _StartBtnGo = _StartBtn.gameObject;
        _ProWithdSlider = leftTopMoney.Find("ProWithd/ProWithdSlider").GetComponent<Slider>();
        _CashWithdSlider = leftTopMoney.Find("CashWithd/CashWithdSlider").GetComponent<Slider>();
        _CashTe = _ProWithdSlider.transform.Find("ProgressTe").GetComponent<Text>();
        _ProTe = _CashWithdSlider.transform.Find("CashTe").GetComponent<Text>();
        //初始化面板信息
        _SignInPanel.GetComponent<SignInManager>().Initial();
        _MyWalletPanel.GetComponent<WalletManager>().InitialData();
        _Canvas.Find("Right/GenRedPaperBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas).GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.Generate, "gd_hb_video");
        });
        _StartBtn.onClick.AddListener(() =>
        {
            //打开游戏场景
            GameManager.gameManager.ExistRedPaperNum = 0;
            GameManager.gameManager.PlayUISound(Resources.Load<AudioClip>("Audio/ui_level_goal"));
            PoolManager.Instance.Clear();
            SceneManager.LoadSceneAsync("GameScene");
        });
        //初始化日常任务
        for (int i = 0; i < _DailyTaskItem.childCount; i++)
        {
            DailyTaskItem dailyTaskItem = _DailyTaskItem.GetChild(i).GetComponent<DailyTaskItem>();
            dailyTaskItem.InitialData();
            dailyTaskItem.transform.Find("GoBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                // The id comes from the parent of the EventSystem's selected object, not from the
                // loop variable, so GoBtn must be a direct child of its row.
                switch (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<DailyTaskItem>().id)
                {
                    // Ids 2, 3, 4, 6, 7 and 8 load GameScene, the Turntable and WatchVideos enum
                    // values open panels, and any other id only closes the task panel.
                    case 2://初始转盘
                    case 3://第3次提现7.0
                    case 4://完美过关
                    case 6://清除2局障碍物
                    case 7://挑战金球
                    case 8://挑战三个一样的球
                        //打开游戏场景
                        PoolManager.Instance.Clear();
                        SceneManager.LoadSceneAsync("GameScene");
                        break;
                    case (int)DailyTask.Turntable://合并大转盘
                        _TurntablePanel.SetActive(true);
                        break;
                    case (int)DailyTask.WatchVideos://查看减少广告
                        _DailyRewardPanel.SetActive(true);
                        break;
                }
                // The task panel closes after every go click, whatever the id.
                _TaskPanel.gameObject.SetActive(false);
            });
        }
        //初始化成就任务
        for (int i = 0; i < _AchTaskItem.childCount; i++)
        {
            AchieveTaskItem achieveTaskItem = _AchTaskItem.GetChild(i).GetComponent<AchieveTaskItem>();
            achieveTaskItem.InitialData();
            achieveTaskItem.transform.Find("GoBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                switch (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<AchieveTaskItem>().id)
                {
                    // Ids 2, 4, 5, 6 and 7 load GameScene, the Turntable, WatchVideos and Withdraw
                    // enum values open their panels, and any other id only closes the task panel.
                    case 2://升级金融大师
                    case 4://清除聚宝盆
                    case 5://放1000个同色球
                    case 6://挑战3结尾数相同的数字
                    case 7://放置球方式不同
                        //打开游戏场景
                        PoolManager.Instance.Clear();
                        SceneManager.LoadSceneAsync("GameScene");
                        break;
                    case (int)AchieveTask.Turntable://升级转盘
                        _TurntablePanel.SetActive(true);
                        break;
                    case (int)AchieveTask.WatchVideos://添加快速过关
                        _DailyRewardPanel.SetActive(true);
                        break;
                    case (int)AchieveTask.Withdraw://挑战自己的记录
                        _MyWalletPanel.SetActive(true);
                        break;
                }
                _TaskPanel.gameObject.SetActive(false);
            });
        }
    }

    private void OnEnable()
    {
        // Runs once per day by the NewDay key. Achievement login progress goes up by one, and the
        // daily login task is set to finished with a progress of 1; TaskIsReceive is left as it
        // is.
        if (GameManager.gameManager.CheckIsNewDay("NewDay"))
        {
            //刷新新的一天数据           
            string dateStr = DateTime.Today.ToString();
            PlayerPrefs.SetString("NewDay", dateStr);
            //添加成就任务
            int achOneNum = PlayerPrefs.GetInt("AchieveTask" + (int)AchieveTask.Login, 0) + 1;
            PlayerPrefs.SetInt("AchieveTask" + (int)AchieveTask.Login, achOneNum);
            //刷新每日任务
            PlayerPrefs.SetInt("DailyTaskIsOver" + (int)DailyTask.Login, 0);
            PlayerPrefs.SetInt("TaskIsFinish" + (int)DailyTask.Login, 1);
            PlayerPrefs.SetInt("DailyTask" + (int)DailyTask.Login, 1);
        }
        bool clickSignInBtn = false;//点击签到判断，签到时禁止点击开始按钮
        //计算存钱罐送钱打开次数
        int pigOpenNum = PlayerPrefs.GetInt("PigSaveTimeAcount", 0);
        if (GameManager.gameManager.CheckIsNewDay("PigSaveTime"))
        {
            PlayerPrefs.SetInt("PigHasReceive", 0);
            PlayerPrefs.SetString("PigSaveTime", DateTime.Today.ToString());
            pigOpenNum++;
            PlayerPrefs.SetInt("PigSaveTimeAcount", pigOpenNum);
        }
        if (PlayerPrefs.GetInt("PigHasReceive", 0) == 0)
        {
            if (pigOpenNum >= 2)
            {
                if (PlayerPrefs.GetFloat("PiggyBank", 0) != 0)
                {
                    GameManager.gameManager.PigIsFirstOpen = true;
                    _PiggyBank.SetActive(true);
                    // Marks the piggy bank as shown, which keeps the sign-in panel from also
                    // opening and hides the start button.
                    clickSignInBtn = true;
                    _StartBtnGo.SetActive(false);
                }
                else
                {
                    // With nothing saved in the bank, or on the first counted day, PigHasReceive
                    // becomes 1 so the check is skipped for the rest of the day.
                    PlayerPrefs.SetInt("PigHasReceive", 1);
                }
            }
            else
            {
                PlayerPrefs.SetInt("PigHasReceive", 1);
            }
        }
        if (!clickSignInBtn)
        {
            //新增一个连续签到提现机会    
            if (PlayerPrefs.GetInt("NewRedEnvelope",0) == 1 && GameManager.gameManager.CheckIsNewDay("SignInTime"))
            {
                _SignInPanel.SetActive(true);
            }          
        }
    }

    private void Start()
    {
        GameManager.gameManager.ShowVideo = true;
        SetProTe = GameManager.gameManager.RefreshProgress();
        // Any non-zero saved value mutes that source.
        GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("ButtonMute", 0) == 0 ? false : true;
        Camera.main.GetComponent<AudioSource>().mute = PlayerPrefs.GetInt("BGMMute", 0) == 0 ? false : true;
        //第一次进入，产生一个现金红包
        if (PlayerPrefs.GetInt("NewRedEnvelope", 0) == 0)
        {
            Instantiate(Resources.Load<GameObject>("prefab/RedPaper/CashRedPaper"), _Canvas).GetComponent<CashRedPaper>().SetRedPaperInfo(RedPaperUseType.NewPerson);
        }
        //设置钱数
        DailyRewardManager dailyRewardManager = _Canvas.Find("DailyRewardPanel").GetComponent<DailyRewardManager>();
        // Initial runs before UpdateMoney on the same manager, which returns the value shown as
        // cash.
        dailyRewardManager.Initial();
        SetCashTe = dailyRewardManager.UpdateMoney();
        TaskIsHasFinish();
    }
    /// <summary>
    /// 任务是否完成
    /// </summary>
    public void TaskIsHasFinish()
    {
        // The dot shows if either the daily check or the achievement check returns true.
        if (GameData.gameData.CheckDailyState() || GameData.gameData.CheckAchieveState())
        {
            _DotTips.SetActive(true);
        }
        else
        {
            _DotTips.SetActive(false);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The cast to Vector2 drops z, so the click effect sits at z 0 in front of the camera.
            PoolManager.Instance.GetObj("Effect/Click").transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
    /// <summary>
    /// 播放插屏广告
    /// </summary>
    public void PlayInsertAd()
    {
        GameManager.gameManager.PlayInsert("exit_system");
    }
    /// <summary>
    /// 播放插屏广告情况
    /// </summary>
    public void PlayInsertAdCase()
    {
        // No interstitial is requested while the turntable panel is active in the hierarchy.
        if (!_TurntablePanel.activeInHierarchy)
        {
            PlayInsertAd();
        }
    }
}
