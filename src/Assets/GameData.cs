/*
 * Loads the game's JSON config tables from Resources, keeps player counters whose setters write
 * through to PlayerPrefs (some also to the server via GameManager), and turns the server's login
 * reply into local progress. Awake assigns the static gameData instance and fills the
 * dictionaries; Start reads the counters back and loads three red-paper prefabs. SetRootData
 * parses the reply into Root and calls UseServerData, which seeds first-login defaults when
 * loginType is 0 or else copies the server's novice progress; UseLocalData takes that progress
 * from PlayerPrefs. Only the returning-user branch and UseLocalData set isInitial and call
 * GameManager.GetGameData.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// The three prefab references stay null until Start loads them, and they are also null if a
    /// Resources path does not exist.
    /// </summary>
    private GameObject cashRedPaperGo;
    private GameObject progressRedPaperGo;
    private GameObject caAndPrRedPaperGo;
    /// <summary>
    /// Assigned in Awake, so it can be null for code that runs before this component's Awake; if
    /// several instances exist, the last to wake wins.
    /// </summary>
    public static GameData gameData;
    /// <summary>
    /// Each table is replaced wholesale by its Read method in Awake, so these initial empty
    /// dictionaries only matter before Awake runs.
    /// </summary>
    public Dictionary<string, SignInInfo> signInInfo = new Dictionary<string, SignInInfo>();
    public Dictionary<string, CashRedPaperData> cashRedPaperInfo = new Dictionary<string, CashRedPaperData>();
    public Dictionary<string, List<NoviceRedPaper>> noviceProRedBagInfo = new Dictionary<string, List<NoviceRedPaper>>();
    public Dictionary<string, DailyTaskClass> dailyTaskInfo = new Dictionary<string, DailyTaskClass>();
    public Dictionary<string, AchieveTaskClass> achieveTaskInfo = new Dictionary<string, AchieveTaskClass>();
    public Dictionary<string, Lottery> lotteryInfo = new Dictionary<string, Lottery>();
    public Dictionary<string, LotteryNumCal> lotteryNumInfo = new Dictionary<string, LotteryNumCal>();
    public Dictionary<string, List<VideoFirst>> videoFirstInfo = new Dictionary<string, List<VideoFirst>>();
    public Dictionary<string , List<VideoRewardProgress>> videoRewardInfo = new Dictionary<string, List<VideoRewardProgress>>();
    public Dictionary<string, UltimateReward> ultimateRewardInfo = new Dictionary<string, UltimateReward>();

    /// <summary>
    /// 是否从服务器拉取数据成功
    /// </summary>
    private bool isInitial;
    /// <summary>
    /// Set to true by the returning-user branch of UseServerData and by UseLocalData, never by the
    /// first-login branch.
    /// </summary>
    public bool IsInitial
    {
        get { return isInitial; }
        set { isInitial = value; }
    }

    /// <summary>
    /// Null until SetRootData runs; UseServerData dereferences it, so it must not be called on its
    /// own before that.
    /// </summary>
    private Root root;
    public Root Root
    {
        get { return root; }
    }

    /// <summary>
    /// The setter persists under "CashTixianTimes", and Start reads that key back into the backing
    /// field.
    /// </summary>
    private int cashTixianTimes;
    public int CashTixianTimes
    {
        get { return cashTixianTimes; }
        set { cashTixianTimes = value; PlayerPrefs.SetInt("CashTixianTimes", cashTixianTimes); }
    }

    public GameObject CashRedPaperGo
    {
        get { return cashRedPaperGo; }
    }

    public GameObject ProgressRedPaperGo
    {
        get { return progressRedPaperGo; }
    }

    public GameObject CaAndPrRedPaperGo
    {
        get { return caAndPrRedPaperGo; }
    }

    /// <summary>
    /// 新手红包已开次数
    /// </summary>
    private int noviceRedPaperCount;
    /// <summary>
    /// 现金红包收集的金额
    /// </summary>
    private float cashRedPaper;
    /// <summary>
    /// 新手红包进度铁
    /// </summary>
    private float noviceRedPaperPercent;
    /// <summary>
    /// 存钱罐进度条
    /// </summary>
    private float piggyBank;


    private int hasWatchVideoNum;

    /// <summary>
    /// 已签到次数
    /// </summary>
    private int signInTimes;

    /// <summary>
    /// 当前关卡
    /// </summary>
    private int currentLevel;


    /// <summary>
    /// Submits the value under the current count as the key, and at 100 or more it rolls over
    /// instead. For example, with count 3 and a new value of 105, it submits 100 under "3", resets
    /// the percent to 0, and raises the count to 4. The excess 5 is dropped. The count setter then
    /// persists the new count and submits userLevel. Whatever percent is left at the end is saved
    /// and also submitted as "noviceRedPaperPercent".
    /// </summary>
    public float NoviceRedPaperPercent
    {
        get { return noviceRedPaperPercent; }
        set { noviceRedPaperPercent = value;
            
            if (noviceRedPaperPercent >= 100)
            {
                GameManager.gameManager.SubmitDataFloat(NoviceRedPaperCount.ToString(), 100);
        
                noviceRedPaperPercent = 0;
                NoviceRedPaperCount++;
            }
            else
            {
                GameManager.gameManager.SubmitDataFloat(NoviceRedPaperCount.ToString(), noviceRedPaperPercent);
            }

            PlayerPrefs.SetFloat("NoviceRedPaperPercent", noviceRedPaperPercent);
            GameManager.gameManager.SubmitDataFloat("noviceRedPaperPercent", noviceRedPaperPercent);
        }
    }
    /// <summary>
    /// Persists on every set; CheckCashRandom picks its cash band from this value.
    /// </summary>
    public float CashRedPaper
    {
        get { return cashRedPaper; }
        set
        {
            cashRedPaper = value;
            PlayerPrefs.SetFloat("CashRedPaper", cashRedPaper);
        }
    }
    /// <summary>
    /// Capped at 100 from above only; a negative assignment is stored as is.
    /// </summary>
    public float PiggyBank
    {
        get { return piggyBank; }
        set
        {
            piggyBank = value;
            if (piggyBank >= 100f)
                piggyBank = 100f;
            PlayerPrefs.SetFloat("PiggyBank", piggyBank);
        }
    }
    /// <summary>
    /// Saved under the key "ProgressRedPaperCount", not under a key matching the property name. It
    /// is submitted to the server as "userLevel" and used as the row key into noviceProRedBagInfo.
    /// </summary>
    public int NoviceRedPaperCount
    {
        get { return noviceRedPaperCount; }
        set
        {
            noviceRedPaperCount = value;
            PlayerPrefs.SetInt("ProgressRedPaperCount", noviceRedPaperCount);
            GameManager.gameManager.SubmitDataInt("userLevel", noviceRedPaperCount);
        }
    }
    /// <summary>
    /// Like the two setters below, this persists immediately; Start restores the backing field from
    /// the same key.
    /// </summary>
    public int HasWatchVideoNum
    {
        get { return hasWatchVideoNum; }
        set
        {
            hasWatchVideoNum = value;
            PlayerPrefs.SetInt("HasWatchVideoNum", hasWatchVideoNum);
        }
    }
    public int SignInTimes
    {
        get { return signInTimes; }
        set
        {
            signInTimes = value;
            PlayerPrefs.SetInt("SignInTimes", signInTimes);
        }
    }
    public int CurrentLevel
    {
        get { return currentLevel; }
        set
        {
            currentLevel = value;
            PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        }
    }


    /// <summary>
    /// The singleton is assigned before the tables load. Each Read call throws if its asset is
    /// missing, because Resources.Load then returns null before .text is read.
    /// </summary>
    private void Awake()
    {
        gameData = this;
        ReadSignInInfo();
        ReadCashRedBagInfo();
        ReadProRedBagInfo();
        ReadDailyTaskInfo();
        ReadAchieveTaskInfo();
        ReadLotteryInfo();
        ReadLotteryNumInfo();
        ReadVideoFirstInfo();
        ReadVideoRewardInfo();
        ReadUltimateRewardInfo();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Writes the backing fields directly, bypassing the setters, so nothing is re-saved or
        // submitted. CurrentLevel defaults to 1 and the others to 0. The novice count and percent
        // are not read here; UseServerData or UseLocalData fills them.
        cashRedPaper = PlayerPrefs.GetFloat("CashRedPaper", 0f);
        piggyBank = PlayerPrefs.GetFloat("PiggyBank", 0f);
        hasWatchVideoNum = PlayerPrefs.GetInt("HasWatchVideoNum", 0);
        signInTimes = PlayerPrefs.GetInt("SignInTimes", 0);
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        cashTixianTimes = PlayerPrefs.GetInt("CashTixianTimes", 0);

        cashRedPaperGo = Resources.Load<GameObject>("prefab/RedPaper/CashRedPaper");
        progressRedPaperGo = Resources.Load<GameObject>("prefab/RedPaper/ProgressRedPaper");
        caAndPrRedPaperGo = Resources.Load<GameObject>("prefab/RedPaper/CashAndProRedPaper");
    }
    /// <summary>
    /// 初始化用户数据
    /// </summary>
    public void UseServerData()
    {
        // loginType 0 is handled as a first login. Defaults are pushed to the server in one batch,
        // and loginType is then set to 1 so the next reply takes the else branch.
        if (root.numericCalculate.loginType == 0)
        {
            //初始化的值写在这里
            GameManager.gameManager.SubmitGameData("WT1_0,WT2_0,WT3_0,WT4_0,WT5_0" +
                ",WT6_0,WT7_0,WT8_0,WT9_0,WT10_0,WT11_0,WT12_0,WT13_0,WT14_0,WT15_0,WT16_0,WT17_0,WT18_0,WT19_0,WT20_0" +
                ",WT21_0,WT22_0,WT23_0,WT24_0,WT25_0,WT26_0,WT27_0,WT28_0,WT29_0,WT30_0,WT31_0,WT32_0,WT33_0,WT34_0,WT35_0" +
                ",WT36_0,WT37_0,WT38_0,WT39_0,WT40_0,WT41_0,WT42_0,WT43_0,WT44_0" +

            ",TakeTime_0001-01-01,TodayTimes_0" +

            ",DA46_31,DA52_47,DA54_53");
            GameManager.gameManager.SubmitDataInt("loginType", 1);
            GameManager.gameManager.SubmitDataInt("userLevel", 1);
            GameManager.gameManager.SubmitDataFloat("noviceRedPaperPercent", 0);

            // These assign the backing fields rather than the properties, because the matching
            // server submissions were already made just above.
            PlayerPrefs.SetInt("ProgressRedPaperCount", 1);
            noviceRedPaperCount = 1;

            PlayerPrefs.SetFloat("NoviceRedPaperPercent", 0f);
            noviceRedPaperPercent = 0f;

            // These mirror the TakeTime and TodayTimes entries of the submitted batch into
            // PlayerPrefs.
            PlayerPrefs.SetString("TakeTime", "0001-01-01");
            PlayerPrefs.SetInt("TodayTakeTimes", 0);

            // Clears flags 1 through 44, the same range as the WT1 to WT44 entries in the batch.
            for (int i = 1; i <= 44; i++)
            {
                PlayerPrefs.SetInt("NoviceIsTake" + i, 0);
            }

            // With this set to 0, CheckCashRandom returns its fixed amount until other code
            // changes the key.
            PlayerPrefs.SetInt("NewRedEnvelope", 0);
            GameManager.gameManager.SetDirInitial();

            // These mirror the three DA entries of the batch, key for key and value for value.
            PlayerPrefs.SetInt("VideoPosName" + 46, 31);
            PlayerPrefs.SetInt("VideoPosName" + 52, 47);
            PlayerPrefs.SetInt("VideoPosName" + 54, 53);
        }
        else
        {
            //从数组中拿数据
            for (int i=0;i<root.hongbaoSpeed.Count;i++)
            {
                // Takes the first entry whose key matches. If none matches, noviceRedPaperPercent
                // keeps its current value.
                if(root.hongbaoSpeed[i].waKey == "noviceRedPaperPercent")
                {
                    noviceRedPaperPercent = root.hongbaoSpeed[i].hongbaoSpeed;

                    PlayerPrefs.SetFloat("NoviceRedPaperPercent", noviceRedPaperPercent);
                    break;
                }
            }
            
            // This is the same server field that the NoviceRedPaperCount setter submits as
            // "userLevel".
            noviceRedPaperCount = root.numericCalculate.userLevel;
            PlayerPrefs.SetInt("ProgressRedPaperCount", noviceRedPaperCount);

            isInitial = true;
            GameManager.gameManager.GetGameData();
        }
    }

    /// <summary>
    /// 初始化用户数据
    /// </summary>
    public void UseLocalData()
    {
        // The defaults of 1 and 0 match what the first-login branch seeds.
        noviceRedPaperCount = PlayerPrefs.GetInt("ProgressRedPaperCount",1);
        noviceRedPaperPercent = PlayerPrefs.GetFloat("NoviceRedPaperPercent", 0f);

        isInitial = true;
        GameManager.gameManager.GetGameData();
    }

    /// <summary>
    /// 根据返回值设置用户数据类型
    /// </summary>
    /// <param name="s"></param>
    public void SetRootData(string s)
    {
        // The reply must contain numericCalculate, because UseServerData reads loginType from it
        // without a null check.
        root = JsonConvert.DeserializeObject<Root>(s);
        UseServerData();
    }
    /// <summary>
    /// 读取签到信息表
    /// </summary>
    private void ReadSignInInfo()
    {
        // Each Read method loads a TextAsset from Resources/Data and deserializes the whole file
        // into a string-keyed dictionary that replaces the field.
        TextAsset jsonData = Resources.Load<TextAsset>("Data/signIn");
        signInInfo = JsonConvert.DeserializeObject<Dictionary<string, SignInInfo>>(jsonData.text);
    }

    /// <summary>
    /// 读取去领取红包界面信息表
    /// </summary>
    private void ReadCashRedBagInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/cashPacket");
        cashRedPaperInfo = JsonConvert.DeserializeObject<Dictionary<string, CashRedPaperData>>(jsonData.text);
    }

    private void ReadProRedBagInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/planPacket");
        // Rows are keyed by the novice count as a string, and CheckNoviceProRandom looks them up
        // that way.
        noviceProRedBagInfo = JsonConvert.DeserializeObject<Dictionary<string, List<NoviceRedPaper>>>(jsonData.text);
    }

    private void ReadDailyTaskInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/dailyTask");
        dailyTaskInfo = JsonConvert.DeserializeObject<Dictionary<string, DailyTaskClass>>(jsonData.text);
    }

    private void ReadAchieveTaskInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/achievement");
        achieveTaskInfo = JsonConvert.DeserializeObject<Dictionary<string, AchieveTaskClass>>(jsonData.text);

    }

    private void ReadLotteryInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/lottery");
        lotteryInfo = JsonConvert.DeserializeObject<Dictionary<string, Lottery>>(jsonData.text);
    }
    private void ReadLotteryNumInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/lotteryAccumulative");
        lotteryNumInfo = JsonConvert.DeserializeObject<Dictionary<string, LotteryNumCal>>(jsonData.text);
    }

    private void ReadVideoFirstInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/playerFirstPacket");
        videoFirstInfo = JsonConvert.DeserializeObject<Dictionary<string, List<VideoFirst>>>(jsonData.text);
    }

    private void ReadVideoRewardInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/playerPacket");
        videoRewardInfo = JsonConvert.DeserializeObject<Dictionary<string, List<VideoRewardProgress>>>(jsonData.text);
    }
    private void ReadUltimateRewardInfo()
    {
        TextAsset jsonData = Resources.Load<TextAsset>("Data/playerPacketUltimateGoal");
        ultimateRewardInfo = JsonConvert.DeserializeObject<Dictionary<string, UltimateReward>>(jsonData.text);
    }

    /// <summary>
    /// 检查日常任务状态
    /// </summary>
    public bool CheckDailyState()
    {
        // Checks tasks 1 through 10 and skips any marked over. Once progress reaches the stored
        // need, the finish flag is latched. The method returns true at the first finished task, so
        // later tasks are not latched in that call. GetInt with no default gives 0 for a missing
        // need key, so such a task counts as reached.
        for(int i = 1; i < 11; i++)
        {
            if(PlayerPrefs.GetInt("DailyTaskIsOver" + i,0) == 0)
            {
                if(PlayerPrefs.GetInt("DailyTask" + i,0) >= PlayerPrefs.GetInt("DailyTaskNeedNum" + i))
                {
                    PlayerPrefs.SetInt("TaskIsFinish" + i, 1);
                }
                if (PlayerPrefs.GetInt("TaskIsFinish" + i, 0) == 1)
                {
                    return true;
                }
            }
            
        }
        return false;
    }

    public bool CheckAchieveState()
    {   
        // Same pattern as CheckDailyState but with no over-check, so a latched flag keeps this
        // returning true until other code clears it.
        for (int i = 1; i < 11; i++)
        {
            if (PlayerPrefs.GetInt("AchieveTask" + i, 0) >= PlayerPrefs.GetInt("AchieveTaskNeedNum" + i))
            {
                PlayerPrefs.SetInt("AchieveTaskIsFinish" + i, 1);
            }
            if (PlayerPrefs.GetInt("AchieveTaskIsFinish" + i, 0) == 1)
            {
                return true;   
            }
        }

        return false;
    }

    /// <summary>
    /// 红包领取的金额计算
    /// </summary>
    /// <returns></returns>
    public float CheckCashRandom()
    {
        // While NewRedEnvelope is still 0, as the first-login branch seeds it, the fixed amount is
        // returned without consulting the table.
        if(PlayerPrefs.GetInt("NewRedEnvelope",0) == 0)
        {
            return 66f;
        }
        // Rows are assumed to be keyed "1" through Count with no gaps; a missing key throws. Bands
        // are half-open [min, max). For example, with 12.5 collected and a band of 10 to 20 paying
        // 0.3 to 0.5, a random 0.41237 is formatted as "0.41" and parsed back to 0.41.
        for (int i = 0; i < cashRedPaperInfo.Count; i++)
        {
            CashRedPaperData cs = cashRedPaperInfo[(i + 1).ToString()];
            if (cashRedPaper >= cs.titlePacketMin && cashRedPaper < cs.titlePacketMax)
            {
                return float.Parse(UnityEngine.Random.Range(cs.packetMin, cs.packetMax).ToString("F2"));
            }
        }
        // Returned when no band covers the collected amount.
        return 0;
    }


    /// <summary>
    /// 进度红包领取的金额
    /// </summary>
    /// <returns></returns>
    public float CheckNoviceProRandom()
    {
        string key = noviceRedPaperCount.ToString();
        // Throws KeyNotFoundException if the table has no row for the current count.
        List<NoviceRedPaper> noviceRedPapers = noviceProRedBagInfo[key];
        for (int i = 0; i < noviceRedPapers.Count; i++)
        {
            // The lower bound is compared with the percent as stored (0 to 100), the upper bound
            // with percent/100. For example, percent 40 matches a row with min 30 and max 0.5,
            // since 40 >= 30 and 0.4 < 0.5. The chosen rate is scaled by 100 and rounded to two
            // decimals, so 0.0123 becomes 1.23.
            if (noviceRedPaperPercent >= noviceRedPapers[i].accumulativeLimitMin && noviceRedPaperPercent / 100f < noviceRedPapers[i].accumulativeLimitMax)
            {
                
                return float.Parse((UnityEngine.Random.Range(noviceRedPapers[i].rateMin, noviceRedPapers[i].rateMax) * 100f).ToString("F2"));
            }
        }
        return 0;
    }

    /// <summary>
    /// 看视频，进度存到存钱罐里
    /// </summary>
    /// <param name="percent"></param>
    public void CalSavePercent(float percent)
    {
        // A deposit is accepted only while SaveTimes (starting at 25) is positive and the running
        // total SaveDailyMax is below 0.2. Nothing here resets either key.
        if(PlayerPrefs.GetInt("SaveTimes", 25) > 0 && PlayerPrefs.GetFloat("SaveDailyMax", 0f) < 0.2f)
        {
            // Each deposit is a tenth of the input, kept between 0.001 and 0.3.
            float p = Mathf.Clamp(percent * 0.1f, 0.001f, 0.3f);
            PlayerPrefs.SetFloat("SaveDailyMax", PlayerPrefs.GetFloat("SaveDailyMax", 0f) + p);
            // When this deposit crosses the 0.2 cap, only the part up to the cap reaches
            // PiggyBank. For example, a total of 0.15 plus p of 0.1 gives 0.25, so 0.2 - (0.25 -
            // 0.1) = 0.05 is added.
            if(PlayerPrefs.GetFloat("SaveDailyMax") >= 0.2f)
            {
                PiggyBank += 0.2f - (PlayerPrefs.GetFloat("SaveDailyMax") - p);
            }
            else
            {
                PiggyBank += p;
            }
           
            PlayerPrefs.SetInt("SaveTimes", PlayerPrefs.GetInt("SaveTimes", 25) - 1);
        }
    }
    

    
}

/// <summary>
/// 将服务器数据拿过来用
/// </summary>
public class HongbaoSpeedItem
{
    /// <summary>
    /// When waKey is "noviceRedPaperPercent", hongbaoSpeed is restored as the novice progress
    /// percent.
    /// </summary>
    public string waKey { get; set; }
    public float hongbaoSpeed { get; set; }
    public string createdAt { get; set; }
}
public class NumericCalculate
{
    public int loginDay { get; set; }
    /// <summary>
    /// 0 selects the first-login path in UseServerData.
    /// </summary>
    public int loginType { get; set; }
    public int userLevel { get; set; }
    public int hongbaoCoin { get; set; }
    public int videoNum { get; set; }
    public int gateLevel { get; set; }
    public int playCount { get; set; }
    public string playCountUpdatedAt { get; set; }
    public string createdAt { get; set; }
    public string updatedAt { get; set; }
}

public class Root
{
    /// <summary>
    /// Deserialized from the login reply by SetRootData; UseServerData loops over this list without
    /// a null check.
    /// </summary>
    public List<HongbaoSpeedItem> hongbaoSpeed { get; set; }
    public NumericCalculate numericCalculate { get; set; }
}

public class SignInInfo
{
    public int id;
    public string rewardName;
    public int rewardType;
    public int rewardNum;
}

public class CashRedPaperData
{
    public int id;
    /// <summary>
    /// titlePacketMin and titlePacketMax form the band on collected cash, and packetMin and
    /// packetMax bound the random payout.
    /// </summary>
    public float titlePacketMin;
    public float titlePacketMax;
    public float packetMax;
    public float packetMin;
    public bool isDouble;
}

public class NoviceRedPaper
{
    public float packetQuota;
    /// <summary>
    /// The min bound is compared against the 0 to 100 percent and the max against percent/100,
    /// while rateMin and rateMax bound the random rate.
    /// </summary>
    public float accumulativeLimitMin;
    public float accumulativeLimitMax;
    public float rateMin;
    public float rateMax;
}

public class DailyTaskClass
{
    public int id;
    public string taskName;
    public int taskType;
    public int taskNum;
    public string rewardName;
    public string rewardType;
    public int rewardNum;
}

public class AchieveTaskClass
{
    public string achievementName;
    public int achievementType;
    public int achievementNum;
    public int achievementAddNum;
    public string rewardName;
    public string rewardType;
    public int rewardNum;
    public string icon;
}

public class Lottery
{
    public int id;
    public string rewardName;
    public int rewardType;
    public int rewardID;
    public int rewardNum;
    public float probability;
    public string rewardIcon;
}

public class LotteryNumCal
{
    public int id;
    public int times;
    public string name;
    public int rewardType;
    public int rewardNum;
    public bool isdouble;
    public string desc;
}

public class VideoFirst
{
    public float presentRatioMin;
    public float persentRatioMax;
    public float randomRatioMin;
    public float randomRatioMax;
    
}

public class VideoRewardProgress
{
    public float presentRatioMin;
    public float persentRatioMax;
    public float randomRatioMin;
    public float randomRatioMax;
    public int[] keyID;
}

public class UltimateReward
{
    public int GoalMin;
    public int GoalMax;
    public float classVal;
}
