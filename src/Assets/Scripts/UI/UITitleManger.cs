/*
 * Runs the in-level interface of a ball-matching game. Awake finds panels, texts, sliders and
 * buttons under a child "Canvas" by fixed hierarchy paths, caches them, and wires every button and
 * toggle listener. Start then loads audio clips and goal sprites from Resources and fills in the
 * cash and progress displays. Panels and the two money setters are static, so other scripts can
 * reach them once Awake has run. During play, other components call SetTargetInfo to lay out a
 * level's goals, RefreshTarget to update the remaining counts, and MoveToUp to fly a pooled icon
 * onto a goal slot. The restart and next-level handlers reset shared flags on GameManager and
 * Eliminate, then ask LevelManger to build the level again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

//管理游戏界面
public class UITitleManger : MonoBehaviour
{
    #region 参数
    //画布父物体
    public static Transform _Canvas;
    //失败
    public static GameObject _GameFailPanel;
    //胜利
    public static GameObject _GameWinPanel;
    //道具管理器
    public static PropsManager propsManager;
    //宝箱
    public static GameObject _TreasurePanel;
    //点击页面遮罩
    public static GameObject _StopClick;
    //转盘
    public static GameObject _TurntablePanel;

    //所有小球生存的数量
    public static List<GameObject> ballIconList = new List<GameObject>();
    //游戏胜利局数
    public static int winCount = 0;
    //胜利提升动画坐标
    Transform[] tarPos = new Transform[5];
    //开局所有小球动画坐标
    Transform[] startTargetPos = new Transform[5];
    //消除脚本
    Eliminate eliminate;
    //关卡信息
    GameObject _LevelInfoPanel;
    //关卡管理器
    LevelManger _LevelManger;
    //目标父物体
    Transform[] _Target;
    //任务界面上小红点
    GameObject _DotTips;
    //开局目标父物体
    Transform[] _StartTarget;
    //开局目标数量组
    int[] originTargetNum;
    //目标完成后的通过图
    GameObject[] _PassImage;

    //目标数量
    Text[] _TargetTe;
    //开局目标数量
    Text[] _StartTargetTe;
    //开局关卡数字
    Text _StartLevelTe;
    //步数
    Text _StepTe;
    //关卡数
    Text _LevelTe;
    //提现金额文本
    static Text _CaTe;
    //提现进度文本
    static Text _ProTe;

    //开市目标图标组
    Image[] _StartTargetImg;
    //目标图片
    Image[] _TargetImg;
    //红球图标
    Sprite redIcon;
    //黄球图标
    Sprite yellowIcon;
    //紫球图标
    Sprite purpleIcon;
    //蓝球图标
    Sprite blueIcon;
    //粉球图标
    Sprite pinkIcon;
    //绿球图标
    Sprite greenIcon;
    //乌云图标
    Sprite darkCloudIcon;
    //积木图标
    Sprite iceBlockIcon;
    //石头图标
    Sprite stoneIcon;
    //鸡蛋图标
    Sprite eggIcon;

    //进入关卡音效
    AudioClip openClip;
    //按钮音效
    AudioClip btnClip;
    //失败音效
    AudioClip failAudio;
    //胜利发放资金音效
    AudioClip winClip;

    //提现进度 填充图片
    static Slider _PrWithdSlider;
    /// <summary>
    /// Slider for the cash amount; SetCashTe sets it from the two-decimal rounded value, so it
    /// always matches the text.
    /// </summary>
    static Slider _CashWithdSlider;

    //目标数量
    int targetNum;
    //消除次数
    int reduceCount;

    //关卡窗口配置
    public static int startLevel;
    /// <summary>
    /// startLevel and step are filled in Awake from the level-window string in the form
    /// "startLevel#step". They fall back to 3 and 1 when that string is empty or null.
    /// </summary>
    public static int step;
    #endregion
    #region 属性
    //设置消除次数
    public int ReduceCount { set { reduceCount = value; } }
    //设置步数
    public int SetStepTe { set { _StepTe.text = value.ToString(); } }
    //设置实际提现金额
    public static float SetCashTe
    {
        // Static setter; it relies on Awake having assigned _CaTe and _CashWithdSlider first,
        // otherwise the assignments below fail.
        set
        {
            // The value is formatted to two decimals and parsed back, so the slider holds the same
            // rounded number the text shows. For example, 1.5 becomes "1.50", the text reads
            // "1.50元" and the slider value is 1.5.
            string cash_t = value.ToString("F2");
            _CaTe.text = cash_t + "元";
            _CashWithdSlider.value = float.Parse(cash_t);
        }
    }
    //设置提现进度
    public static float SetProgressTe
    {
        set
        {
            // The text is rounded to two decimals with a percent sign, while the slider gets the
            // unrounded value. For example, 12.3 shows "12.30%" and sets the slider to 12.3.
            _ProTe.text = value.ToString("F2") + "%";
            _PrWithdSlider.value = value;
        }
    }
    #endregion

    #region UI操作
    /// <summary>
    /// Every lookup below uses a fixed child path. If a child is renamed or moved, Find returns
    /// null and the following GetComponent or gameObject access throws, so the scene hierarchy must
    /// match these paths. Awake runs before any Start, so the static fields set here are ready for
    /// other scripts' Start methods.
    /// </summary>
    private void Awake()
    {
        //消除脚本
        eliminate = GetComponent<Eliminate>();
        // Both sources are captured by the toggle listeners below: background music plays on the
        // main camera, and button sounds play on this object.
        AudioSource bgmAudio = Camera.main.GetComponent<AudioSource>();
        AudioSource buttonAudio = GetComponent<AudioSource>();
        //关卡管理器
        _LevelManger = GetComponent<LevelManger>();

        //动态查找物体
        _Canvas = transform.Find("Canvas");
        //成就界面
        Transform _TaskPanel = _Canvas.Find("TaskPanel");
        //转盘界面
        _TurntablePanel = _Canvas.Find("TurntablePanel").gameObject;
        //开局关卡信息界面
        _LevelInfoPanel = _Canvas.Find("LevelInfoPanel").gameObject;
        //底部功能
        Transform down = _Canvas.Find("Interface/Down");
        //道具管理器
        propsManager = down.GetComponent<PropsManager>();
        //每日签到
        GameObject _DailyRewardPanel = _Canvas.Find("DailyRewardPanel").gameObject;
        //我的钱包
        GameObject _MyWalletPanel = _Canvas.Find("MyWalletPanel").gameObject;
        //游戏失败界面
        _GameFailPanel = _Canvas.Find("GameFailPanel").gameObject;
        //游戏胜利界面
        _GameWinPanel = _Canvas.Find("GameWinPanel").gameObject;
        //宝箱界面
        _TreasurePanel = _Canvas.Find("TreasurePanel").gameObject;
        //设置界面
        GameObject _SettingPanel = _Canvas.Find("SettingPanel").gameObject;
        //点击页面遮罩
        _StopClick = _Canvas.Find("StopClick").gameObject;
        //开局界面背景
        Transform _LevelInfoBG = _LevelInfoPanel.transform.Find("Info/BG");
        //游戏顶部背景
        Transform _Up = _Canvas.Find("Interface/UpUIShow");
        //关卡信息板
        Transform _LevelInfoBoard = _Up.Find("LevelInfoBoard");
        //目标列表
        Transform _TargetList = _Up.Find("TargetList");
        //目标位置
        Transform _TargetPos = _Up.Find("TargetPos");
        //开局目标列表
        Transform _StartTargetList = _LevelInfoBG.Find("StartTargetList");
        //开局目标列表 目标们的位置
        Transform _TargerPos = _LevelInfoBG.Find("TargerPos");
        //设置界面
        Transform _BG = _SettingPanel.transform.Find("BG");
        //成就界面打开按钮
        Button _TaskBtn = down.Find("TaskBtn").GetComponent<Button>();
        //成就界面小红点
        _DotTips = _TaskBtn.transform.Find("DotTips").gameObject;
        //设置震动按钮
        Toggle _VibrateToggle = _BG.Find("VibrateToggle").GetComponent<Toggle>();
        //设置是否关闭音乐
        Toggle _BGMToggle = _BG.Find("BGMToggle").GetComponent<Toggle>();
        //设置是否关闭声音
        Toggle _SoundToggle = _BG.Find("BtnMuteToggle").GetComponent<Toggle>();
        //开局界面关卡数字
        _StartLevelTe = _LevelInfoBG.Find("TitleBoard/StartLevelTe").GetComponent<Text>();
        //关卡步数
        _StepTe = _LevelInfoBoard.Find("StepNumTe").GetComponent<Text>();
        //关卡数量
        _LevelTe = _LevelInfoBoard.Find("LevelTe").GetComponent<Text>();
        //提现进度 填充图片
        _CashWithdSlider = _Up.Find("Up/CashWithd/CashWithdSlider").GetComponent<Slider>();
        // The sliders must be found before the two texts, because the texts are looked up as
        // children of the slider transforms.
        _PrWithdSlider = _Up.Find("Up/ProWithd/ProWithdSlider").GetComponent<Slider>();
        //进度数据
        _ProTe = _PrWithdSlider.transform.Find("ProgressTe").GetComponent<Text>();
        _CaTe = _CashWithdSlider.transform.Find("CashTe").GetComponent<Text>();
        //每日/成就界面
        Transform _DailyTaskContent = _TaskPanel.Find("BG/DailyTask/Mask/Content");
        Transform _AchTaskContent = _TaskPanel.Find("BG/AchTask/Mask/Content");
        //初始化钱包
        _MyWalletPanel.GetComponent<WalletManager>().InitialData();

        // 胜利完成动画 目标图片的位置
        for (int i = 1; i <= 5; i++)
        {
            // Anchors are found by the names Pos1 to Pos5 into fixed arrays of five, so at most
            // five layout positions exist.
            tarPos[i - 1] = _TargetPos.Find("Pos" + i);
            startTargetPos[i - 1] = _TargerPos.Find("Pos" + i);
        }
        // 目标 和 目标图片
        int length = _TargetList.childCount;
        // All goal arrays are sized by the child count of TargetList. The start-panel list is
        // indexed with the same i, so it needs at least as many children. originTargetNum shares
        // this size, which caps how many goals SetTargetInfo can accept.
        _Target = new Transform[length];
        _TargetTe = new Text[length];
        _TargetImg = new Image[length];
        _PassImage = new GameObject[length];

        // 开局目标 和 目标图片
        _StartTarget = new Transform[length];
        _StartTargetImg = new Image[length];
        _StartTargetTe = new Text[length];
        originTargetNum = new int[length];
        for (int i = 0; i < length; i++)
        {
            Transform target = _TargetList.GetChild(i);
            _Target[i] = target;
            _TargetImg[i] = target.GetComponent<Image>();
            _PassImage[i] = target.Find("PassImage").gameObject;
            _TargetTe[i] = target.Find("TargetTe").GetComponent<Text>();

            Transform startTarget = _StartTargetList.GetChild(i);
            _StartTarget[i] = startTarget;
            _StartTargetImg[i] = startTarget.GetComponent<Image>();
            _StartTargetTe[i] = startTarget.Find("TargetTe").GetComponent<Text>();
        }

        //直接复活
        string res = GameManager.gameManager.GetLevelWindow("sl_hb_video");
        // An empty or null configuration gives the defaults: level 3, step 1.
        if (res == ""||res==null)
        {
            startLevel = 3;
            step = 1;
        }
        else
        {
            // The configuration is split on '#'. For example, "5#2" gives startLevel 5 and step 2.
            string[] strs = res.Split('#');
            if (strs[0] != null && strs[1] != null)
            {
                startLevel = int.Parse(strs[0]);
                step = int.Parse(strs[1]);
            }
        }


        //退出
        _BG.Find("ExitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Leaving the level clears the red-paper counter, the generation ban and the game-over
            // flag, plays the open sound, hides the feed ad, then loads StartScene asynchronously.
            GameManager.gameManager.ExistRedPaperNum = 0;
            GameManager.gameManager.IsBanRedPaperGen = false;
            GameManager.gameManager.GameOver = false;
            GameManager.gameManager.PlayUISound(openClip);
            GameManager.gameManager.HideAdFlow();
            SceneManager.LoadSceneAsync("StartScene");
        });
        //打开设置
        _Up.Find("Setting").GetComponent<Button>().onClick.AddListener(() =>
        {
            // This guard, repeated on the other bottom and top buttons, ignores clicks while a
            // prop is in use.
            if (propsManager.IsInUseProps)
                return;
            // While the settings panel is open, ball clicks are disabled; the close button
            // re-enables them through ActiveClick.
            GameManager.gameManager.CanClickBall = false;
            GameManager.gameManager.PlayUISound(btnClip);
            _SettingPanel.SetActive(true);
        });
        //开关震动
        _VibrateToggle.onValueChanged.AddListener((bool isOn) =>
        {
            buttonAudio.Play();
            GameManager.gameManager.Vibrate = isOn;
        });
        //开关BGM
        _BGMToggle.onValueChanged.AddListener((bool isOn) =>
        {
            buttonAudio.Play();
            // A toggle that is on means sound is on, so the mute flags store the inverse of isOn.
            bgmAudio.mute = !isOn;
            GameManager.gameManager.BGMMute = !isOn;
        });
        //开关音效
        _SoundToggle.onValueChanged.AddListener((bool isOn) =>
        {
            buttonAudio.Play();
            buttonAudio.mute = !isOn;
            GameManager.gameManager.ButtonMute = !isOn;
        });
        //关闭设置
        _BG.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            _SettingPanel.SetActive(false);
            GameManager.gameManager.PlayUISound(btnClip);
            GameManager.gameManager.ActiveClick();
        });
        //打开转盘
        down.Find("TurntableBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (propsManager.IsInUseProps)
                return;
            buttonAudio.Play();
            _TurntablePanel.SetActive(true);
        });
        //打开任务界面
        _TaskBtn.onClick.AddListener(() =>
        {
            if (propsManager.IsInUseProps)
                return;
            buttonAudio.Play();
            _TaskPanel.gameObject.SetActive(true);
        });
        //生成微信红包
        down.Find("GenRedPaperBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (propsManager.IsInUseProps)
                return;
            // The red-paper count rises before the progress prefab is created; MoveToUp reads this
            // count to decide where icons sit in the draw order.
            GameManager.gameManager.ExistRedPaperNum++;
            buttonAudio.Play();
            GameObject redPaperProgress = GameObject.Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas);
            // The new prefab is parented to the canvas and given the Generate use type together
            // with its key string.
            redPaperProgress.GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.Generate, "gd_hb_video");
        });
        //重新开始游戏
        _BG.Find("PlayAgainBtn").GetComponent<Button>().onClick.AddListener(OnClickRestartBtn);

        //每日任务初始化
        for (int i = 0; i < _DailyTaskContent.childCount; i++)
        {
            DailyTaskItem taskItem = _DailyTaskContent.GetChild(i).GetComponent<DailyTaskItem>();
            taskItem.InitialData();
            taskItem.transform.Find("GoBtn").GetComponent<Button>().onClick.AddListener(()=> {
                // The item id is read at click time from the parent of the currently selected
                // button, so a single listener shape serves every task row.
                switch (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<DailyTaskItem>().id)
                {
                    case (int)DailyTask.Turntable:
                        _TurntablePanel.SetActive(true);
                        break;
                    case (int)DailyTask.WatchVideos:
                        _DailyRewardPanel.SetActive(true);
                        break;
                    default:
                        break;
                }
                // The task panel closes after any Go click, including ids that open nothing.
                _TaskPanel.gameObject.SetActive(false);
            });
        }
        //成就任务初始化
        for (int i = 0; i < _AchTaskContent.childCount; i++)
        {
            AchieveTaskItem taskItem = _AchTaskContent.GetChild(i).GetComponent<AchieveTaskItem>();
            taskItem.InitialData();
            taskItem.transform.Find("GoBtn").GetComponent<Button>().onClick.AddListener(() => {
                switch (EventSystem.current.currentSelectedGameObject.transform.parent.GetComponent<AchieveTaskItem>().id)
                {
                    case (int)AchieveTask.Turntable:
                        _TurntablePanel.SetActive(true);
                        break;
                    case (int)AchieveTask.WatchVideos:
                        _DailyRewardPanel.SetActive(true);
                        break;
                    case (int)AchieveTask.Withdraw:
                        _MyWalletPanel.SetActive(true);
                        break;
                    default:
                        break;
                }
                _TaskPanel.gameObject.SetActive(false);
            });
        }

        //初始化设置
        _VibrateToggle.isOn = PlayerPrefs.GetInt("Vibrate", 1) == 1 ? true : false;
        _BGMToggle.isOn = PlayerPrefs.GetInt("BGMMute", 0) == 0 ? true : false;
        _SoundToggle.isOn = PlayerPrefs.GetInt("ButtonMute", 0) == 0 ? true : false;
    }

    /// <summary>
    /// Start loads assets and fills the displays after every Awake has run, so panel references and
    /// static setters are ready.
    /// </summary>
    private void Start()
    {
        //胜利 失败提示音
        winClip = Resources.Load<AudioClip>("Audio/ui_level_complete");
        failAudio = Resources.Load<AudioClip>("Audio/fail");
        openClip = Resources.Load<AudioClip>("Audio/ui_open");
        btnClip = Resources.Load<AudioClip>("Audio/ui_level_goal");
        //各类球的图标
        redIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Red.ToString());
        yellowIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Yellow.ToString());
        purpleIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Purple.ToString());
        blueIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Blue.ToString());
        pinkIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Pink.ToString());
        greenIcon = Resources.Load<Sprite>("Sprite/" + Target.Ball_Green.ToString());
        eggIcon = Resources.Load<Sprite>("Sprite/" + Target.Egg.ToString());
        darkCloudIcon = Resources.Load<Sprite>("Sprite/" + Target.DarkClouds.ToString());
        iceBlockIcon = Resources.Load<Sprite>("Sprite/" + Target.IceBlock.ToString());
        stoneIcon = Resources.Load<Sprite>("Sprite/" + Target.Stone.ToString());

        //提现进度
        SetProgressTe = GameManager.gameManager.RefreshProgress();

        //每日签到履行
        DailyRewardManager _DailyRewardPanel = _Canvas.Find("DailyRewardPanel").GetComponent<DailyRewardManager>();
        // Initial must run before UpdateMoney; the returned balance then feeds the cash text and
        // slider.
        _DailyRewardPanel.Initial();
        //钱包余额
        SetCashTe = _DailyRewardPanel.UpdateMoney();
        //开局关卡信息界面
        _LevelInfoPanel.SetActive(true);
        //显示信息流广告
        GameManager.gameManager.PlayeAdFlow();
        //检查是否存在没领取的奖励（主要用于游戏退出时）
        TaskIsHasFinish();
    }

    //检查是否存在没领取的奖励
    public void TaskIsHasFinish()
    {
        // The red dot shows when either the daily check or the achievement check reports an
        // unclaimed reward, and hides otherwise.
        if (GameData.gameData.CheckDailyState()||GameData.gameData.CheckAchieveState())
        {
            _DotTips.SetActive(true);
        }
        else
        {
            _DotTips.SetActive(false);
        }
    }

    //步数增长动画
    public void StepScaleChange()
    {
        // The step text scales to 1.5 over 0.1 seconds, and two Yoyo loops bring it back, for
        // about 0.2 seconds in total. OnComplete then snaps the scale to exactly one.
        _StepTe.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.1f).SetLoops(2, LoopType.Yoyo).SetAutoKill().OnComplete(ChangeScaleEnd);
    }

    //步数增长动画结束
    void ChangeScaleEnd()
    {
        _StepTe.transform.localScale = Vector3.one;
    }
    #endregion

    #region 按钮点击事件
    //失败时重新开始游戏
    public void OnClickRestartBtn()
    {
        // Pending Invoke calls on Eliminate are cancelled before the level is torn down, so none
        // of them fire into the rebuilt level.
        eliminate.CancelInvoke();
        //删除所有小球图标
        for (int i = 0; i < ballIconList.Count; i++)
        {
            // Destroyed Unity objects compare equal to null, so icons that are already gone are
            // skipped. The list itself is not cleared here.
            if (ballIconList[i] != null)
            {
                Destroy(ballIconList[i]);
            }
        }

        // Egg objects are found by the "Egg" tag and destroyed alongside the icons.
        GameObject[] eggs = GameObject.FindGameObjectsWithTag("Egg");
        foreach (GameObject item in eggs)
        {
            Destroy(item);
        }

        GameManager.gameManager.ExistRedPaperNum = 0;
        GameManager.gameManager.IsBanRedPaperGen = false;
        // Red-paper state returns to its starting values: no papers exist, generation is allowed,
        // and the maximum is 1.
        eliminate.GenerateRedPaperMax = 1;
        GameManager.gameManager.IsWin = false;
        GameManager.gameManager.GameOver = false;
        GameManager.gameManager.CanClickBall = true;
        // The current level object is found by the "Level" tag and destroyed before BeginLevel
        // builds it again.
        Destroy(GameObject.FindGameObjectWithTag("Level"));
        //重新生成关卡
        _LevelManger.BeginLevel();
        GameManager.gameManager.PlayUISound(btnClip);

        // The elimination counter is reset, then ball spawning restarts on the BornBall of
        // eliminate.NowLevel once the level has been rebuilt.
        eliminate.Counter = 0;
        //重新开始生成小球
        eliminate.NowLevel.GetComponent<BornBall>().StartBornBall();
        _StopClick.SetActive(false);
    }

    //成功进入下一关时
    public void OnClickNextLevelBtn()
    {
        GameManager.gameManager.ExistRedPaperNum = 0;
        GameManager.gameManager.IsBanRedPaperGen = false;
        eliminate.GenerateRedPaperMax = 1;
        //成就任务串连达成
        int achieveId = (int)AchieveTask.Challenge;
        // The achievement challenge counter rises on every win with no upper limit.
        int achieveNum = PlayerPrefs.GetInt("AchieveTask" + achieveId, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + achieveId, achieveNum);
        //如果达到任务当日挑战上限停止计数
        int id = (int)DailyTask.Challenge;
        // The daily challenge counter only rises while the stored value is below 6. For example, 5
        // becomes 6, and 6 stays 6.
        if (PlayerPrefs.GetInt("DailyTask" + id) < 6)
        {
            int dailyNum = PlayerPrefs.GetInt("DailyTask" + id, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + id, dailyNum);
        }
        GameManager.gameManager.IsWin = false;
        GameManager.gameManager.GameOver = false;
        GameManager.gameManager.CanClickBall = true;
        // The finished level is found by its instantiated name, "Level_" plus the level number
        // plus "(Clone)". This must happen before CurrentLevel changes, or the name would point at
        // the next level.
        GameObject go = GameObject.Find("Level_" + GameData.gameData.CurrentLevel + "(Clone)");
        Destroy(go);
        // Levels wrap after 200. For example, 199 goes to 200, and 200 goes back to 1.
        if (GameData.gameData.CurrentLevel >= 200)
        {
            GameData.gameData.CurrentLevel = 1;
        }
        else
        {
            GameData.gameData.CurrentLevel += 1;
        }
        // Both the win count on GameWin and this class's static winCount go up once per next-level
        // click.
        GameWin.winCount++;
        winCount++;
        _LevelManger.BeginLevel();
        GameManager.gameManager.PlayUISound(btnClip);
        // The info panel reopens so the new level's goals are shown before play.
        _LevelInfoPanel.SetActive(true);

        eliminate.Counter = 0;
        _LevelInfoPanel.SetActive(true);
        _StopClick.SetActive(false);
    }
    #endregion

    #region 目标完成动画
    //移动小球达成目标肖像
    public void MoveToUp(int index, Target target, Transform t, Quaternion rotation)
    {
        //取出小球图标
        Transform ball = PoolManager.Instance.GetObj("Other/BallIcon").transform;
        // The icon comes from the pool, is reparented under the canvas with unit scale, and starts
        // at the world position and rotation of the source.
        ball.SetParent(_Canvas);
        ball.localScale = Vector3.one;
        ball.position = t.position;
        ball.rotation = rotation;
        ballIconList.Add(ball.gameObject);
        // When a red paper exists, the icon moves to sibling index 1. In UGUI later siblings draw
        // on top, so the icon renders beneath elements added after it.
        if (GameManager.gameManager.ExistRedPaperNum > 0)
        {
            ball.transform.SetSiblingIndex(1);
        }
        Image ballImage = ball.GetComponent<Image>();
        // A target with no case here, such as Lock, keeps whatever sprite the pooled icon already
        // had.
        switch (target)
        {
            case Target.Ball_Blue:
                ballImage.sprite = blueIcon;
                break;
            case Target.Ball_Green:
                ballImage.sprite = greenIcon;
                break;
            case Target.Ball_Pink:
                ballImage.sprite = pinkIcon;
                break;
            case Target.Ball_Purple:
                ballImage.sprite = purpleIcon;
                break;
            case Target.Ball_Red:
                ballImage.sprite = redIcon;
                break;
            case Target.Ball_Yellow:
                ballImage.sprite = yellowIcon;
                break;
            case Target.IceBlock:
                ballImage.sprite = iceBlockIcon;
                break;
            case Target.Stone:
                ballImage.sprite = stoneIcon;
                break;
            case Target.DarkClouds:
                ballImage.sprite = darkCloudIcon;
                break;
            case Target.Egg:
                ballImage.sprite = eggIcon;
                break;
            default:
                break;
        }
        // The icon flies to goal slot index through UIToMove, so index must be below the number of
        // TargetList children.
        ball.GetComponent<BallIconMove>().UIToMove(_Target[index].position);
    }

    //移动小球达成目标肖像（密集型）
    public void MoveToUp(Line line, Target target, Transform origin, Transform targetPos, Quaternion rotation)
    {
        // This overload sets up the icon the same way but hands the line and an explicit
        // destination to LockToMove instead of a goal slot.
        Transform ball = PoolManager.Instance.GetObj("Other/BallIcon").transform;
        ball.SetParent(_Canvas);
        ball.localScale = Vector3.one;
        ball.rotation = rotation;
        ball.position = origin.position;
        ballIconList.Add(ball.gameObject);
        if (GameManager.gameManager.ExistRedPaperNum > 0)
        {
            ball.SetSiblingIndex(1);
        }
        Image ballImage = ball.GetComponent<Image>();
        switch (target)
        {
            case Target.Ball_Blue:
                ballImage.sprite = blueIcon;
                break;
            case Target.Ball_Green:
                ballImage.sprite = greenIcon;
                break;
            case Target.Ball_Pink:
                ballImage.sprite = pinkIcon;
                break;
            case Target.Ball_Purple:
                ballImage.sprite = purpleIcon;
                break;
            case Target.Ball_Red:
                ballImage.sprite = redIcon;
                break;
            case Target.Ball_Yellow:
                ballImage.sprite = yellowIcon;
                break;
            case Target.IceBlock:
                ballImage.sprite = iceBlockIcon;
                break;
            case Target.Stone:
                ballImage.sprite = stoneIcon;
                break;
            case Target.DarkClouds:
                ballImage.sprite = darkCloudIcon;
                break;
            case Target.Egg:
                ballImage.sprite = eggIcon;
                break;
            default:
                break;
        }
        ball.GetComponent<BallIconMove>().LockToMove(line, targetPos.position);
    }
    #endregion

    #region 设置关卡信息
    //设置关卡的信息
    public void SetTargetInfo(int length, Target[] targets, int[] targetsNum)
    {
        // The start panel shows the level number converted by NumToChinese, while the top board
        // uses plain digits.
        string allSpell = "第" + GameManager.gameManager.NumToChinese(GameData.gameData.CurrentLevel.ToString()) + "关";
        _LevelTe.text = "第" + GameData.gameData.CurrentLevel.ToString() + "关";
        _StartLevelTe.text = allSpell;
        // length must not exceed the TargetList child count, and targets and targetsNum need at
        // least length entries, or the indexing below throws.
        targetNum = length;
        for (int i = 0; i < targetNum; i++)
        {
            originTargetNum[i] = targetsNum[i];
        }
        //显示本关目标，隐藏多余目标
        for (int i = 0; i < _Target.Length; i++)
        {
            if (i < length)
            {
                _Target[i].gameObject.SetActive(true);
                _StartTarget[i].gameObject.SetActive(true);
                Sprite spr = null;
                // Both groups load the sprite named after the enum value; any other value leaves
                // spr null, which clears the image.
                switch (targets[i])
                {
                    case Target.Ball_Blue:
                    case Target.Ball_Green:
                    case Target.Ball_Pink:
                    case Target.Ball_Purple:
                    case Target.Ball_Red:
                    case Target.Ball_Yellow:
                        spr = Resources.Load<Sprite>("Sprite/" + targets[i].ToString());
                        break;
                    case Target.IceBlock:
                    case Target.DarkClouds:
                    case Target.Stone:
                    case Target.Lock:
                    case Target.Egg:
                        spr = Resources.Load<Sprite>("Sprite/" + targets[i].ToString());
                        break;
                    default:
                        break;
                }
                _TargetImg[i].sprite = spr;
                _StartTargetImg[i].sprite = spr;
                _StartTargetTe[i].text = targetsNum[i].ToString();
            }
            else
            {
                _Target[i].gameObject.SetActive(false);
                _StartTarget[i].gameObject.SetActive(false);
            }
        }
        // RefreshTarget loops over targetsNum.Length rather than length, so the count array should
        // hold only this level's goals.
        RefreshTarget(targetsNum);
        //设置位置
        switch (length)
        {
            // With 1 or 3 goals, the goals take Pos1 onward. With 2 goals, they take Pos4 and
            // Pos5; for example, goal 0 goes to Pos4 and goal 1 to Pos5. Any other count keeps the
            // positions set in the scene.
            case 1:
            case 3:
                for (int i = 0; i < length; i++)
                {
                    _Target[i].position = tarPos[i].position;
                    _StartTarget[i].position = startTargetPos[i].position;
                }
                break;
            case 2:
                for (int i = 0; i < 2; i++)
                {
                    _Target[i].position = tarPos[i + 3].position;
                    _StartTarget[i].position = startTargetPos[i + 3].position;
                }
                break;
            default:
                break;
        }
    }

    //刷新目标数量
    public void RefreshTarget(int[] targetsNum)
    {
        for (int i = 0; i < targetsNum.Length; i++)
        {
            // A count of zero or below hides the number and shows the pass image; a positive count
            // shows the number instead.
            if (targetsNum[i] <= 0)
            {
                _TargetTe[i].gameObject.SetActive(false);
                _PassImage[i].SetActive(true);
            }
            else
            {
                _TargetTe[i].gameObject.SetActive(true);
                _PassImage[i].SetActive(false);
                _TargetTe[i].text = targetsNum[i].ToString();
            }
        }
    }
    #endregion
    /// <summary>
    /// On a win, this only plays the win clip through GameManager.
    /// </summary>
    public void GameIsWin()
    {
        GameManager.gameManager.PlaySound(winClip);
    }
    /// <summary>
    /// On a loss, this only plays the fail clip.
    /// </summary>
    public void GameFail()
    {
        GameManager.gameManager.PlaySound(failAudio);
    }
    public void PlayInsertAd()
    {
        // Requests the interstitial ad under the placement key "exit_system".
        GameManager.gameManager.PlayInsert("exit_system");
    }
    public void PlayInsertAdCase()
    {
        // The interstitial is skipped while the turntable panel is active in the hierarchy.
        if (!_TurntablePanel.activeInHierarchy)
        { 
            PlayInsertAd();
        }
    }
}
