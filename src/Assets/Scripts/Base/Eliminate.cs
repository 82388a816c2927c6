/*
 * Runs tap-to-clear play for one level. A tap on a ball flood-fills same-tagged neighbours into
 * readyArea, adds the ice, cloud and matching jelly around them, and DeleteReadyArea then removes
 * everything collected, updates steps, targets and PlayerPrefs counters, and asks BornBall for
 * replacement balls. Clears of four or more spawn red booster balls, and each frame same-kind
 * booster pairs that touch are pulled together and merged into the next tier. The meteor, hammer
 * and tornado props go through the same removal rules while propsManager.IsInUseProps is set.
 * NowLevel must be assigned and initStructure run before any tap, because every pass indexes
 * readyArea and inquireArea by group name and ResetArea creates those keys.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Eliminate : MonoBehaviour
{
    /// <summary>
    /// Number of booster balls that may still be flagged as red bags; CreatBooster and
    /// BornNewBooster take one from it each time they flag a booster, and at 0 no new flag is
    /// rolled.
    /// </summary>
    private int generateRedPaperMax = 1;
    public int GenerateRedPaperMax
    {
        get { return generateRedPaperMax; }
        set { generateRedPaperMax = value; }
    }

    /// <summary>
    /// Booster prefabs by tier, filled in Start: 0 red, 1 chuck, 2 bomb. BornNewBooster uses the
    /// index as the result tier, so a red pair yields index 1 and a chuck pair yields index 2.
    /// </summary>
    private GameObject[] BoosterBallList = new GameObject[3];
    private BornBall bornBall;
    private LevelTarget levelTarget;
    private PropsManager propsManager;
    private UITitleManger titleManger;
    private RaycastHit2D hit;
    /// <summary>
    /// World position of the last ball or booster hit by an ordinary tap; CreatBooster spawns the
    /// new booster there. Prop taps do not update it.
    /// </summary>
    private Vector3 _clickPos;
    /// <summary>
    /// Units per second at which the two members of a fusing pair move toward their midpoint.
    /// </summary>
    private float speed = 2.5f;
    [HideInInspector]
    public List<Timer> TimerGroup = new List<Timer>();
    /// <summary>
    /// Enabled at the end of ClearPropsBall, after the remaining boosters have been set off.
    /// </summary>
    private GameObject _Scavenger;
    private GameObject _WinAnimation;
    /// <summary>
    /// Seconds since the last accepted ordinary tap; a tap counts only once this reaches 0.2, and
    /// any accepted release resets it, whether or not the raycast hit anything.
    /// </summary>
    private float _invokeTime;
    /// <summary>
    /// Streak of consecutive clears of four or more balls, used to choose the click sound; a clear
    /// of one to three balls sets it back to 0.
    /// </summary>
    private int counter;

    /// <summary>
    /// Objects collected for removal, keyed by group name. The key "BoosterBallReadyParents" holds
    /// other boosters caught in a blast; these are queued for detonation instead of being
    /// destroyed.
    /// </summary>
    private Dictionary<string, List<GameObject>> readyArea = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Objects already visited by FindBall or BoosterBallDiscern in the current pass. Checking this
    /// set is what stops the recursion, and ResetArea empties it after each clear.
    /// </summary>
    private Dictionary<string, List<GameObject>> inquireArea = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Each info table holds "group", "length", "elimateInterval" and "diagonal". MarginTraversal
    /// casts the last two to float to get the reach around a cleared ball.
    /// </summary>
    private Hashtable iceInfo = new Hashtable();
    private Hashtable stoneInfo = new Hashtable();
    private Hashtable cloudInfo = new Hashtable();
    private Hashtable jellyInfo = new Hashtable();

    private List<GameObject> readyBallGroup = new List<GameObject>();
    private List<GameObject> findBallGroup = new List<GameObject>();

    /// <summary>
    /// Boosters caught in a blast, moved here by DeleteReadyArea. ClickReadyBoosterBall drains the
    /// list later in the same Update while the game is running.
    /// </summary>
    private List<GameObject> readyBoosterBall = new List<GameObject>();

    /// <summary>
    /// Live boosters of each kind. The red and chuck lists are scanned every frame for fusing
    /// pairs; the bomb list is never scanned, so bombs do not merge.
    /// </summary>
    private List<GameObject> boosterBallGroup_red = new List<GameObject>();
    private List<GameObject> boosterBallGroup_chuck = new List<GameObject>();
    private List<GameObject> boosterBallGroup_bomb = new List<GameObject>();

    /// <summary>
    /// Pairs of same-kind boosters that are moving toward each other to merge. Each entry is a
    /// two-element list, and CheckingTwainGroup keeps any booster from sitting in more than one
    /// pair.
    /// </summary>
    public List<List<GameObject>> fuseTwainGroup = new List<List<GameObject>>();

    /// <summary>
    /// Returns the win animation object found in Awake; ClearPropsBall enables it.
    /// </summary>
    public GameObject WinPanel
    {
        get
        {
            return _WinAnimation;
        }
    }
    /// <summary>
    /// Write-only, so outside code can reset the click-sound streak.
    /// </summary>
    public int Counter
    {
        set
        {
            counter = value;
        }
    }

    public List<GameObject> BoosterBallGroup_red
    {
        get
        {
            return boosterBallGroup_red;
        }
    }
    public List<GameObject> BoosterBallGroup_chuck
    {
        get
        {
            return boosterBallGroup_chuck;
        }
    }
    public List<GameObject> BoosterBallGroup_bomb
    {
        get
        {
            return boosterBallGroup_bomb;
        }
    }

    private AudioClip cloudDestroy;
    private AudioClip props_RedSound;
    private AudioClip props_YellowSound;
    private AudioClip props_PurpleSound;
    private AudioClip iceBlockDestroy;
    private AudioClip stoneDestroy;
    private AudioClip propsDesLv1_RedSound;
    private AudioClip propsDesLv2_RedSound;
    private AudioClip propsDesLv3_RedSound;
    private AudioClip meteorAudio;
    private AudioClip tornadoAudio;
    private AudioClip hammerAudio;
    private AudioClip inactivePosAudio;
    private AudioClip propsDesLv1_YellowSound;
    private AudioClip propsDesLv2_YellowSound;
    private AudioClip propsDesLv3_YellowSound;
    private AudioClip propsDesLv1_PurpleSound;
    private AudioClip propsDesLv2_PurpleSound;
    private AudioClip propsDesLv3_PurpleSound;
    private AudioClip click_Red;
    private AudioClip click_Yellow;
    private AudioClip click_Purple;
    private AudioClip clickF1;
    private AudioClip clickF2;
    private AudioClip clickF3;
    private AudioClip clickF4;
    
    /// <summary>
    /// Finds children by fixed path. If a path is missing, Find returns null and the .gameObject or
    /// GetComponent access throws, so these children must be under this object.
    /// </summary>
    void Awake()
    {
        _Scavenger = transform.Find("Scavenger").gameObject;
        _WinAnimation = transform.Find("Canvas/WinAnimation").gameObject;
        titleManger = GetComponent<UITitleManger>();
        propsManager = transform.Find("Canvas/Interface/Down").GetComponent<PropsManager>();
    }
    /// <summary>
    /// Loads the booster prefabs and sound clips from Resources by path. A wrong path leaves the
    /// field null rather than throwing.
    /// </summary>
    void Start()
    {
        initInfo();
        BoosterBallList[0] = Resources.Load<GameObject>("Prefab/Props/BoosterRed");
        BoosterBallList[1] = Resources.Load<GameObject>("Prefab/Props/BoosterChuck");
        BoosterBallList[2] = Resources.Load<GameObject>("Prefab/Props/BoosterBomb");
        props_RedSound = Resources.Load<AudioClip>("Audio/hatchling_RedProps");
        props_PurpleSound = Resources.Load<AudioClip>("Audio/hatchling_PurpleProps");
        props_YellowSound = Resources.Load<AudioClip>("Audio/hatchling_YellowProps");
        iceBlockDestroy = Resources.Load<AudioClip>("Audio/glass_destroy_04");
        stoneDestroy = Resources.Load<AudioClip>("Audio/rock_destroyed_02");
        cloudDestroy = Resources.Load<AudioClip>("Audio/nightmare_cloud_destroyed_01");
        propsDesLv1_RedSound = Resources.Load<AudioClip>("Audio/explosion_medium_red_01");
        propsDesLv2_RedSound = Resources.Load<AudioClip>("Audio/explosion_medium_red_02");
        propsDesLv3_RedSound = Resources.Load<AudioClip>("Audio/explosion_medium_red_03");
        propsDesLv1_YellowSound = Resources.Load<AudioClip>("Audio/explosion_medium_chuck_01");
        propsDesLv2_YellowSound = Resources.Load<AudioClip>("Audio/explosion_medium_chuck_02");
        propsDesLv3_YellowSound = Resources.Load<AudioClip>("Audio/explosion_medium_chuck_03");
        propsDesLv1_PurpleSound = Resources.Load<AudioClip>("Audio/explosion_big_bomb_01");
        propsDesLv2_PurpleSound = Resources.Load<AudioClip>("Audio/explosion_big_bomb_02");
        propsDesLv3_PurpleSound = Resources.Load<AudioClip>("Audio/explosion_big_bomb_03");
        clickF1 = Resources.Load<AudioClip>("Audio/ui_level_clickl");
        clickF2 = Resources.Load<AudioClip>("Audio/bird_appear_01");
        clickF3 = Resources.Load<AudioClip>("Audio/bird_appear_02");
        clickF4 = Resources.Load<AudioClip>("Audio/bird_appear_03");
        click_Red = Resources.Load<AudioClip>("Audio/hatchling_rescued_01");
        click_Yellow = Resources.Load<AudioClip>("Audio/hatchling_rescued_04");
        click_Purple = Resources.Load<AudioClip>("Audio/voice_bomb_special_01");
        meteorAudio = Resources.Load<AudioClip>("Audio/magicball_explosion_01");
        hammerAudio = Resources.Load<AudioClip>("Audio/matchable_to_matchable_03");
        tornadoAudio = Resources.Load<AudioClip>("Audio/tornado_01");
        inactivePosAudio = Resources.Load<AudioClip>("Audio/matchable_to_wall_05");
    }



    /// <summary>
    /// 初始化块Info对应的值
    /// </summary>
    private void initInfo()
    {
        // Diagonal is half the diagonal of a square with the given side: sqrt(0.7² × 2) / 2 ≈
        // 0.495. MarginTraversal adds 0.35 and the interval, so ice reaches about 0.495 + 0.35 +
        // 0.1 = 0.945 from a cleared ball.
        iceInfo["group"] = "IceGroup";
        iceInfo["length"] = 0.7f;
        iceInfo["elimateInterval"] = 0.1f;
        iceInfo["diagonal"] = Mathf.Sqrt(Mathf.Pow(0.7f, 2) * 2) / 2;
        stoneInfo["group"] = "StoneGroup";
        stoneInfo["length"] = 0.7f;
        stoneInfo["elimateInterval"] = 0.1f;
        stoneInfo["diagonal"] = Mathf.Sqrt(Mathf.Pow(0.7f, 2) * 2) / 2;
        // Clouds have length 0, so their diagonal is 0 and their reach is 0 + 0.35 + 0.5 = 0.85, a
        // little shorter than the reach for ice.
        cloudInfo["group"] = "CloudGroup";
        cloudInfo["length"] = 0f;
        cloudInfo["elimateInterval"] = 0.5f;
        cloudInfo["diagonal"] = Mathf.Sqrt(Mathf.Pow(0, 2) * 2) / 2;
        jellyInfo["group"] = "JellyGroup";
        jellyInfo["length"] = 0.7f;
        jellyInfo["elimateInterval"] = 0.1f;
        jellyInfo["diagonal"] = Mathf.Sqrt(Mathf.Pow(0.7f, 2) * 2) / 2;
    }

    //获得info信息
    public Hashtable GetInfo(string name)
    {
        // Only the four group names set up in initInfo give a table; any other name gives null.
        // MarginTraversal reads fields straight from the result, so only these names may be passed
        // to it.
        switch (name)
        {
            case "IceGroup":
                return iceInfo;
            case "StoneGroup":
                return stoneInfo;
            case "CloudGroup":
                return cloudInfo;
            case "JellyGroup":
                return jellyInfo;
            default:
                return null;
        }
    }
    /// <summary>
    /// 生成方案时，初始化架构
    ///     注释：读取工具生成的prefab中，预设定好架构
    /// </summary>
    public void initStructure()
    {
        // Creates the three empty containers under the current level before TidyParent, since
        // TidyParent finds BallParents and BoosterBallParents by name. ActiveBarriers and its
        // IceGroup, CloudGroup, StoneGroup, Line and JellyGroup children must already be in the
        // level prefab. The method ends with ResetArea so the dictionaries hold every group key
        // before the first tap.
        GameObject BallParents = new GameObject("BallParents");
        var _Parent = _nowLevel.transform;
        BallParents.transform.SetParent(_Parent);
        GameObject BoosterBallParents = new GameObject("BoosterBallParents");
        BoosterBallParents.transform.SetParent(_Parent);
        GameObject lockBallGroup = new GameObject("LockBallGroup");
        lockBallGroup.transform.SetParent(_Parent);
        _lockBallGroup = lockBallGroup;

        TidyParent();
        _nowLevel.GetComponent<BornBall>().GameBegin();
        readyBallGroup.Clear();
        findBallGroup.Clear();
        boosterBallGroup_red.Clear();
        boosterBallGroup_chuck.Clear();
        boosterBallGroup_bomb.Clear();
        ResetArea();
    }
    /// <summary>
    /// 整理层级
    /// </summary>
    public void TidyParent()
    {
        // Caches the nodes that GetNodeObject hands out. A missing child makes Find return null
        // and the following .gameObject throw NullReferenceException.
        _ballParent = _nowLevel.transform.Find("BallParents").gameObject;
        _boosterBallParent = _nowLevel.transform.Find("BoosterBallParents").gameObject;
        var _activeBarriers = _nowLevel.transform.Find("ActiveBarriers");
        _iceParent = _activeBarriers.Find("IceGroup").gameObject;
        _cloudGroup = _activeBarriers.Find("CloudGroup").gameObject;
        _stoneGroup = _activeBarriers.Find("StoneGroup").gameObject;
        _lineParent = _activeBarriers.Find("Line").gameObject;
        _jelly = _activeBarriers.Find("JellyGroup").gameObject;
    }
    /// <summary>
    /// 根据名字获得节点
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetNodeObject(string name)
    {
        // "BoosterBallReadyParents" has no node here and returns null, so boosterDetection and
        // FindBall return early for it.
        switch (name)
        {
            case "BallParents":
                return _ballParent;
            case "BoosterBallParents":
                return _boosterBallParent;
            case "IceGroup":
                return _iceParent;
            case "StoneGroup":
                return _stoneGroup;
            case "CloudGroup":
                return _cloudGroup;
            case "JellyGroup":
                return _jelly;
            case "Line":
                return _lineParent;
            case "LockBallGroup":
                return _lockBallGroup;
            default:
                return null;
        }
    }
    /// <summary>
    /// 重置消除区域
    /// </summary>
    public void ResetArea()
    {
        // Clear must come before the Adds because Dictionary.Add throws on an existing key. All
        // eight keys must exist, since FindBall, boosterDetection and DeleteReadyArea index the
        // dictionaries directly and a missing key throws KeyNotFoundException.
        if (readyArea != null)
            readyArea.Clear();
        if (inquireArea != null)
            inquireArea.Clear();
        readyArea.Add("BallParents", new List<GameObject>());
        inquireArea.Add("BallParents", new List<GameObject>());
        readyArea.Add("BoosterBallParents", new List<GameObject>());
        inquireArea.Add("BoosterBallParents", new List<GameObject>());
        readyArea.Add("BoosterBallReadyParents", new List<GameObject>());
        inquireArea.Add("BoosterBallReadyParents", new List<GameObject>());
        readyArea.Add("IceGroup", new List<GameObject>());
        inquireArea.Add("IceGroup", new List<GameObject>());
        readyArea.Add("CloudGroup", new List<GameObject>());
        inquireArea.Add("CloudGroup", new List<GameObject>());
        readyArea.Add("StoneGroup", new List<GameObject>());
        inquireArea.Add("StoneGroup", new List<GameObject>());
        readyArea.Add("LockBallGroup", new List<GameObject>());
        inquireArea.Add("LockBallGroup", new List<GameObject>());
        readyArea.Add("JellyGroup", new List<GameObject>());
        inquireArea.Add("JellyGroup", new List<GameObject>());
    }

    GameObject _nowLevel;
    public GameObject NowLevel
    {
        get { return _nowLevel; }
        // Caches the level's BornBall and LevelTarget. The value must not be null, because
        // GetComponent is called on it at once.
        set
        {
            _nowLevel = value;
            bornBall = _nowLevel.GetComponent<BornBall>();
            levelTarget = _nowLevel.GetComponent<LevelTarget>();
        }
    }
    GameObject _ballParent;
    GameObject _boosterBallParent;
    GameObject _iceParent;
    GameObject _cloudGroup;
    GameObject _stoneGroup;
    GameObject _lineParent;
    GameObject _lockBallGroup;
    GameObject _jelly;

    /// <summary>
    /// Order within a frame: handle the tap, find new fusing pairs, move pairs, tick timers, then
    /// detonate the boosters queued by this frame's clear. Pairs with a destroyed member are
    /// dropped in BoosterBallFuse before MoveTwainGroupMotion reads them.
    /// </summary>
    void Update()
    {
        GetMouseClickGoods();
        if (!GameManager.gameManager.GameOver)
        {
            BoosterBallFuse();
            MoveTwainGroupMotion();
        }
        ExecuteTimer();
        if (!GameManager.gameManager.GameOver)
            ClickReadyBoosterBall();
    }
    /// <summary>
    /// 检测道具使用中玩家的点击物体
    /// </summary>
    public void GetMouseClickGoods()
    {
        // Prop mode. A release is ignored while a UI element is selected in the EventSystem, so
        // pressing a prop button does not also fire the prop.
        if (propsManager.IsInUseProps)
        {
                if (Input.GetMouseButtonUp(0) && GameManager.gameManager.CanClickBall && !GameManager.gameManager.GameOver && EventSystem.current.currentSelectedGameObject == null)
                {
                    var clickPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    switch (propsManager.UsePropsIndex)
                    {
                        // Meteor: IsInUseProps is set true again after the button call, and
                        // CanClickBall stays false until Props1Check finishes and resets both. The
                        // prop is spent wherever the tap lands.
                        case 1:
                            propsManager.OnClickProps1Btn();
                            propsManager.IsInUseProps = true;
                            GameManager.gameManager.CanClickBall = false;
                            propsManager.Props1Num--;
                            PoolManager.Instance.GetObj("Effect/Meteor").transform.position = clickPos;
                            StartCoroutine(Props1Check(clickPos));
                            titleManger.TaskIsHasFinish();
                            break;
                        case 2:
                            // Hammer: the prop is spent only when the ray hits a Ball, IceBlock,
                            // Stone or booster; any other hit or an empty hit plays the inactive
                            // sound and leaves the prop ready for another tap.
                            hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                            if (hit)
                            {
                                if (hit.transform.GetComponent<Ball>() != null || hit.transform.CompareTag("IceBlock") || hit.transform.CompareTag("Stone") || hit.transform.CompareTag("booster"))
                                {
                                    propsManager.OnClickProps2Btn();
                                    propsManager.IsInUseProps = true;
                                    GameManager.gameManager.CanClickBall = false;
                                    propsManager.Props2Num--;
                                    PoolManager.Instance.GetObj("Effect/Hammer").transform.position = clickPos;
                                    StartCoroutine(Props2Check(hit.collider.gameObject));
                                    titleManger.TaskIsHasFinish();
                                }
                                else
                                    GameManager.gameManager.PlaySound(inactivePosAudio);
                            }
                            else
                                GameManager.gameManager.PlaySound(inactivePosAudio);
                            break;
                        case 3:
                            propsManager.OnClickProps3Btn();
                            propsManager.IsInUseProps = true;
                            GameManager.gameManager.CanClickBall = false;
                            propsManager.Props3Num--;
                            // The UseProps counters are updated here for the tornado; for the
                            // meteor and hammer, the coroutines do this instead.
                            PoolManager.Instance.GetObj("Effect/Tornado");//漩涡不要clickPos，直接全屏
                            GameManager.gameManager.PlaySound(tornadoAudio);
                            int taskAchieveHashCode = AchieveTask.UseProps.GetHashCode();
                            // Keys are the prefix plus the enum value's hash code. The achievement
                            // count always goes up, but the daily count goes up only while its
                            // stored value is below 3, so it stops at 3.
                            int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
                            PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
                            if (PlayerPrefs.GetInt("DailyTask" + DailyTask.UseProps.GetHashCode(), 0) < 3)
                            {
                                int taskDailyHashCode = DailyTask.UseProps.GetHashCode();
                                int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
                                PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
                            }
                            titleManger.TaskIsHasFinish();
                            break;
                    }
                }
        }
        else
        {
            // Ordinary tap, debounced to one per 0.2 seconds. _invokeTime keeps growing while no
            // release happens, so the first tap after a pause is accepted at once.
            _invokeTime += Time.deltaTime;
            if (_invokeTime >= 0.2f)
            {
                if (Input.GetMouseButtonUp(0) && GameManager.gameManager.CanClickBall && !GameManager.gameManager.GameOver)
                {
                    hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit)
                    {
                        GameObject target = hit.collider.gameObject;
                        // The hit object's position is stored before clearing, so a booster earned
                        // by this tap appears where the tapped object was.
                        _clickPos = target.transform.position;
                        ElimateBall(target);
                    }
                    _invokeTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// 使用自然力量道具的逻辑
    /// </summary>
    /// <param name="centerPos"></param>
    /// <returns></returns>
    IEnumerator Props1Check(Vector2 centerPos)
    {
        // Finds the level through the object tagged "Level" and collects every child within 1.5
        // units of the tap from six containers. After 0.9 seconds (the meteor sound starts at
        // 0.3), it removes those that still exist. Refills count balls, plus ice and stones whose
        // Obstacles.NeedBorn is set. For example, three balls and one NeedBorn stone in range give
        // BronColorBall(4).
        GameManager.gameManager.CanClickBall = false;
        int taskAchieveHashCode = AchieveTask.UseProps.GetHashCode();
        int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
        if (PlayerPrefs.GetInt("DailyTask" + DailyTask.UseProps.GetHashCode(), 0) < 3)
        {
            int taskDailyHashCode = DailyTask.UseProps.GetHashCode();
            int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
        }
        var _level = NowLevel;
        var levelTarget = _level.GetComponent<LevelTarget>();
        List<GameObject> go = new List<GameObject>();
        var _tf = GameObject.FindGameObjectWithTag("Level").transform;
        var _stoneTransform = _tf.Find("ActiveBarriers/StoneGroup");
        var _cloudTransform = _tf.Find("ActiveBarriers/CloudGroup");
        var _iceTransform = _tf.Find("ActiveBarriers/IceGroup");
        var _ballTransform = _tf.Find("BallParents");
        var _boosterBallTransform = _tf.Find("BoosterBallParents");
        var _lockBallTransform = _tf.Find("LockBallGroup");
        int count = 0;
        for (int i = 0; i < _ballTransform.childCount; i++)
        {
            Transform childTransform = _ballTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        for (int i = 0; i < _lockBallTransform.childCount; i++)
        {
            Transform childTransform = _lockBallTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        for (int i = 0; i < _iceTransform.childCount; i++)
        {
            Transform childTransform = _iceTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        for (int i = 0; i < _cloudTransform.childCount; i++)
        {
            Transform childTransform = _cloudTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        for (int i = 0; i < _stoneTransform.childCount; i++)
        {
            Transform childTransform = _stoneTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        for (int i = 0; i < _boosterBallTransform.childCount; i++)
        {
            Transform childTransform = _boosterBallTransform.GetChild(i);
            if (Vector2.Distance(childTransform.position, centerPos) <= 1.5f)
                go.Add(childTransform.gameObject);
        }
        GameManager.gameManager.PlaySoundDelay(meteorAudio, .3f); 
        yield return new WaitForSeconds(.9f);
        for (int i = 0; i < go.Count; i++)
        {
            GameObject childObj = go[i];
            // The Unity null check skips objects destroyed by another clear during the wait.
            if (childObj != null)
            {
                levelTarget.UpDateTargetSchedule(childObj.tag, childObj.transform);
                // Locked balls under LockBallGroup also carry a Ball component, so in this pass
                // they are destroyed and counted like free balls instead of being unlocked.
                if (childObj.GetComponent<Ball>() != null)
                {
                    count++;
                    ExamineRope(childObj.transform);
                    PoolManager.Instance.GetObj("Effect/BallClear").transform.position = childObj.transform.position;
                    Destroy(childObj);
                }
                else if (childObj.CompareTag("IceBlock"))
                {
                    StartCoroutine("DesroyGO", childObj);
                    Obstacles obs = childObj.GetComponent<Obstacles>();
                    if (obs != null && obs.NeedBorn)
                        count++;
                }
                else if (childObj.CompareTag("booster"))
                {
                    // Boosters are set off rather than destroyed; their own blast, if any, is
                    // handled through BoosterEffectTimer.
                    BoosterEffectTimer(childObj);
                }
                else if (childObj.CompareTag("Stone"))
                {
                    Obstacles obs = childObj.GetComponent<Obstacles>();
                    if (obs != null && obs.NeedBorn)
                        count++;
                    PoolManager.Instance.GetObj("Effect/StoneClear").transform.position = childObj.transform.position;
                    Destroy(childObj);
                    GameManager.gameManager.PlaySound(stoneDestroy);
                }
                else if (childObj.CompareTag("DarkClouds"))
                {
                    Destroy(childObj);
                    GameManager.gameManager.PlaySound(cloudDestroy);
                }
            }
        }
        // Prop mode and tapping are turned back on only after every collected object has been
        // handled, and the refill follows.
        propsManager.IsInUseProps = false;
        GameManager.gameManager.CanClickBall = true;
        _level.GetComponent<BornBall>().BronColorBall(count);
    }

    /// <summary>
    /// Hammer effect on the single collider that was hit, one second after the tap.
    /// </summary>
    IEnumerator Props2Check(GameObject child)
    {
        GameManager.gameManager.CanClickBall = false;
        int taskAchieveHashCode = AchieveTask.UseProps.GetHashCode();
        int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
        if (PlayerPrefs.GetInt("DailyTask" + DailyTask.UseProps.GetHashCode(), 0) < 3)
        {
            int taskDailyHashCode = DailyTask.UseProps.GetHashCode();
            int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
        }
        yield return new WaitForSeconds(1f);
        GameManager.gameManager.PlaySound(hammerAudio);
        if (child.GetComponent<Ball>() != null)//点到的是普通球
        {
            if (child.GetComponent<Ball>().isLockBall)
            {
                // A locked ball is only freed from its chain: no target update and no refill.
                examineLockBall(child);
            }
            else
            {
                ExamineRope(child.transform);
                PoolManager.Instance.GetObj("Effect/BallClear").transform.position = child.transform.position;
                Destroy(child);
                // Destroy is deferred to the end of the frame, so the tag and transform can still
                // be read after the Destroy call.
                _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
                bornBall.BronColorBall(1);
            }
        }
        else if (child.CompareTag("IceBlock"))
        {
            StartCoroutine("DesroyGO", child);
            _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
            Obstacles obs = child.GetComponent<Obstacles>();
            if (obs != null && obs.NeedBorn)
                bornBall.BronColorBall(1);
        }
        else if (child.CompareTag("booster"))
        {
            // The hit collider is on a child of the booster, so its parent, the booster root, is
            // passed on.
            BoosterEffectTimer(child.transform.parent.gameObject);
        }
        else if (child.CompareTag("Stone"))
        {
            PoolManager.Instance.GetObj("Effect/StoneClear").transform.position = child.transform.position;
            Destroy(child);
            GameManager.gameManager.PlaySound(stoneDestroy);
            _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
            Obstacles obs = child.GetComponent<Obstacles>();
            if (obs != null && obs.NeedBorn)
                bornBall.BronColorBall(1);
        }

        // Prop mode and tapping are turned back on only after the hammer target has been handled.
        propsManager.IsInUseProps = false;
        GameManager.gameManager.CanClickBall = true;
    }
    /// <summary>
    /// 消除小球
    /// </summary>
    /// <param name="target"></param>
    public void ElimateBall(GameObject target)
    {
        // For a free ball, the flood fill runs first, then ice and cloud around every collected
        // ball, then jelly matching the tapped ball's tag, and finally the removal. A ball with no
        // same-tagged neighbour collects nothing, so DeleteReadyArea sees a count of 0 and uses no
        // step.
        if (target.GetComponent<Ball>() != null)
        {
            if (!target.GetComponent<Ball>().isLockBall)
            {
                // When one step is left, this tap is flagged as the last one before anything is
                // removed.
                if (levelTarget.stepsNum == 1)
                {
                    GameManager.gameManager.LastClickBall = true;
                }
                FindBall(target, "BallParents");
                string[] groupList = { "IceGroup", "CloudGroup" };
                MarginTraversal(groupList);
                MarginTraversal("JellyGroup", target);
                DeleteReadyArea(false);
            }
        }
        else if (target.CompareTag("booster"))
        {
            if (levelTarget.stepsNum == 1)
            {
                GameManager.gameManager.LastClickBooster = true;
            }
            // The collider of a booster is on a child, so the parent root is set off. Tapping a
            // booster always uses one step.
            BoosterEffectTimer(target.transform.parent.gameObject);
            levelTarget.StepReduce();
            titleManger.TaskIsHasFinish();
        }
    }
    /// <summary>
    /// 伴随电开爆款物品的音效生成
    /// </summary>
    /// <param name="control"></param>
    void PlaySoundProps(BoosterAnimationControl control)
    {
        // Plays the colour's click sound, then the explosion clip for the booster's tier after 0.5
        // seconds (0.6 for chuck). A ScaleNum outside 0–2 plays only the click sound.
        if (GameManager.gameManager.Vibrate)
        {
            Handheld.Vibrate();
        }
        switch (control.propTarget)
        {
            case Target.Prop_Red:
                GameManager.gameManager.PlaySound(click_Red);
                switch (control.ScaleNum)
                {
                    case 0:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv1_RedSound, 0.5f);
                        break;
                    case 1:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv2_RedSound, 0.5f);
                        break;
                    case 2:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv3_RedSound, 0.5f);
                        break;
                }
                break;
            case Target.Prop_Yellow:
                GameManager.gameManager.PlaySound(click_Yellow);
                switch (control.ScaleNum)
                {
                    case 0:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv1_YellowSound, 0.6f);
                        break;
                    case 1:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv2_YellowSound, 0.6f);
                        break;
                    case 2:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv3_YellowSound, 0.6f);
                        break;
                }
                break;
            case Target.Prop_Purple:
                GameManager.gameManager.PlaySound(click_Purple);
                switch (control.ScaleNum)
                {
                    case 0:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv1_PurpleSound, 0.5f);
                        break;
                    case 1:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv2_PurpleSound, 0.5f);
                        break;
                    case 2:
                        GameManager.gameManager.PlaySoundDelay(propsDesLv3_PurpleSound, 0.5f);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// 递归查询区域函数
    ///     寻找同色方块的第一代子孙
    /// </summary>
    public void FindBall(GameObject target, string groupName, bool recursive = true)
    {
        // Depth-first flood fill over the group's children. Neighbours that pass
        // Llibrary.CompareDis against 0.855 and share the tag are added. The tapped ball is added
        // back by its own neighbour: tapping A with one matching neighbour B gives readyArea {B,
        // A}. Every child of the group must carry a Ball component, since isLockBall is read
        // without a check. With recursive false, only the immediate neighbours are collected.
        Vector3 pos = target.transform.position;
        // The visited check comes before the node lookup, so even an unknown group records the
        // target before returning.
        if (inquireArea[groupName].Contains(target))
            return;
        inquireArea[groupName].Add(target);
        if (GetNodeObject(groupName) == null)
            return;
        GameObject _parent = GetNodeObject(groupName);
        int childNum = _parent.transform.childCount;
        for (int i = 0; i < childNum; i++)
        {
            GameObject child = _parent.transform.GetChild(i).gameObject;
            Ball childBall = child.GetComponent<Ball>();
            Vector3 childPos = child.transform.position;
            if (child == target || childBall.isLockBall)
                continue;
            else if (Llibrary.CompareDis(childPos, pos, 0.855f))
            {
                if (child.tag == target.tag)
                {
                    if (!readyArea[groupName].Contains(child))
                    {
                        readyArea[groupName].Add(child);
                        if (recursive)
                            FindBall(child, groupName);
                    }
                }
            }

        }
    }
    /// <summary>
    /// 鉴别特殊道具大小球，然后发生效果
    /// </summary>
    /// <param name="target"></param>
    public void BoosterBallDiscern(GameObject target)
    {
        // Runs once per booster per pass. The booster puts itself in readyArea under
        // BoosterBallParents, so DeleteReadyArea destroys it and skips spawning a new booster.
        // Reach scales with size: a red booster at scale 0.85 clears a box of ±4.25 by ±1.275.
        // Removing it from its kind list keeps it out of fusing.
        if (inquireArea["BoosterBallParents"].Contains(target))
            return;
        inquireArea["BoosterBallParents"].Add(target);
        if (!readyArea["BoosterBallParents"].Contains(target))
            readyArea["BoosterBallParents"].Add(target);
        // The names are set explicitly by CreatBooster, CreatBoosterByHand and BornNewBooster,
        // because Instantiate alone would add "(Clone)" and match none of these cases.
        if (target.name == "BoosterRed")
        {
            ElimatePropBall_horizontal(target, target.transform.localScale.x * 5f, target.transform.localScale.x * 1.5f);
            boosterBallGroup_red.Remove(target);
        }
        else if (target.name == "BoosterChuck")
        {
            ElimatePropBall_Cross(target, target.transform.localScale.x * 5f, target.transform.localScale.x * 1.5f);
            boosterBallGroup_chuck.Remove(target);
        }
        else if (target.name == "BoosterBomb")
        {
            ElimatePropBall_Circle(target, target.transform.localScale.x * 5);
            boosterBallGroup_bomb.Remove(target);
        }
    }
    /// <summary>
    /// 水平消除类型的特殊道具大小球区域方法
    /// </summary>
    public void ElimatePropBall_horizontal(GameObject target, float range_x, float range_y)
    {
        // Checks six groups with one horizontal box. The last call, with recursive set, queues
        // other boosters inside the box for their own detonation instead of removing them.
        boosterDetection(target, range_x, range_y, "BallParents", 1);
        boosterDetection(target, range_x, range_y, "IceGroup", 1);
        boosterDetection(target, range_x, range_y, "StoneGroup", 1);
        boosterDetection(target, range_x, range_y, "CloudGroup", 1);
        boosterDetection(target, range_x, range_y, "LockBallGroup", 1);
        boosterDetection(target, range_x, range_y, "JellyGroup", 1);
        boosterDetection(target, range_x, range_y, "BoosterBallParents", 1, true);
    }
    /// <summary>
    /// 十字消除类型的特殊道具大小球区域方法
    /// </summary>
    public void ElimatePropBall_Cross(GameObject target, float range_x, float range_y)
    {
        // The second set of calls swaps the ranges, so the booster clears a wide box and a tall
        // box. At scale 1.05, these are ±5.25 by ±1.575 and ±1.575 by ±5.25.
        boosterDetection(target, range_x, range_y, "BallParents", 1);
        boosterDetection(target, range_x, range_y, "IceGroup", 1);
        boosterDetection(target, range_x, range_y, "StoneGroup", 1);
        boosterDetection(target, range_x, range_y, "CloudGroup", 1);
        boosterDetection(target, range_x, range_y, "LockBallGroup", 1);
        boosterDetection(target, range_x, range_y, "JellyGroup", 1);
        boosterDetection(target, range_y, range_x, "BallParents", 2);
        boosterDetection(target, range_y, range_x, "IceGroup", 2);
        boosterDetection(target, range_y, range_x, "StoneGroup", 2);
        boosterDetection(target, range_y, range_x, "CloudGroup", 2);
        boosterDetection(target, range_y, range_x, "LockBallGroup", 2);
        boosterDetection(target, range_y, range_x, "JellyGroup", 2);
        boosterDetection(target, range_x, range_y, "BoosterBallParents", 1, true);
        // Both booster checks use type 1, which gives the same result as type 2 because the ranges
        // are already swapped.
        boosterDetection(target, range_y, range_x, "BoosterBallParents", 1, true);
    }
    /// <summary>
    /// 圆形消除类型的特殊道具大小球区域方法
    /// </summary>
    public void ElimatePropBall_Circle(GameObject target, float range_r)
    {
        // The radius is passed as both ranges, and boosterDetection averages them, so the circle's
        // radius equals range_r, which is scale × 5.
        boosterDetection(target, range_r, range_r, "BallParents", 3);
        boosterDetection(target, range_r, range_r, "IceGroup", 3);
        boosterDetection(target, range_r, range_r, "StoneGroup", 3);
        boosterDetection(target, range_r, range_r, "CloudGroup", 3);
        boosterDetection(target, range_r, range_r, "LockBallGroup", 3);
        boosterDetection(target, range_r, range_r, "JellyGroup", 3);
        boosterDetection(target, range_r, range_r, "BoosterBallParents", 3, true);
    }

    /// <summary>
    /// Scratch fields shared by boosterDetection and both MarginTraversal overloads; each call
    /// overwrites them, and their values are not used between calls.
    /// </summary>
    private GameObject _activeBarriers;
    private int _ballNumber;
   
    /// <summary>
    /// 特殊道具大小球侦测方法
    ///     只与侦测距离有关
    /// </summary>
    public void boosterDetection(GameObject target, float range_x, float range_y, string groupName, int type, bool recursive = false)
    {
        // Types 1 and 2 use the same box test, |dy| ≤ range_y and |dx| ≤ range_x; only the ranges
        // the callers pass make one horizontal and the other vertical. Type 3 passes the mean of
        // the two ranges to Llibrary.CompareDis. Locked balls are not excluded here, so the
        // LockBallGroup pass collects them for unlocking.
        if (GetNodeObject(groupName) == null)
            return;
        _activeBarriers = GetNodeObject(groupName);
        _ballNumber = _activeBarriers.transform.childCount;
        for (int i = 0; i < _ballNumber; i++)
        {
            GameObject child = _activeBarriers.transform.GetChild(i).gameObject;
            switch (type)
            {
                case 1://水平侦测
                    if (Mathf.Abs(target.transform.position.y - child.transform.position.y) <= range_y && Mathf.Abs(target.transform.position.x - child.transform.position.x) <= range_x)
                    {
                        // The booster that is going off is already in BoosterBallParents, so it
                        // skips the queue. A booster caught by both boxes of a cross is queued
                        // twice; BoosterEffectTimer acts only on the first call because it checks
                        // IsExplosion.
                        if (recursive && !readyArea["BoosterBallParents"].Contains(child))
                            readyArea["BoosterBallReadyParents"].Add(child);
                        else if (!readyArea[groupName].Contains(child))
                            readyArea[groupName].Add(child);
                    }
                    break;
                case 2://垂直侦测
                    if (Mathf.Abs(target.transform.position.y - child.transform.position.y) <= range_y && Mathf.Abs(target.transform.position.x - child.transform.position.x) <= range_x)
                    {
                        if (recursive && !readyArea["BoosterBallParents"].Contains(child))
                            readyArea["BoosterBallReadyParents"].Add(child);
                        else if (!readyArea[groupName].Contains(child))
                            readyArea[groupName].Add(child);
                    }
                    break;
                case 3://圆形侦测
                    if (Llibrary.CompareDis(target.transform.position, child.transform.position, (range_x + range_y) / 2))
                    {
                        if (recursive && !readyArea["BoosterBallParents"].Contains(child))
                            readyArea["BoosterBallReadyParents"].Add(child);
                        else if (!readyArea[groupName].Contains(child))
                            readyArea[groupName].Add(child);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 周边查询函数
    ///     需要的是同一块的节点
    /// </summary>
    public void MarginTraversal(string[] groupNameList)
    {
        // Run after FindBall, so only balls in the flood fill count. If a listed group's node is
        // missing, the whole method returns, and later groups and balls are not checked.
        foreach (GameObject childBall in readyArea["BallParents"])
        {
            foreach (string name in groupNameList)
            {
                if (GetNodeObject(name) == null)
                    return;
                _activeBarriers = GetNodeObject(name);
                Hashtable info = GetInfo(name);
                _ballNumber = _activeBarriers.transform.childCount;
                for (int i = 0; i < _ballNumber; i++)
                {
                    GameObject child = _activeBarriers.transform.GetChild(i).gameObject;

                    // The reach is the group's diagonal + 0.35 + its interval: about 0.945 for ice
                    // and 0.85 for clouds.
                    if (Llibrary.CompareDis(childBall.transform.position, child.transform.position, (float)info["diagonal"] + 0.35f + (float)info["elimateInterval"]))
                    {
                        if (!readyArea[name].Contains(child))
                            readyArea[name].Add(child);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 周边查询（果冻块类型）
    /// </summary>
    /// <param name="groupName"></param>
    /// <param name="go"></param>
    public void MarginTraversal(string groupName, GameObject go)
    {
        // Only children tagged Jelly whose Jelly.target name equals the tapped ball's tag are
        // collected, so Target names must match the ball tags. The reach is about 0.945, the same
        // as for ice.
        foreach (GameObject childBall in readyArea["BallParents"])
        {
            if (GetNodeObject(groupName) == null)
                return;
            _activeBarriers = GetNodeObject(groupName);
            Hashtable info = GetInfo(groupName);
            _ballNumber = _activeBarriers.transform.childCount;
            for (int i = 0; i < _ballNumber; i++)
            {
                GameObject child = _activeBarriers.transform.GetChild(i).gameObject;
                if (child.CompareTag("Jelly") && go.transform.CompareTag(child.GetComponent<Jelly>().target.ToString()) && Llibrary.CompareDis(childBall.transform.position, child.transform.position, (float)info["diagonal"] + 0.35f + (float)info["elimateInterval"]))
                {
                    if (!readyArea[groupName].Contains(child))
                        readyArea[groupName].Add(child);
                }
            }
        }
    }
    /// <summary>
    /// 点击后消除并且返回信息，还要整理消除区域
    ///     最核心逻辑
    /// </summary>
    public void DeleteReadyArea(bool explosion, bool isReduce = true)
    {
        // Counts are read before anything is destroyed. explosion set to true silences the click
        // sounds, and isReduce set to false spends no step; BoosterEliminate passes both. When no
        // steps remain, the ball count goes to BornBall.OverGenCount.
        int overCount = readyArea["BallParents"].Count;
        int boosterOverSize = readyArea["BoosterBallParents"].Count;
        int unlockBallNum = 0;
        if (levelTarget.stepsNum <= 0)
        {
            bornBall.OverGenCout = overCount;
        }
        // A tap that collects no balls spends no step.
        if (isReduce && overCount != 0)
            levelTarget.StepReduce();
        int taskAchieveHashCode = AchieveTask.CumulativeElimination.GetHashCode();
        int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + overCount;
        PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
        // Achievement progress always rises by the ball count. Daily progress rises only while it
        // is below 500, so one large clear can take it past 500: 498 + 10 stores 508.
        if (PlayerPrefs.GetInt("DailyTask" + DailyTask.CumulativeElimination.GetHashCode(), 0) < 500)
        {
            int taskDailyHashCode = DailyTask.CumulativeElimination.GetHashCode();
            int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + overCount;
            PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
        }
        //点击声音
        if (overCount > 0)
        {
            // A clear of one to three balls resets the streak, and a clear of four or more extends
            // it. Successive 4+ clears give counter 1, 2, 3… and play clickF2, clickF3, then
            // clickF4 for every later one; a small clear plays clickF1. A count of 0 leaves the
            // streak as it was.
            if (overCount < 4)
            {
                counter = 0;
            }
            else if (overCount >= 4)
            {
                counter += 1;
            }
            if (!explosion) //如果不是爆炸效果，则播放点击的音效
            {
                if (counter == 0)
                {
                    GameManager.gameManager.PlaySound(clickF1);
                }
                else if (counter == 1)
                {
                    GameManager.gameManager.PlaySound(clickF2);
                }
                else if (counter == 2)
                {
                    GameManager.gameManager.PlaySound(clickF3);
                }
                else
                {
                    GameManager.gameManager.PlaySound(clickF4);
                }
            }
        }
        titleManger.ReduceCount = overCount;
        // Nothing in this loop may add to readyArea or its lists, because changing a collection
        // while it is enumerated throws InvalidOperationException. Queued boosters are skipped
        // here and handled after the loop.
        foreach (KeyValuePair<string, List<GameObject>> group in readyArea)
        {
            List<GameObject> _value = group.Value;
            if (group.Key == "BoosterBallReadyParents")
            {
                continue;
            }
            foreach (GameObject child in _value)
            {
                // Locked balls are unlocked and moved under the ball container instead of being
                // destroyed, and they add nothing to the refill.
                if (group.Key == "LockBallGroup")
                {
                    examineLockBall(child);
                    continue;
                }
                // Every removed object is reported to each Line under ActiveBarriers before it
                // goes.
                ExamineRope(child.transform);
                if (child.CompareTag("IceBlock"))
                {
                    // Ice is destroyed 0.05 seconds later by DesroyGO. Because the coroutine is
                    // started by name, renaming that method would break this call. Ice whose
                    // Obstacles.NeedBorn is set adds one ball to the refill.
                    StartCoroutine("DesroyGO", child);
                    Obstacles obs = child.GetComponent<Obstacles>();
                    if (obs != null && obs.NeedBorn)
                        unlockBallNum += 1;
                    _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform); //写在此位置，表示游戏方块，不会反复消除同一物块
                }
                else if (child.CompareTag("Jelly"))
                {
                    switch (child.GetComponent<Jelly>().target)
                    {
                        case Target.Ball_Blue:
                            PoolManager.Instance.GetObj("Effect/JellyBlueB").transform.position = child.transform.position;
                            break;
                        case Target.Ball_Green:
                            PoolManager.Instance.GetObj("Effect/JellyGreenB").transform.position = child.transform.position;
                            break;
                        case Target.Ball_Pink:
                            PoolManager.Instance.GetObj("Effect/JellyPinkB").transform.position = child.transform.position;
                            break;
                        case Target.Ball_Purple:
                            PoolManager.Instance.GetObj("Effect/JellyPurpleB").transform.position = child.transform.position;
                            break;
                        case Target.Ball_Red:
                            PoolManager.Instance.GetObj("Effect/JellyRedB").transform.position = child.transform.position;
                            break;
                        case Target.Ball_Yellow:
                            PoolManager.Instance.GetObj("Effect/JellyYellowB").transform.position = child.transform.position;
                            break;
                    }
                    Destroy(child);
                    _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
                }
                else if (child.CompareTag("DarkClouds"))
                {
                    Destroy(child);
                    GameManager.gameManager.PlaySound(cloudDestroy);
                    _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
                }
                else if (child.CompareTag("Stone"))
                {
                    Obstacles obs = child.GetComponent<Obstacles>();
                    if (obs != null && obs.NeedBorn)
                        unlockBallNum += 1;
                    PoolManager.Instance.GetObj("Effect/StoneClear").transform.position = child.transform.position;
                    Destroy(child);
                    GameManager.gameManager.PlaySound(stoneDestroy);
                    _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
                }
                else if (child.CompareTag("booster"))
                {
                    // The booster that went off is destroyed without an effect or a target update.
                    Destroy(child);
                }
                else
                {
                    // Everything else, in practice ordinary balls, gets the ball-clear effect and
                    // a target update.
                    PoolManager.Instance.GetObj("Effect/BallClear").transform.position = child.transform.position;
                    Destroy(child);
                    _nowLevel.GetComponent<LevelTarget>().UpDateTargetSchedule(child.tag, child.transform);
                }

            }

        }
        //生成特殊道具(连消方式)
        if (overCount >= 4 && boosterOverSize == 0)
        {
            CreatBooster(_clickPos, overCount);
        }
        if (!GameManager.gameManager.GameOver)
            _nowLevel.GetComponent<BornBall>().BronColorBall(overCount + unlockBallNum);
        if (readyArea["BoosterBallReadyParents"].Count != 0)
        {
            // Removing at i and then decrementing i always takes index 0, which drains the queue
            // into readyBoosterBall. This must happen before ResetArea, which would discard it.
            for (int i = 0; i < readyArea["BoosterBallReadyParents"].Count; i++)
            {
                GameObject go = readyArea["BoosterBallReadyParents"][i];
                readyArea["BoosterBallReadyParents"].RemoveAt(i);
                i--;
                readyBoosterBall.Add(go);
            }
        }
        // Empties both dictionaries so the next tap starts with no visited objects.
        ResetArea();
        titleManger.TaskIsHasFinish();
    }

    IEnumerator DesroyGO(GameObject go)
    {
        // The null check covers ice destroyed during the delay. After Destroy, the position can
        // still be read in the same frame because destruction is deferred.
        yield return new WaitForSeconds(0.05f);
        if (go != null)
        {
            Destroy(go);
            GameManager.gameManager.PlaySound(iceBlockDestroy);
            PoolManager.Instance.GetObj("Effect/IceClear").transform.position = go.transform.position;
        }
    }
    /// <summary>
    /// 消除可爆款物品的小球
    /// </summary>
    public void ClickReadyBoosterBall()
    {
        // Drains the queue one entry at a time and skips entries already destroyed.
        if (readyBoosterBall.Count != 0)
        {
            for (int i = 0; i < readyBoosterBall.Count; i++)
            {
                if (readyBoosterBall[i] != null)
                {
                    BoosterEffectTimer(readyBoosterBall[i]);
                }
                readyBoosterBall.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 延期消除
    /// </summary>
    /// <returns></returns>
    public void DelayDeleteReadyArea(float intervalTime)
    {
        // Sets up a timer with Times set to 1 that ExecuteTimer drives. When it fires, it runs
        // DeleteReadyArea(false) on whatever readyArea holds at that moment, with step reduction
        // on.
        Timer.FloatTime _floatTime = new Timer.FloatTime();
        _floatTime.value = intervalTime;
        Timer _timer = new Timer();
        _timer.EventHandle += () => { DeleteReadyArea(false); };
        _timer.Times = 1;
        _timer.UpdateTime = _floatTime;
        TimerGroup.Add(_timer);
    }

    #region 路径检测
    /// <summary>
    /// 检测下落的路径
    /// </summary>
    public void ExamineRope(Transform targetTag)
    {
        GameObject _lineGroup;
        // If ActiveBarriers or Line is missing, Find gives null, the .gameObject access throws,
        // and the catch makes the method do nothing.
        try
        {
            _lineGroup = _nowLevel.transform.Find("ActiveBarriers").Find("Line").gameObject;
        }
        catch
        {
            return;
        }
        for (int i = 0, length = _lineGroup.transform.childCount; i < length; i++)
        {
            // Children without a Line component are skipped; each Line gets the transform of the
            // object being removed.
            Line line = _lineGroup.transform.GetChild(i).gameObject.GetComponent<Line>();
            if (line != null)
                line.Condition(targetTag);
        }
    }
    //锁球的检测
    public void examineLockBall(GameObject child)
    {
        // Clears the lock flag, destroys the "Chain" child and reparents the ball under the ball
        // container, so later flood fills and blasts treat it as free. A ball without a "Chain"
        // child makes Find return null and the .gameObject access throw.
        child.GetComponent<Ball>().isLockBall = false;
        Destroy(child.transform.Find("Chain").gameObject);
        child.transform.SetParent(_ballParent.transform);
    }
    #endregion
    #region 产生可爆款物品小球
    /// <summary>
    /// 游戏结束时依次引爆场上剩余的道具球
    /// </summary>
    public IEnumerator ClearPropsBall()
    {
        // Shows the win animation, takes a snapshot of the boosters so the list stays fixed while
        // they go off, then sets them off 0.2 seconds apart with isStop set, so no red bag
        // appears. With three boosters, the scavenger appears after 0.5 + 0.5 + 3 × 0.2 = 1.6
        // seconds. The kind lists are cleared at the end.
        yield return new WaitForSeconds(0.5f);
        _WinAnimation.SetActive(true);
        List<GameObject> go = new List<GameObject>();
        for (int i = 0; i < _boosterBallParent.transform.childCount; i++)
        {
            go.Add(_boosterBallParent.transform.GetChild(i).gameObject);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < go.Count; i++)
        {
            BoosterEffectTimer(go[i], true);
            yield return new WaitForSeconds(0.2f);
        }
        //产生垃圾桶
        _Scavenger.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        boosterBallGroup_red.Clear();
        boosterBallGroup_chuck.Clear();
        boosterBallGroup_bomb.Clear();
    }

    /// <summary>
    /// 产生可爆款道具小球,默认红色(连消方式):判断长条
    /// </summary>
    public void CreatBooster(Vector3 clickPos, int elimateNum)
    {
        // Tier by clear size: 4 gives scale 0.65 and tier 0, 5–8 gives 0.85 and tier 1, 9 or more
        // gives 1.05 and tier 2. The only call site passes 4 or more, and the booster is always
        // the red prefab.
        int size = 1;
        Vector3 scalePos = new Vector3();
        if (elimateNum >= 4 && elimateNum < 5)
        {
            scalePos.x = scalePos.y = scalePos.z = 0.65f;
            size = 0;
        }
        else if (elimateNum >= 5 && elimateNum < 9)
        {
            scalePos.x = scalePos.y = scalePos.z = 0.85f;
            size = 1;
        }
        else if (elimateNum >= 9)
        {
            scalePos.x = scalePos.y = scalePos.z = 1.05f;
            size = 2;
        }
        GameObject booster = Instantiate(BoosterBallList[0], clickPos, Quaternion.identity);
        int taskAchieveHashCode = AchieveTask.SyntheticSpirit.GetHashCode();
        int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);

        // The daily count here stops once it reaches 30, while BornNewBooster stops the same
        // counter at 15.
        if (PlayerPrefs.GetInt("DailyTask" + DailyTask.SyntheticRedSpirit.GetHashCode(), 0) < 30)
        {
            int taskDailyHashCode = DailyTask.SyntheticRedSpirit.GetHashCode();
            int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
        }

        GameManager.gameManager.PlaySound(props_RedSound);
        booster.transform.localScale = scalePos;
        booster.name = BoosterBallList[0].name;
        BoosterAnimationControl control = booster.GetComponent<BoosterAnimationControl>();
        // Random.Range(0, 2) on ints returns 0 or 1, so a booster is flagged as a red bag half the
        // time while the budget lasts and generation is not banned.
        if (GenerateRedPaperMax > 0 && !GameManager.gameManager.IsBanRedPaperGen && UnityEngine.Random.Range(0, 2) == 0)
        {
            control.IsRedBag = true;
            GenerateRedPaperMax--;
        }
        control.ScaleNum = size;
        booster.transform.SetParent(_boosterBallParent.transform);
        booster.GetComponent<BoosterAnimationControl>().BeCreatMotion();
        boosterBallGroup_red.Add(booster);
    }
    /// <summary>
    /// 产生可爆款道具大小球，金光接触最后消除
    /// 道具使用后的产生逻辑
    /// </summary>
    public void CreatBoosterByHand(GameObject go, int scale, Vector3 clickPos)
    {
        // The scale is written to go before cloning, so the clone inherits it and go keeps the new
        // scale. An unknown tier gives scale 0.85, but ScaleNum stores the raw value. No red-bag
        // roll or creation motion is run for boosters made here.
        switch (scale)
        {
            case 0:
                go.transform.localScale = Vector3.one * 0.65f;
                break;
            case 1:
                go.transform.localScale = Vector3.one * 0.85f;
                break;
            case 2:
                go.transform.localScale = Vector3.one * 1.05f;
                break;
            default:
                go.transform.localScale = Vector3.one * 0.85f;
                break;
        }
        GameObject booster = Instantiate(go, clickPos, Quaternion.identity);
        booster.name = go.name;
        BoosterAnimationControl con = booster.GetComponent<BoosterAnimationControl>();
        con.ScaleNum = scale;
        booster.transform.SetParent(_boosterBallParent.transform);
        switch (con.propTarget)
        {
            case Target.Prop_Red:
                boosterBallGroup_red.Add(booster);
                break;
            case Target.Prop_Yellow:
                boosterBallGroup_chuck.Add(booster);
                break;
            case Target.Prop_Purple:
                boosterBallGroup_bomb.Add(booster);
                break;
        }
    }
    /// <summary>
    /// 鉴别道具小球是否两两碰到，然后产生融合效果
    /// </summary>
    public void BoosterBallFuse()
    {
        // Finds new pairs among red and chuck boosters, then removes each paired booster from its
        // kind list so it cannot be paired again or blasted. A pair with a destroyed member is
        // dropped, and the surviving member gets physics back.
        sameTeamContrast(boosterBallGroup_red);
        sameTeamContrast(boosterBallGroup_chuck);

        if (fuseTwainGroup == null)
            return;
        for (int i = 0; i < fuseTwainGroup.Count; i++)
        {
            List<GameObject> twainGroup = fuseTwainGroup[i];
            foreach (GameObject go in twainGroup)
            {
                if (go != null)
                {
                    switch (go.name)
                    {
                        case "BoosterRed":
                            boosterBallGroup_red.Remove(go);
                            break;
                        case "BoosterChuck":
                            boosterBallGroup_chuck.Remove(go);
                            break;
                        default:
                            break;
                    }

                } 
                else
                {
                    //融合中的一个已被销毁：拆开这一对，留下的恢复碰撞
                    foreach (GameObject other in twainGroup)
                    {
                        if (other != null)
                            other.GetComponent<Rigidbody2D>().simulated = true;
                    }
                    // RemoveAt with i-- keeps the index on the next pair, and the break leaves the
                    // loop over the pair just removed.
                    fuseTwainGroup.RemoveAt(i--);
                    break;
                }

            }
        }
    }

    /// <summary>
    /// 同种颜色道具小球两两对比
    /// </summary>
    /// <param name="group"></param>
    public void sameTeamContrast(List<GameObject> group)
    {
        // Compares every two boosters in the list that have not gone off. They pair when
        // Llibrary.CompareDis passes for (scaleA + scaleB) × 0.68 + 0.1; two boosters at 0.85 give
        // 1.256. A booster that has just joined a pair fails CheckingTwainGroup, so it cannot join
        // another in the same scan.
        GameObject A_go, B_go;
        for (int i = 0; i < group.Count; i++)
        {
            A_go = group[i];
            if (!A_go.GetComponent<BoosterAnimationControl>().IsExplosion)
            {
                if (i == group.Count - 1)
                    break;
                else
                {
                    for (int j = i + 1; j < group.Count; j++)
                    {
                        B_go = group[j];
                        if (!B_go.GetComponent<BoosterAnimationControl>().IsExplosion)
                        {
                            if (Llibrary.CompareDis(A_go.transform.position, B_go.transform.position, (A_go.transform.localScale.x + B_go.transform.localScale.x) * 0.68f + 0.1f))
                            {
                                if (CheckingTwainGroup(A_go) && CheckingTwainGroup(B_go))
                                {
                                    List<GameObject> twainGroup = new List<GameObject>();
                                    twainGroup.Add(A_go);
                                    twainGroup.Add(B_go);
                                    fuseTwainGroup.Add(twainGroup);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 检查道具球是否已在融合
    /// </summary>
    /// <param name="ball"></param>
    /// <returns></returns>
    public bool CheckingTwainGroup(GameObject ball)
    {
        // Returns true only if the booster is in no fusing pair.
        if (fuseTwainGroup == null)
            return true;
        for (int i = 0; i < fuseTwainGroup.Count; i++)
        {
            if (fuseTwainGroup[i].Contains(ball))
            {
                return false;
            }

        }
        return true;
    }
    /// <summary>
    /// 融合组内的成员移动位置
    /// </summary>
    public void MoveTwainGroupMotion()
    {
        if (fuseTwainGroup == null)
            return;
        // Steps every pair toward merging, and a pair that finishes merging is removed from the
        // list.
        for (int i = 0; i < fuseTwainGroup.Count; i++)
        {
            List<GameObject> twainGroup = fuseTwainGroup[i];
            GameObject A_go = twainGroup[0];
            GameObject B_go = twainGroup[1];
            if (MoveCenterPoint(A_go, B_go))
            {
                fuseTwainGroup.RemoveAt(i);
            }
        }
    }
    //移动逻辑
    public bool MoveCenterPoint(GameObject A, GameObject B)
    {
        // Turns off physics simulation so collisions do not push the pair apart. The midpoint is
        // recomputed every frame, but both members move at the same speed, so it stays fixed: A at
        // (0,0) and B at (1,0) both head for (0.5,0). A red pair becomes a chuck, a chuck pair
        // becomes a bomb, and both originals are destroyed.
        A.GetComponent<Rigidbody2D>().simulated = false;
        B.GetComponent<Rigidbody2D>().simulated = false;//关闭碰撞
        Vector3 posA = A.transform.position;
        Vector3 posB = B.transform.position;
        Vector3 posC;
        posC.x = (posA.x + posB.x) / 2;
        posC.y = (posA.y + posB.y) / 2;
        posC.z = posA.z;
        bool A_result = MovePoint(A, posC);
        bool B_result = MovePoint(B, posC);
        if (A_result && B_result)
        {
            switch (A.name)
            {
                case "BoosterRed":
                    BornNewBooster(posC, 1, A, B, boosterBallGroup_chuck);
                    GameManager.gameManager.PlaySound(props_YellowSound);
                    break;
                case "BoosterChuck":
                    BornNewBooster(posC, 2, A, B, boosterBallGroup_bomb);
                    GameManager.gameManager.PlaySound(props_PurpleSound);
                    break;
            }
            Destroy(A);
            Destroy(B);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 融合组内的单个成员的移动
    /// </summary>
    public bool MovePoint(GameObject G, Vector3 targetPos)
    {
        // MoveTowards never goes past the target, so each step covers at most speed × deltaTime.
        // The merge animation starts the first time Llibrary.CalculateInterval returns under 5,
        // and isMerge stops it from starting again. Arrival means being within 0.01 units of the
        // target.
        G.transform.position = Vector3.MoveTowards(G.transform.position, targetPos, speed * Time.deltaTime);
        BoosterAnimationControl g_con = G.GetComponent<BoosterAnimationControl>();

        if (!g_con.isMerge)
        {
            if (Llibrary.CalculateInterval(G.transform.position, targetPos) < 5)
            {
                g_con.isMerge = true;
                g_con.MergeMotion();
            }
        }

        if (Vector2.Distance(G.transform.position, targetPos) <= .01f)
        {

            return true;
        }
        return false;
    }
    /// <summary>
    /// 融合组融合后产生新的道具
    /// </summary>
    /// <param name="p_C"></param>
    /// <param name="s"></param>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="Group"></param>
    public void BornNewBooster(Vector3 p_C, int s, GameObject A, GameObject B, List<GameObject> Group)
    {
        // The new booster takes the larger scale and the larger ScaleNum of the two, so 0.65 and
        // 0.85 give 0.85 and tier 1. It is a red bag if either parent was; otherwise it gets its
        // own half-chance roll against the budget. The caller chooses the kind list it joins.
        GameObject object_C = Instantiate(BoosterBallList[s], p_C, Quaternion.identity);
        int taskAchieveHashCode = AchieveTask.SyntheticSpirit.GetHashCode();
        int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
        if (PlayerPrefs.GetInt("DailyTask" + DailyTask.SyntheticRedSpirit.GetHashCode(), 0) < 15)
        {
            int taskDailyHashCode = DailyTask.SyntheticRedSpirit.GetHashCode();
            int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
        }
        Vector3 scalePos;
        scalePos.x = scalePos.y = scalePos.z = Mathf.Max(A.transform.localScale.x, B.transform.localScale.x);
        object_C.name = BoosterBallList[s].name;
        object_C.transform.localScale = scalePos;
        object_C.transform.SetParent(_boosterBallParent.transform);
        object_C.GetComponent<BoosterAnimationControl>().ScaleNum = Mathf.Max(A.GetComponent<BoosterAnimationControl>().ScaleNum, B.GetComponent<BoosterAnimationControl>().ScaleNum);
        BoosterAnimationControl control = object_C.GetComponent<BoosterAnimationControl>();
        if (A.GetComponent<BoosterAnimationControl>().IsRedBag || B.GetComponent<BoosterAnimationControl>().IsRedBag)
        {
            control.IsRedBag = true;
        }
        else
        {//其中一个是红包合成的逻辑应该覆盖返现次数的逻辑
            if (!control.IsRedBag && GenerateRedPaperMax > 0 && !GameManager.gameManager.IsBanRedPaperGen && UnityEngine.Random.Range(0, 2) == 0)
            {
                control.IsRedBag = true;
                GenerateRedPaperMax--;
            }
        }

        control.BeCreatMotion();
        Group.Add(object_C);
    }

    #endregion
    #region 计时器(特殊道具大小球爆炸组件)
    /// <summary>
    /// 计时器
    /// </summary>
    /// <param name="child"></param>
    /// <param name="isStop">游戏结束后？允许点击红包？：禁用红包</param>
    public void BoosterEffectTimer(GameObject child, bool isStop = false)
    {
        // Sets a booster off at most once: IsExplosion is set on the first call and blocks later
        // ones. A red bag is scheduled only when isStop is false and no red paper currently
        // exists; the count is raised at once and ShowRedBag runs 2 seconds later. Any exception,
        // such as one from a destroyed child, is caught and dropped, so only the steps before the
        // throw take effect.
        try
        {
            BoosterAnimationControl control = child.GetComponent<BoosterAnimationControl>();
            if (control != null)
            {
                if (!control.IsExplosion)
                {
                    int taskAchieveHashCode = AchieveTask.UseSpiritSkill.GetHashCode();
                    int taskAchieveVal = PlayerPrefs.GetInt("AchieveTask" + taskAchieveHashCode, 0) + 1;
                    PlayerPrefs.SetInt("AchieveTask" + taskAchieveHashCode, taskAchieveVal);
                    if (PlayerPrefs.GetInt("DailyTask" + DailyTask.UseSpiritSkill.GetHashCode(), 0) < 8)
                    {
                        int taskDailyHashCode = DailyTask.UseSpiritSkill.GetHashCode();
                        int taskDailyVal = PlayerPrefs.GetInt("DailyTask" + taskDailyHashCode, 0) + 1;
                        PlayerPrefs.SetInt("DailyTask" + taskDailyHashCode, taskDailyVal);
                    }

                    PlaySoundProps(control);

                    control.IsExplosion = true;
                    if (control.IsRedBag)
                    {
                        if (!isStop && GameManager.gameManager.ExistRedPaperNum <= 0)
                        {
                            GameManager.gameManager.ExistRedPaperNum += 1;
                            Invoke("ShowRedBag", 2f);
                        }
                    }
                    control.BeStreakMotion();
                }
            }
        }
        catch { }
    }

    private void ShowRedBag()
    {
        // If more than one red paper is counted by the time this runs, the count is lowered by one
        // and nothing is shown.
        if (GameManager.gameManager.ExistRedPaperNum > 1)//存在红包数多于一个，限制红包产生的体验不优秀，应当回退
        {
            GameManager.gameManager.ExistRedPaperNum--;

            return;
        }
        Transform canvas = UITitleManger._Canvas;
        var redPaper = Instantiate(GameData.gameData.ProgressRedPaperGo, canvas);
        redPaper.GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.Playing, "xc_hb_video");
    }

    #endregion
    #region (运用道具后的消除体现)
    /// <summary>
    /// 点击激活的特殊道具球后的消除方式
    /// </summary>
    public void BoosterEliminate(GameObject child)
    {
        // Collects the blast area, then removes it with click sounds off and no step spent.
        BoosterBallDiscern(child);
        DeleteReadyArea(true, false);
    }
    #endregion
    /// <summary>
    /// 计时器执行器
    /// </summary>
    public void ExecuteTimer()
    {
        // Ticks every timer in the list that is not paused, in list order.
        for (int i = 0; i < TimerGroup.Count; i++)
        {
            Timer _timer = TimerGroup[i];
            if (!_timer.IsPause)
                _timer.Update();
        }
    }

}
