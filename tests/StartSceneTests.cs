// 开始场景：新手现金红包、签到、存钱罐、生成红包、任务、转盘、每日奖励、钱包、开始按钮。
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : GameTest
{
    /// <summary>
    /// Path prefix for the start scene's canvas; Turn and Item build on it for the turntable panel
    /// and its milestone rows.
    /// </summary>
    const string C = "UI/Canvas/";
    const string Turn = C + "TurntablePanel/Center/";
    const string Item = Turn + "Down/Content/Scroll View/Viewport/Content/Item";

    /// <summary>
    /// Runs after the base reset, waiting 3 seconds so loading finishes and the start scene is up.
    /// </summary>
    public StartSceneTests() => Host.Wait(3);

    /// <summary>
    /// Drops the first three characters ("UI/") and searches under UI, so it also finds inactive
    /// objects, unlike Active; it only works for paths that start with "UI/".
    /// </summary>
    static GameObject Obj(string path) => GameObject.Find("UI").transform.Find(path.Substring(3)).gameObject;

    /// <summary>
    /// Always waits at least one frame, so the click's effects are visible to the next assertion.
    /// </summary>
    static void Click(string path, float wait = 0f)
    {
        Host.Click(path);
        Host.Wait(Math.Max(wait, Host.FrameTime));
    }

    /// <summary>新玩家：打开并关掉现金红包，签到，关掉签到红包</summary>
    static void NewPlayerSignsIn()
    {
        // The order matters: closing the cash packet opens sign-in, and signing in leaves a
        // CashAndPro packet already open, which is then closed.
        Click(C + "CashRedPaper(Clone)/BeforeOpening/OpenBtn");
        Click(C + "CashRedPaper(Clone)/AfterOpening/DestroyBtn");
        Click(C + "SignInPanel/Mask/BG/SignInBtn");
        Click(C + "CashAndProRedPaper(Clone)/AfterOpening/DestroyBtn");
    }

    /// <summary>第二天再打开游戏</summary>
    static void NextDay()
    {
        // Shifts every stored time key back one day instead of changing the clock; keys that were
        // never set are skipped. Parse and ToString use the same culture, so the values
        // round-trip.
        foreach (string key in new[] { "NewDay", "PigSaveTime", "SignInTime", "SaveTime", "IsNewDay", "TurntableRefreshTime", "TaskRefreshTime", "LookVideoTime" })
            if (PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, DateTime.Parse(PlayerPrefs.GetString(key)).AddDays(-1).ToString());
        Host.Relaunch(true);
        Host.Wait(3);
    }

    static void OpenFromTask(string list, int id) // list: DailyTask / AchTask
    {
        // Opens the task panel, and the chosen item's GoBtn opens the panel that the task leads
        // to.
        Click(C + "Left/TaskBtn");
        Click(C + "TaskPanel/BG/" + list + "/Mask/Content/Item" + id + "/GoBtn");
    }

    /// <summary>生成进度红包并看视频打开</summary>
    static void GenerateAndOpen()
    {
        Click(C + "Right/GenRedPaperBtn");
        Click(C + "ProgressRedPaper(Clone)/BeforeOpening/OpenBtn");
        Click(C + "ProgressRedPaper(Clone)/AfterOpening/DestroyBtn");
    }

    // ---------------- 1 新手红包 ----------------
    [Fact]
    public void NewPlayerOpensTheCashPacketFor66AndClosingItOpensSignIn()
    {
        // On first launch the cash packet shows, and sign-in waits until the packet is destroyed.
        Assert.NotNull(Active(C + "CashRedPaper(Clone)/BeforeOpening"));
        Click(C + "CashRedPaper(Clone)/BeforeOpening/OpenBtn");
        Assert.Equal(66f, GameData.gameData.CashRedPaper);
        Assert.Equal("当前现金：66.00元", TextAt(C + "CashRedPaper(Clone)/AfterOpening/CurrentCashTe"));
        Assert.Null(Active(C + "SignInPanel"));
        Click(C + "CashRedPaper(Clone)/AfterOpening/DestroyBtn");
        Assert.Null(Active(C + "CashRedPaper(Clone)"));
        Assert.NotNull(Active(C + "SignInPanel"));
    }

    // ---------------- 2 签到 ----------------
    [Fact]
    public void SignInByVideoMarksTheDayAndGivesACashAndProgressPacket()
    {
        Click(C + "CashRedPaper(Clone)/BeforeOpening/OpenBtn");
        Click(C + "CashRedPaper(Clone)/AfterOpening/DestroyBtn");
        Click(C + "SignInPanel/Mask/BG/SignInBtn");
        // Day one is marked on Item1, the panel closes, and the packet's label matches the cash,
        // which is now above 66.
        Assert.Equal(1, GameData.gameData.SignInTimes);
        Assert.True(Obj(C + "SignInPanel/Mask/BG/Board/Content/Item1/Received").activeSelf);
        Assert.Null(Active(C + "SignInPanel"));
        Assert.Equal($"当前现金：{GameData.gameData.CashRedPaper:F2}元", TextAt(C + "CashAndProRedPaper(Clone)/AfterOpening/CurrentCashTe"));
        Assert.True(GameData.gameData.CashRedPaper > 66f && GameData.gameData.NoviceRedPaperPercent > 0f);
        // 同一天：签到面板不再弹出；打开也不能再签
        Host.Relaunch(true);
        Host.Wait(3);
        Assert.Null(Active(C + "SignInPanel"));
        Assert.Null(Active(C + "CashRedPaper(Clone)")); // 新手红包只有一次
        StartSceneManager._SignInPanel.SetActive(true);
        Assert.False(Active(C + "SignInPanel/Mask/BG/SignInBtn").GetComponent<Button>().interactable);
        Click(C + "SignInPanel/Mask/BG/SignInBtn");
        Assert.Equal(1, GameData.gameData.SignInTimes);
    }

    [Fact]
    public void SeventhSignInStartsTheCycleAgainAndAClosedPiggyBankComesBackThatDay()
    {
        NewPlayerSignsIn();
        float saved = GameData.gameData.PiggyBank;
        // SignInTimes 6 makes the next sign-in the seventh; the piggy bank pops on the new day
        // ahead of sign-in.
        GameData.gameData.SignInTimes = 6;
        NextDay();
        Click(C + "PiggyBank/CloseBtn"); // 存钱罐挡住的签到在关闭后打开
        Assert.NotNull(Active(C + "StartBtn"));
        Click(C + "SignInPanel/Mask/BG/SignInBtn");
        // After the seventh sign-in the saved count wraps to 0, and Item7 is marked received.
        Assert.Equal(0, PlayerPrefs.GetInt("SignInTimes"));
        Assert.True(Obj(C + "SignInPanel/Mask/BG/Board/Content/Item7/Received").activeSelf);
        Host.Relaunch(true);
        Host.Wait(3);
        // The piggy bank pops again because it was closed, not received; sign-in stays shut since
        // today is done, and the savings are unchanged.
        Click(C + "PiggyBank/CloseBtn"); // 没领取：当天再弹；今天已签到
        Assert.Null(Active(C + "SignInPanel"));
        Assert.Equal(saved, GameData.gameData.PiggyBank);
    }

    // ---------------- 3 存钱罐 ----------------
    [Fact]
    public void PiggyBankOnALaterDayIsCollectedByVideoIntoCash()
    {
        NewPlayerSignsIn();
        float saved = GameData.gameData.PiggyBank, cash = GameData.gameData.CashRedPaper;
        // Signing in already put savings in the bank, but it only pops from the next day on.
        Assert.True(saved > 0f);
        Assert.NotNull(Active(C + "StartBtn")); // 第一天不弹
        NextDay();
        Assert.NotNull(Active(C + "PiggyBank"));
        Assert.Null(Active(C + "StartBtn"));
        Assert.Null(Active(C + "SignInPanel"));
        Assert.Equal(saved.ToString("F2") + "元", TextAt(C + "PiggyBank/BG/SaveTe"));
        Click(C + "PiggyBank/BG/ReceiveBtn");
        // Receiving moves the savings into cash (checked to 3 decimals), empties the bank, sets
        // PigHasReceive, and only then lets the blocked sign-in show.
        Assert.Equal(cash + saved, GameData.gameData.CashRedPaper, 3);
        Assert.Equal(0f, GameData.gameData.PiggyBank);
        Assert.Equal(1, PlayerPrefs.GetInt("PigHasReceive"));
        Assert.Null(Active(C + "PiggyBank"));
        Assert.NotNull(Active(C + "StartBtn"));
        Assert.NotNull(Active(C + "SignInPanel")); // 被挡住的签到补上
        Host.Relaunch(true);
        Host.Wait(3);
        Assert.Null(Active(C + "PiggyBank"));
    }

    [Fact]
    public void SavingsLeftInThePiggyBankGrowByTheNextDaysShare()
    {
        string video = C + "DailyRewardPanel/BG/Go/VideoBtn";
        OpenFromTask("DailyTask", 9);
        // At most 20 videos; the loop stops once 0.2 is reached. The next day another 20 videos
        // add only 0.2 more, ending at 0.4, so leftover savings carry over.
        for (int i = 0; i < 20 && GameData.gameData.PiggyBank < 0.2f; i++) Click(video);
        Assert.Equal(0.2f, GameData.gameData.PiggyBank, 3); // 每天最多存 0.2
        NextDay();
        Click(C + "PiggyBank/CloseBtn");
        OpenFromTask("DailyTask", 9);
        for (int i = 0; i < 20; i++) Click(video);
        Assert.Equal(0.4f, GameData.gameData.PiggyBank, 3);
    }

    // ---------------- 4 生成红包 ----------------
    [Fact]
    public void GeneratedPacketOpenedByVideoAddsProgress()
    {
        Click(C + "Right/GenRedPaperBtn");
        Assert.NotNull(Active(C + "ProgressRedPaper(Clone)/BeforeOpening"));
        Click(C + "ProgressRedPaper(Clone)/BeforeOpening/OpenBtn");
        float percent = GameData.gameData.NoviceRedPaperPercent;
        Assert.True(percent > 0f);
        // The gain is shown with a "+" and F2, and the top-left bar shows the same total percent.
        Assert.Equal("+" + percent.ToString("F2") + "%", TextAt(C + "ProgressRedPaper(Clone)/AfterOpening/Show/PlusProgress/PlusProgressTe"));
        Assert.Equal(percent.ToString("F2") + "%", TextAt(C + "UpLeft/CashWithd/CashWithdSlider/CashTe"));
    }

    [Fact]
    public void ProgressAtHundredMovesTheCountOnAndAClosedPacketGivesNothing()
    {
        // The packet is closed after the 2.1-second delay without opening, so the percent stays 0.
        Click(C + "Right/GenRedPaperBtn", 2.1f);
        Click(C + "ProgressRedPaper(Clone)/BeforeOpening/CloseBtn");
        Assert.Equal(0f, GameData.gameData.NoviceRedPaperPercent);
        // Packets are opened until the count leaves 1. The last one is not destroyed, so its
        // AfterOpening still shows "100%", while the percent has already wrapped to 0 and the
        // count has become 2.
        while (GameData.gameData.NoviceRedPaperCount == 1)
        {
            Click(C + "Right/GenRedPaperBtn");
            Click(C + "ProgressRedPaper(Clone)/BeforeOpening/OpenBtn");
            if (GameData.gameData.NoviceRedPaperCount == 1) Click(C + "ProgressRedPaper(Clone)/AfterOpening/DestroyBtn");
        }
        Assert.Equal(0f, GameData.gameData.NoviceRedPaperPercent);
        Assert.Equal("100%", TextAt(C + "ProgressRedPaper(Clone)/AfterOpening/Show/ProgressSlider/Fill Area/CurrentProgressTe"));
        Assert.Equal(2, PlayerPrefs.GetInt("ProgressRedPaperCount"));
    }

    // ---------------- 5 任务 ----------------
    [Fact]
    public void FinishedTasksAreClaimedByVideoAndMoveToTheEnd()
    {
        NewPlayerSignsIn();
        Assert.NotNull(Active(C + "Left/TaskBtn/DotTips"));
        Click(C + "Left/TaskBtn");
        string daily = C + "TaskPanel/BG/DailyTask/Mask/Content/", ach = C + "TaskPanel/BG/AchTask/Mask/Content/";
        // A finished task is sorted to index 0. After it is claimed it moves to index 9 at the
        // end, and its packet opens as the reward.
        Assert.Equal("1/1", TextAt(daily + "Item1/ProgressSlider/Fill/ProgressTe"));
        Assert.Equal("0/5", TextAt(daily + "Item5/ProgressSlider/Fill/ProgressTe"));
        Assert.Equal(0, Obj(daily + "Item1").transform.GetSiblingIndex());
        Assert.NotNull(Active(C + "TaskPanel/BG/TaskToggleGroup/DailyToggle/DailyDot"));
        Click(daily + "Item1/ReceivedBtn");
        Assert.NotNull(Active(C + "CashRedPaper(Clone)/AfterOpening")); // 奖励：一个现金红包
        Assert.NotNull(Active(daily + "Item1/ReceivedTe"));
        Assert.Equal(9, Obj(daily + "Item1").transform.GetSiblingIndex());
        Assert.Null(Active(C + "TaskPanel/BG/TaskToggleGroup/DailyToggle/DailyDot"));
        Assert.NotNull(Active(C + "Left/TaskBtn/DotTips")); // 成就还没领
        // Claiming advances the achievement to its next stage ("累计登录2天", 1/2) and sends it to the
        // end. Once nothing is left to claim, all dots clear.
        Click(ach + "Item1/ReceivedBtn");
        Assert.Equal("累计登录2天", TextAt(ach + "Item1/TitleTe"));
        Assert.Equal("1/2", TextAt(ach + "Item1/ProgressSlider/Fill/ProgressTe"));
        Assert.Equal(9, Obj(ach + "Item1").transform.GetSiblingIndex());
        Assert.Null(Active(C + "TaskPanel/BG/TaskToggleGroup/AchToggle/AchieveDot"));
        Assert.Null(Active(C + "Left/TaskBtn/DotTips"));
    }

    [Fact]
    public void RedDotShowsWhenACounterIsExactlyAtItsNeed()
    {
        NewPlayerSignsIn();
        Click(C + "Left/TaskBtn");
        Click(C + "TaskPanel/BG/DailyTask/Mask/Content/Item1/ReceivedBtn");
        Click(C + "TaskPanel/BG/AchTask/Mask/Content/Item1/ReceivedBtn");
        Assert.Null(Active(C + "Left/TaskBtn/DotTips"));
        Click(C + "TaskPanel/BG/DailyTask/Mask/Content/Item9/GoBtn");
        // Ten videos bring a daily task and an achievement exactly to their need; the dot is
        // checked after a relaunch.
        for (int i = 0; i < 10; i++) Click(C + "DailyRewardPanel/BG/Go/VideoBtn"); // 每日、成就都要看 10 次视频
        Host.Relaunch(true);
        Host.Wait(3);
        Assert.NotNull(Active(C + "Left/TaskBtn/DotTips"));
    }

    // ---------------- 6 转盘 ----------------
    /// <summary>转盘停下的格子（每格 45 度）</summary>
    static readonly string[] Papers = { "CashRedPaper", "ProgressRedPaper", "CashAndProRedPaper" }; // 红包类型 2、3、4

    /// <summary>
    /// Turns the wheel's z angle into a cell number from 1 to 8: z = 270 gives (90 / 45 + 7) % 8 +
    /// 1 = 2, z = 315 gives 1, and z = 0 gives 8.
    /// </summary>
    static int LandedId() => ((int)Math.Round((360f - Obj(Turn + "LuckDraw/Turntable/Center").transform.eulerAngles.z) / 45f) + 7) % 8 + 1;

    [Fact]
    public void SpinUsesADrawAndLandsOnTheDrawnPrize()
    {
        OpenFromTask("DailyTask", 5);
        Assert.Null(Active(C + "TaskPanel"));
        // Clicking AutoToggle first, unlike the auto-roll test, makes this a single spin; the
        // 3-second wait lets it stop.
        Click(Turn + "LuckDraw/Lottery/AutoToggle");
        Click(Turn + "LuckDraw/LuckDrawBtn", 3);
        // The draws go from 50 to 49, and one spin is counted for the milestone, the daily task
        // and the achievement.
        Assert.Equal("剩余抽奖次数:49", TextAt(Turn + "LuckDraw/Lottery/LotteryNum"));
        Assert.Equal("1/5", TextAt(Item + "1/ProgressNumTe"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyTask5"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchieveTask3"));
        int id = LandedId(), type = GameData.gameData.lotteryInfo[id.ToString()].rewardType;
        int props = PlayerPrefs.GetInt("Props1Num") + PlayerPrefs.GetInt("Props2Num") + PlayerPrefs.GetInt("Props3Num");
        if (type == 1) // 道具：第 1、4、7 格
        {
            // Prop cells map through id / 3 + 1: cell 1 → Props1, cell 4 → Props2, cell 7 →
            // Props3. For a packet cell, the prefab is Papers[type − 2] and no prop is given.
            Assert.Equal(1, PlayerPrefs.GetInt("Props" + (id / 3 + 1) + "Num"));
            Assert.Contains("道具", TextAt(C + "TurntablePanel/Get/Reward/GetInfoTe"));
        }
        else
        {
            Assert.NotNull(Active(C + "TurntablePanel/" + Papers[type - 2] + "(Clone)/BeforeOpening"));
            Assert.Equal(0, props);
        }
    }

    [Fact]
    public void AutoRollSpinsOnAndMilestoneItemsUnlockAndAreClaimedOnce()
    {
        NewPlayerSignsIn();
        OpenFromTask("DailyTask", 5);
        Click(Turn + "LuckDraw/LuckDrawBtn");
        // Auto roll is left on. Every packet that lands is opened and closed, which lets the wheel
        // spin again, until five spins are counted.
        while (PlayerPrefs.GetInt("TurntableTask") < 5)
        {
            Host.Wait(0.5f);
            foreach (string paper in Papers)
                if (Active(C + "TurntablePanel/" + paper + "(Clone)/BeforeOpening") != null)
                {
                    Click(C + "TurntablePanel/" + paper + "(Clone)/BeforeOpening/OpenBtn");
                    Click(C + "TurntablePanel/" + paper + "(Clone)/AfterOpening/DestroyBtn"); // 关闭后自动再转
                }
        }
        // 50 − 5 = 45 draws remain; milestone 1 is complete, and milestone 2 cannot be claimed
        // yet.
        Assert.Equal("剩余抽奖次数:45", TextAt(Turn + "LuckDraw/Lottery/LotteryNum"));
        Assert.Equal("5/5", TextAt(Item + "1/ProgressNumTe"));
        Assert.Null(Active(Item + "2/ReceiveBtn"));
        float cash = GameData.gameData.CashRedPaper;
        // Claiming opens a cash packet that raises cash. The row then shows received and cannot be
        // claimed again, and TurntableReceive1 records it.
        Click(Item + "1/ReceiveBtn");
        Click(C + "CashRedPaper(Clone)/BeforeOpening/OpenBtn");
        Assert.True(GameData.gameData.CashRedPaper > cash);
        Assert.Null(Active(Item + "1/ReceiveBtn"));
        Assert.NotNull(Active(Item + "1/ReceivedTe"));
        Assert.Equal(1, PlayerPrefs.GetInt("TurntableReceive1"));
    }

    [Fact]
    public void LastDrawSaysTheDrawsAreUsedUpAndThenItWontSpin()
    {
        // Today's refresh time keeps the draws from resetting, and the preset makes the next draw
        // the last one.
        PlayerPrefs.SetString("TurntableRefreshTime", DateTime.Today.ToString());
        PlayerPrefs.SetInt("LotteryNumReduce", 1);
        OpenFromTask("AchTask", 3);
        Click(Turn + "LuckDraw/Lottery/AutoToggle");
        Click(Turn + "LuckDraw/LuckDrawBtn");
        Assert.Equal("抽奖次数已用完", TextAt("Tips(Clone)/BG/Text"));
        Host.Wait(3);
        // A second click after 3 seconds does not spin: remaining draws stay at 0, and only the
        // one spin is counted.
        Click(Turn + "LuckDraw/LuckDrawBtn", 3);
        Assert.Equal("剩余抽奖次数:0", TextAt(Turn + "LuckDraw/Lottery/LotteryNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("TurntableTask"));
    }

    // ---------------- 7 每日奖励 ----------------
    [Fact]
    public void DailyRewardVideoRaisesLevelItemsAndSavings()
    {
        OpenFromTask("DailyTask", 9);
        string bg = C + "DailyRewardPanel/BG/";
        // One video takes the remaining count from 20 to 19, raises the level from 0 to 1, fills
        // all three items and adds savings.
        Assert.Equal("今日剩余:（20/20）", TextAt(bg + "Go/VideoBtn/BG/AdvRemainTe"));
        Assert.Equal("0级", TextAt(bg + "TakeInfo/LevelSlider/Fill Area/LevelTe"));
        Click(bg + "Go/VideoBtn");
        Assert.Equal("今日剩余:（19/20）", TextAt(bg + "Go/VideoBtn/BG/AdvRemainTe"));
        Assert.Equal("1级", TextAt(bg + "TakeInfo/LevelSlider/Fill Area/LevelTe"));
        for (int i = 1; i <= 3; i++)
            Assert.NotEqual("0.00%", TextAt(bg + "Scroll View/Viewport/Content/Item" + i + "/ProgressTe"));
        Assert.True(GameData.gameData.PiggyBank > 0f);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyTask9"));
    }

    [Fact]
    public void LevelSlowsByTheGoalTableAndTheTwentiethVideoEndsTheDay()
    {
        OpenFromTask("AchTask", 8);
        string bg = C + "DailyRewardPanel/BG/";
        // The 21st click changes nothing. Worked level: 5 videos × 1 = 5, plus 15 × 0.5 = 7.5,
        // gives 12.5, shown as "12级"; AchieveTask8 stops at 20.
        for (int i = 0; i < 21; i++) Click(bg + "Go/VideoBtn");
        Assert.Equal("今日剩余:（0/20）", TextAt(bg + "Go/VideoBtn/BG/AdvRemainTe"));
        Assert.Equal("12级", TextAt(bg + "TakeInfo/LevelSlider/Fill Area/LevelTe")); // 0-4 级每次 +1，5-19 级每次 +0.5
        Assert.False(Active(bg + "Go/VideoBtn").GetComponent<Button>().interactable);
        Assert.Equal(20, PlayerPrefs.GetInt("AchieveTask8"));
    }

    // ---------------- 8 钱包 ----------------
    [Fact]
    public void WithdrawalAsksForWechatLoginThenIsRefusedByThePayment()
    {
        NewPlayerSignsIn();
        // With yesterday's login and one chance already held, 30 videos today add a second chance;
        // a video after relaunching on the same day does not count.
        PlayerPrefs.SetString("LoginTime", DateTime.Now.AddDays(-1).ToString()); // 昨天已看满 30 个
        GameData.gameData.CashTixianTimes = 1;
        for (int i = 0; i < 30; i++) GenerateAndOpen(); // 连续第二天 30 个视频：再得一次提现机会
        Host.Relaunch(true);
        Host.Wait(3);
        GenerateAndOpen(); // 同一天重开后再看：不再计
        float cash = GameData.gameData.CashRedPaper;
        OpenFromTask("AchTask", 10);
        Assert.Equal($"当前现金：{cash:F2}元", TextAt(C + "MyWalletPanel/BG/CashTe"));
        Assert.Equal("剩余提现次数：2", TextAt(C + "MyWalletPanel/BG/TixianTimesTe"));
        Host.Wait(2);
        // The first withdrawal click only logs in to WeChat. The second is refused, so cash and
        // the two chances stay unchanged; the 2-second waits keep the clicks apart.
        Click(C + "MyWalletPanel/BG/TixianBtn");
        Assert.True(GameManager.gameManager.WechatIsLogin());
        Assert.Equal("微信登录成功", TextAt("Tips(Clone)/BG/Text"));
        Host.Wait(2);
        Click(C + "MyWalletPanel/BG/TixianBtn");
        Assert.Equal("提现失败", TextAt("Tips(Clone)/BG/Text"));
        Assert.Equal(cash, GameData.gameData.CashRedPaper);
        Assert.Equal(2, GameData.gameData.CashTixianTimes);
    }

    [Fact]
    public void AllowedWithdrawalTakesTheCashAndWithoutAChanceNothingHappens()
    {
        NewPlayerSignsIn();
        OpenFromTask("AchTask", 10);
        // With no chance, the second click only shows how to earn one.
        Click(C + "MyWalletPanel/BG/TixianBtn", 2);
        Click(C + "MyWalletPanel/BG/TixianBtn");
        Assert.Equal("连续每天观看30个视频可获得提现机会", TextAt("Tips(Clone)/BG/Text"));
        GameData.gameData.CashTixianTimes = 1;
        // Once payment is allowed and one chance is given, withdrawal takes all the cash, uses the
        // chance and counts task 10 in both lists.
        com.obsatra.game.qqxxl.UnityPlayerActivity.AllowTixian = true;
        Click(C + "MyWalletPanel/BG/TixianBtn", 0.1f);
        Assert.Equal("当前现金：0.00元", TextAt(C + "MyWalletPanel/BG/CashTe"));
        Assert.Equal("剩余提现次数：0", TextAt(C + "MyWalletPanel/BG/TixianTimesTe"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchieveTask10"));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyTask10"));
    }

    // ---------------- 9 开始按钮 ----------------
    [Fact]
    public void StartButtonOpensGameScene()
    {
        // The 0.5-second wait gives the scene time to load.
        Click(C + "StartBtn", 0.5f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
    }
}
