/*
 * Acts as a persistent singleton that links Unity gameplay to a native Android object `jo`, and
 * holds shared game flags, audio and vibration settings, and a string dictionary of synced player
 * data. Requests for ads, data upload and download, WeChat login and withdrawal go out through
 * jo.Call. The public Succeed/Fail methods that take a string handle the results by updating
 * PlayerPrefs, GameData.gameData or an on-screen tip. Reward delegates are set by callers and
 * cleared by VideoReward and ShowTips. Daily counters depend on dates stored as strings in
 * PlayerPrefs, compared through CheckIsNewDay and IsContinueLogin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Gate for ShowMessage: it is false while a tip is animating, so any message sent during that
    /// time is dropped rather than queued.
    /// </summary>
    private bool canShowMeg = true;
    
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;
    private AudioSource audioSource;
    /// <summary>
    /// Set in Awake to the most recent instance. DontDestroyOnLoad keeps that instance alive across
    /// scene loads.
    /// </summary>
    public static   GameManager    gameManager;
    private         GameObject     sound;
    private         bool           vibrate   = true;
    public delegate void           ItemReward();

    private           bool               limitTimes;
    public  delegate  void               PaperReward();
    /// <summary>
    /// Player data as key/value strings. GetGDSucceed fills it from a "key_value,key_value" string,
    /// CurrentDG writes it back in that form, and SetDirInitial fills it with defaults.
    /// </summary>
    public Dictionary<string, string>    gameData = new Dictionary<string, string>();
    public  delegate  void               Tixian();
    private           GameObject         tips;
    private           bool               insertIsShow;
    private           bool               gameOver;
    private           bool               canClickBall;
    private           bool               isWin;
    private           bool               isBanRedPaperGen;
    private           bool               bgmMute;
    private           bool               buttonMute;
    private           bool               lastClickBooster;
    private           bool               lastClickBall;
    private           int                existRedPaperNum;
    private           bool               showVideo;
    public            Tixian             tixian;
    private           bool               pigIsFirstOpen;
    public            ItemReward         itemReward;
    public            PaperReward        paperReward;
    

    private void Awake()
    {
        gameManager            = this;
        jc                     = new AndroidJavaClass("com.obsatra.game.qqxxl.UnityPlayerActivity");
        // Every native call below first checks jo for null and does nothing (or returns
        // null/false) when it is missing.
        jo                     = jc.GetStatic<AndroidJavaObject>("m_instance");
        audioSource            = GetComponent<AudioSource>();
        sound                  = Resources.Load<GameObject>("Prefab/Sound");
        vibrate                = PlayerPrefs.GetInt("Vibrate", 1) == 1 ? true : false;
        bgmMute                = PlayerPrefs.GetInt("BGMMute", 0) == 0 ? false : true;
        buttonMute             = PlayerPrefs.GetInt("ButtonMute", 0) == 0 ? false : true;
        audioSource.mute       = buttonMute;
        tips                   = Resources.Load<GameObject>("Other/Tips");
        limitTimes             = !CheckIsNewDay("LoginTime"); //今天已满30个视频
        DontDestroyOnLoad(gameObject);
    }

    

    /// <summary>
    /// Joins gameData into "key_value" pairs separated by commas, with no trailing comma. For
    /// example, {WT1:"0", DA46:"31"} gives "WT1_0,DA46_31". Keys and values must not contain ',' or
    /// '_', because GetGDSucceed splits on those characters to read the string back.
    /// </summary>
    public string CurrentDG()
    {
        var sb = new StringBuilder();
        for (int i = 0; i < gameData.Count; i++)
        {
            KeyValuePair<string, string> keyValuePair = gameData.ElementAt(i);
            if (i == gameData.Count - 1)
            {
                sb.Append(keyValuePair.Key + "_" + keyValuePair.Value);
            }
            else
            {
                sb.Append(keyValuePair.Key + "_" + keyValuePair.Value + ",");
            }
        }

        return sb.ToString();
    }

    #region 状态量

    public bool LastClickBooster
    {
        get { return lastClickBooster; }
        set { lastClickBooster = value; }
    }

    public bool LastClickBall
    {
        get { return lastClickBall; }
        set { lastClickBall = value; }
    }

    public int ExistRedPaperNum
    {
        get { return existRedPaperNum; }
        set { existRedPaperNum = value; }
    }

    public bool IsBanRedPaperGen
    {
        get { return isBanRedPaperGen; }
        set { isBanRedPaperGen = value; }
    }

    public bool ButtonMute
    {
        get { return buttonMute; }
        set
        {
            buttonMute       = value;
            audioSource.mute = buttonMute;
            PlayerPrefs.SetInt("ButtonMute", buttonMute ? 1 : 0);
        }
    }

    public bool BGMMute
    {
        get { return bgmMute; }
        set
        {
            bgmMute = value;
            PlayerPrefs.SetInt("BGMMute", bgmMute ? 1 : 0);
        }
    }

    public bool GameOver
    {
        get { return gameOver; }
        set { gameOver = value; }
    }

    public bool CanClickBall
    {
        get { return canClickBall; }
        set { canClickBall = value; }
    }

    public bool IsWin
    {
        get { return isWin; }
        set { isWin = value; }
    }

    public bool Vibrate
    {
        get { return vibrate; }
        set
        {
            vibrate = value;
            PlayerPrefs.SetInt("Vibrate", vibrate ? 1 : 0);
        }
    }

    public bool PigIsFirstOpen
    {
        get { return pigIsFirstOpen; }
        set { pigIsFirstOpen = value; }
    }

    public GameObject GetSound
    {
        get { return sound; }
    }

    public AudioSource GetAudio
    {
        get { return audioSource; }
    }

    public bool ShowVideo
    {
        set { showVideo = value; }
    }

    /// <summary>
    /// Re-enables ball clicks after 0.2 seconds. Invoke finds Active by its string name, so
    /// renaming Active breaks this method without a compile error.
    /// </summary>
    public void ActiveClick()
    {
        Invoke("Active", 0.2f);
    }

    private void Active()
    {
        CanClickBall = true;
    }

    /// <summary>
    /// When the app resumes (isPause false), an interstitial is requested only if videos are
    /// enabled and insertIsShow is false.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            // 游戏唤醒时，也需要检查广告展示条件
            if (showVideo && !insertIsShow)
            {
                PlayInsert("game_awaken");
            }
        }
    }

    #endregion

    #region 时间

    /// <summary>
    /// Compares the date stored under key s with today's date. A missing key falls back to
    /// DateTime.MinValue, so a key that was never written counts as a new day.
    /// </summary>
    public bool CheckIsNewDay(string s)
    {
        DateTime curTime = DateTime.Today;
        DateTime lastLoadTime =
            DateTime.Parse(PlayerPrefs.GetString(s, DateTime.MinValue.ToString()));
        if (lastLoadTime.Year != curTime.Year ||
            lastLoadTime.Month != curTime.Month ||
            lastLoadTime.Day != curTime.Day)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when the stored LoginTime date is exactly one day before today. For example,
    /// stored the 4th and today the 5th gives 1, so it returns true. A missing key (MinValue) or a
    /// gap of two or more days returns false.
    /// </summary>
    public bool IsContinueLogin()
    {
        DateTime curTime       = DateTime.Today;
        DateTime lastLoadTime = DateTime.Parse(PlayerPrefs.GetString("LoginTime",
            DateTime.MinValue.ToString()));
        if ((curTime - lastLoadTime.Date).Days == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region 逻辑操作

    public void PlayeVideo(string pos)
    {
        if (jo == null)
            return;
        
        jo.Call("showRewardVideo", pos);
    }

    public void SetVideo(string state)
    {
        switch (state)
        {
            case "Enable" : showVideo = true;
                break;
            case "Disable" : showVideo = false;
                break;
        }
    }

    public void SetInsert(string state)
    {
        switch (state)
        {
            case "true" :
                insertIsShow = true;
                break;
            case "false" :
                insertIsShow = false;
                break;
        }
    }

    /// <summary>
    /// Runs each registered reward delegate once, then clears both, so callers must register again
    /// before the next video.
    /// </summary>
    public void VideoReward(string result)
    {
        if (itemReward != null)
        {
            itemReward();
        }

        if (paperReward != null)
        {
            paperReward();
        }

        // The daily count restarts at 1 on the first video of a new day, and that also lifts
        // limitTimes.
        GameData.gameData.HasWatchVideoNum++;
        int dailyWatchTimes;
        if (CheckIsNewDay("LookVideoTime"))
        {
            dailyWatchTimes = 1;
            limitTimes      = false;
            PlayerPrefs.SetString("LookVideoTime", DateTime.Now.ToString());
        }
        else
        {
            dailyWatchTimes = PlayerPrefs.GetInt("DailyLookVideoNum", 0) + 1;
        }

        PlayerPrefs.SetInt("DailyLookVideoNum", dailyWatchTimes);
        // Runs at most once per day, because limitTimes stays true until the next new day.
        // Reaching 30 on consecutive days increments CashTixianTimes, and otherwise it resets to
        // 1. Storing LoginTime here is what makes Awake's CheckIsNewDay("LoginTime") keep the
        // limit on for the rest of today.
        if (dailyWatchTimes >= 30 && !limitTimes)
        {
            if (IsContinueLogin())
            {
                GameData.gameData.CashTixianTimes++;
            }
            else
            {
                GameData.gameData.CashTixianTimes = 1;
            }

            PlayerPrefs.SetString("LoginTime", DateTime.Now.ToString());
            limitTimes = true;
        }

        itemReward  = null;
        paperReward = null;
        ShowMessage(result, Color.white);
    }

    public void PlayeAdFlow()
    {
        if (jo == null)
            return;
        jo.Call("ShowAdFlow");
    }

    public void HideAdFlow()
    {
        if (jo == null)
            return;
        jo.Call("HideMessage");
    }

    public void PlayInsert(string pos)
    {
        if (jo == null)
            return;
        jo.Call("showInterstitial", pos);
    }

    /// <summary>
    /// Clears any pending reward delegates so that a later VideoReward grants nothing for this
    /// attempt.
    /// </summary>
    public void ShowTips(string info)
    {
        itemReward = null;
        paperReward = null;
        ShowVideo = true;
        ShowMessage(info, Color.red, 0.5f);
    }

    #endregion

    #region 数据上传下载

    public void SubmitDataInt(string dataKey, int data)
    {
        if (jo == null)
            return;
        jo.Call("SubmitDataInt", dataKey, data);
    }

    public void SubIntSucceed(string s)
    {
    }

    public void SubIntFail(string s)
    {
    }

    public void SubmitDataFloat(string dataKey, float data)
    {
        if (jo == null)
            return;
        jo.Call("SubmitDataFloat", dataKey, data);
    }

    public void SubFloatSucceed(string s)
    {
    }

    public void SubFloatFail(string s)
    {
    }

    public void SubmitGameData(string gameData)
    {
        if (jo == null)
            return;
        jo.Call("SubmitGameData", gameData);
    }

    /// <summary>
    /// Requests the data again after a successful upload, so gameData is refreshed through
    /// GetGDSucceed.
    /// </summary>
    public void SubGDSucceed(string s)
    {
        GetGameData();
    }

    public void SubGDFail(string s)
    {
    }

    public void GetAllGameInfo()
    {
        if (jo == null)
            return;
        jo.Call("GetGameInfo");
    }

    /// <summary>
    /// Applies the data only while scene build index 0 is active. In any other scene the result is
    /// ignored.
    /// </summary>
    public void GetAllDataSucceed(string s)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            GameData.gameData.SetRootData(s);
        }
    }

    public void GetAllDataFail(string s)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            GameData.gameData.UseLocalData();
        }
    }

    public void GetGameData()
    {
        if (jo == null)
            return;
        jo.Call("GetGameData");
    }

    /// <summary>
    /// Rebuilds gameData from the "key_value,key_value" string by taking kv[0] as the key and kv[1]
    /// as the value.
    /// </summary>
    public void GetGDSucceed(string s)
    {
        gameData.Clear();
        string[] split = s.Split(',');
        foreach (string s1 in split)
        {
            string[] kv = s1.Split('_');
            gameData.Add(kv[0], kv[1]);
        }

        // On the first load only, copies the synced flags into PlayerPrefs. A missing key or a
        // non-integer value throws inside the try block. The exception is swallowed, PlayerPrefs
        // written before the failure stay, and IsInitial remains true because it is cleared last.
        if (GameData.gameData.IsInitial)
        {
            try
            {
                for (int i = 1; i <= 44; i++)
                {
                    PlayerPrefs.SetInt("NoviceIsTake" + i, int.Parse(gameData["WT" + i]));
                }

                PlayerPrefs.SetString("TakeTime", gameData["TakeTime"]);
                PlayerPrefs.SetInt("TodayTakeTimes", int.Parse(gameData["TodayTimes"]));
                //设置解锁装备的条件
                PlayerPrefs.SetInt("VideoPosName" + 46, int.Parse(gameData["DA46"]));
                PlayerPrefs.SetInt("VideoPosName" + 52, int.Parse(gameData["DA52"]));
                PlayerPrefs.SetInt("VideoPosName" + 54, int.Parse(gameData["DA54"]));
                
                GameData.gameData.IsInitial = false;
            }
            catch (Exception)
            {
            }
        }
    }

    public void GetGDFail(string s)
    {
    }

    #endregion

    #region 微信相关

    public void WeChatLogin()
    {
        if (jo == null)
            return;
        jo.Call("WechatLogin");
    }

    public void LoginSucceed(string info)
    {
        ShowVideo = true;
        ShowMessage(info, Color.white);
    }

    public void LoginFail(string info)
    {
        ShowVideo = true;
        ShowMessage(info, Color.red);
    }

    public string GetWechatUseId()
    {
        if (jo == null)
            return null;
        return jo.Call<string>("GetWeiXinUseId");
    }

    public bool WechatIsLogin()
    {
        if (jo == null)
            return false;
        return jo.Call<bool>("isLogin");
    }

    public void WechatTixian(string pos)
    {
        if (jo == null)
            return;
        jo.Call("WeixinTixian", pos);
    }

    public void TiXianSucceed(string info)
    {
        if (tixian != null)
        {
            tixian();
        }

        ShowMessage(info, Color.white);
    }

    public void TiXianFail(string info)
    {
        ShowMessage(info, Color.red);
    }

    #endregion

    #region 匿名登录

    public void WeChatAnonymousLogin()
    {
        if (jo == null)
            return;
        jo.Call("WeChatAnonymousLogin");
    }

    /// <summary>
    /// Resets gameData to defaults using the same WT1–WT44 and DA keys that GetGDSucceed reads.
    /// </summary>
    public void SetDirInitial()
    {
        gameData.Clear();
        for (int i = 1; i <= 44; i++)
        {
            gameData.Add("WT" + i, "0"); // 微信领取红包了没
        }

        gameData.Add("DA46", "31");
        gameData.Add("DA52", "47");
        gameData.Add("DA54", "53");
    }

    #endregion

    /// <summary>
    /// Uses the single shared AudioSource, so a new clip replaces one that is still playing.
    /// PlaySound takes a separate source from PoolManager for each clip instead.
    /// </summary>
    public void PlayUISound(AudioClip clip)
    {
        if (buttonMute)
            return;
        audioSource.clip = clip;
        audioSource.Play();
    }

    /// <summary>
    /// Turns a string of decimal digits into Chinese numerals, working in groups of four digits
    /// from the left. Any non-digit character makes Convert.ToInt32 throw. An empty string returns
    /// "", and str3 allows at most three groups (12 digits). For example, "12" gives "十二", and
    /// "10500" gives "一万零五百".
    /// </summary>
    public string NumToChinese(string x)
    {
        String[] str1 = {"零", "一", "二", "三", "四", "五", "六", "七", "八", "九"};
        String[] str2 = {"", "十", "百", "千"};
        String[] str3 = {"", "万", "亿"};
        String result = "";
        int n        = 0;
        // i is the length of the leading short group. For "10500", i is 1, so the first group is
        // "1" and the next is "0500".
        int i        = x.Length % 4; //先处理靠前被多除出来的几位数    
        int q;
        if (i > 0)
        {
            q = x.Length / 4 + 1;
        }
        else
        {
            q = x.Length / 4;
        }

        for (; q > 0; q--)
        {
            int k;
            if (q == (x.Length / 4 + 1) && i != 0)
            {
                k = i;
            }
            else
            {
                k = 4;
            }

            var x1 = x.Substring(n, k);
            int y  = x1.Length;
            for (int j = 0; j < y; j++)
            {
                int m = Convert.ToInt32(x1.Substring(j, 1));
                if (m == 0)
                {
                    // Writes one 零 for a run of zeros, and only when a nonzero digit follows
                    // inside the group. In "0500" this gives 零 before 五百, and the trailing zeros
                    // add nothing.
                    if (j < y - 1 && (Convert.ToInt32(x1.Substring(j + 1, 1)) > 0) && !result.EndsWith(str1[m]))
                    {
                        result += str1[m];
                    }
                }
                else
                {
                    // Drops the 一 before 十 at the start of the number or after 零, so "12" reads 十二
                    // rather than 一十二.
                    if (!(m == 1 && (result.EndsWith(str1[0]) | result.Length == 0) && j == y - 2))
                    {
                        result += str1[m];
                    }

                    result += str2[y - j - 1];
                }
            }

            // The group unit (万 or 亿) is added only when the group is nonzero.
            if (Convert.ToInt32(x1) > 0)
            {
                result += str3[q - 1];
            }

            n += k;
        }

        return result;
    }

    private bool stop;

    public bool Stop
    {
        set { stop = value; }
    }
    /// <summary>
    /// Checks reachability every frame. When there is no network, it spawns the NetState object and
    /// sets stop, so the object is created once until something sets Stop back to false.
    /// </summary>
    private void Update()
    {
        if (!stop)
        {
            if (!NetIsConnect())
            {
                Instantiate(Resources.Load<GameObject>("Other/NetState"));
                canClickBall    = false;
                stop            = true;
            }
        }
    }

    public bool NetIsConnect()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Makes a blocking request with a 3-second timeout and reads the HTTP Date response header.
    /// Any exception returns the local DateTime.Now, and a response without a Date header returns
    /// DateTime.MinValue.
    /// </summary>
    public DateTime GetNetDateTime() //获取网络时间
    {
        WebRequest       webRequest  = null;
        WebResponse      webResponse = null;
        WebHeaderCollection headers  = null;
        var                 timeStr  = string.Empty;
        DateTime            dateTime = DateTime.MinValue;
        try
        {
            webRequest             = WebRequest.Create("https://www.microsoft.com");
            webRequest.Timeout     = 3000;
            webRequest.Credentials = CredentialCache.DefaultCredentials;
            webResponse            = webRequest.GetResponse();
            headers                = webResponse.Headers;
            foreach (var t in headers.AllKeys)
            {
                if (t == "Date")
                {
                    timeStr = headers[t];
                    dateTime = Convert.ToDateTime(timeStr);
                }
            }

            return dateTime;
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
        finally
        {
            webRequest?.Abort();
            webResponse?.Close();
            headers?.Clear();
        }
    }

    public string GetLevelWindow(string pos)
    {
        return jo?.Call<string>("GetLevelWindow", pos);
    }

    public void PlaySound(AudioClip clip)
    {
        if (buttonMute)
            return;
        AudioSource audio = PoolManager.Instance.GetObj("Music/Sound").GetComponent<AudioSource>();
        audio.clip = clip;
        audio.Play();
    }

    public void PlaySoundDelay(AudioClip clip, float delayTime)
    {
        if (buttonMute)
            return;
        AudioSource audio = PoolManager.Instance.GetObj("Music/Sound").GetComponent<AudioSource>();
        audio.clip = clip;
        audio.PlayDelayed(delayTime);
    }

    /// <summary>
    /// Shows a tip that holds for delayTime, then fades and moves up 20 units over 0.5 seconds.
    /// OnComplete destroys the tip and reopens the gate. DontDestroyOnLoad keeps the tip alive
    /// through a scene change while it animates.
    /// </summary>
    public void ShowMessage(string info, Color color, float delayTime = 1f)
    {
        if (canShowMeg)
        {
            canShowMeg = false;
            Transform go = Instantiate(tips).transform;
            DontDestroyOnLoad(go.gameObject);
            Transform bg   = go.transform.Find("BG");
            Text      text = go.Find("BG/Text").GetComponent<Text>();
            text.text  = info;
            text.color = color;
            bg.GetComponent<Image>().DOFade(0, 0.5f).SetDelay(delayTime).SetAutoKill().SetEase(Ease.OutQuad);
            text.DOFade(0, 0.5f).SetDelay(delayTime).SetAutoKill().SetEase(Ease.OutQuad);
            bg.DOLocalMoveY(bg.localPosition.y + 20, 0.5f).SetDelay(delayTime).SetAutoKill().SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    canShowMeg = true;
                    Destroy(go.gameObject);
                });
        }
    }

    /// <summary>
    /// Counts claimed flags NoviceIsTake1 to NoviceIsTake44. If more than one red paper is still
    /// unclaimed, it returns 100. For example, with a count of 10 and 8 claimed, 10 − 8 = 2 &gt; 1
    /// returns 100, and otherwise it returns NoviceRedPaperPercent.
    /// </summary>
    public float RefreshProgress()
    {
        int num = 0;
        for (int i = 1; i < 45; i++)
        {
            if (PlayerPrefs.GetInt("NoviceIsTake" + i, 0) == 1)
            {
                num += 1;
            }
        }

        if ((GameData.gameData.NoviceRedPaperCount - num) > 1)
        {
            return 100;
        }
        else
        {
            return GameData.gameData.NoviceRedPaperPercent;
        }
    }

    /// <summary>
    /// Only the first run after install fetches the server copy. The flag is set right away, so
    /// later logins use local data, and a failed fetch also falls back to local data through
    /// GetAllDataFail.
    /// </summary>
    public void WeChatAnyLoginSucceed(string info)
    {
        ShowMessage(info, Color.white);
        //去服务器拿数据，再判断是否拿到
        if (PlayerPrefs.GetInt("isInstallFirst", 0) == 0)
        {
            GetAllGameInfo();
            PlayerPrefs.SetInt("isInstallFirst", 1);
        }
        else
        {
            GameData.gameData.UseLocalData();
        }
    }

    public void WeChatAnyLoginFail(string info)
    {
        ShowMessage(info, Color.red);
        GameData.gameData.UseLocalData();
    }
}
