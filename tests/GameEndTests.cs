// 游戏场景的收尾与面板：胜利（道具球引爆、胜利界面或每五关的宝箱、下一关）、失败（加五步、重来、返回）、
// 游戏中的红包、设置、任务/转盘/每日奖励面板、选关场景。
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameEndTests : GameTest
{
    /// <summary>
    /// Path prefix for the game canvas; the trailing slash lets callers append bare child paths for
    /// Active, TextAt and Host.Click.
    /// </summary>
    const string Canvas = "UI/Canvas/";

    /// <summary>
    /// Looks up the object tagged "Level" on every read, so after a restart it finds the rebuilt
    /// level instead of keeping a destroyed one; if no object has the tag, the GetComponent call
    /// fails.
    /// </summary>
    static LevelTarget Target => GameObject.FindGameObjectWithTag("Level").GetComponent<LevelTarget>();
    /// <summary>
    /// Counts the direct children of one named group under the level, such as BallParents or
    /// BoosterBallParents; Transform.Find gives null for an unknown group, so a wrong name fails
    /// here instead of returning zero.
    /// </summary>
    static int Count(string group) => GameObject.FindGameObjectWithTag("Level").transform.Find(group).childCount;

    /// <summary>开局界面结束后（第五关起没有引导）可以点球</summary>
    static void Play(int level)
    {
        // The 2-second wait lets the level intro finish; only levels 5 and up are passed in,
        // because they have no guide to close first.
        StartGame(level);
        Host.Wait(2f);
    }

    /// <summary>左下角四个同色球（第 7 关红、第 5 关粉）：消除后在那里生成道具球</summary>
    static void TapCornerGroup() => Host.Tap(-3.2f, -6.2f);

    /// <summary>
    /// Forces a loss: with one step left, taking any pair spends the last step while the targets
    /// are still unmet, and the 1-second wait lets the fail panel appear.
    /// </summary>
    static void Fail()
    {
        Target.stepsNum = 1;
        Host.Tap(1.6f, -6.2f); // 两个蓝球
        Host.Wait(1f);
    }

    [Fact]
    public void WinSetsOffTheBoostersOpensTheWinPanelWhoseRedPacketPaysAndNextLevelStarts()
    {
        Play(7);
        // The targets are cut to {4, 0} so the four red corner balls alone finish the level: the
        // first target goes 4 − 4 = 0, and the second is already 0.
        Target.targetBallNum = new[] { 4, 0 };
        TapCornerGroup();
        // Right after the winning tap the game is over and StopClick blocks input, while the one
        // booster made from the group still sits in BoosterBallParents.
        Assert.True(GameManager.gameManager.GameOver);
        Assert.NotNull(Active(Canvas + "StopClick"));
        Assert.Equal(1, Count("BoosterBallParents"));
        // The 8-second wait covers the boosters going off and the board emptying; level 7 is not a
        // fifth level, so no treasure panel appears.
        Host.Wait(8f);
        Assert.Equal(0, Count("BoosterBallParents"));
        Assert.Equal(0, Count("BallParents"));
        Assert.Null(Active("UI/Scavenger"));
        Assert.Null(Active(Canvas + "WinAnimation"));
        Assert.Null(Active(Canvas + "TreasurePanel"));

        // Cash is read before opening so the check is relative; the first cash packet adds exactly
        // 66, and the label formats the total with F2, for example 0 becomes "66.00".
        float cash = GameData.gameData.CashRedPaper;
        Host.Click(Canvas + "GameWinPanel/BeforeOpening/OpenBtn");
        Host.Wait(0.2f);
        Assert.Equal(cash + 66f, GameData.gameData.CashRedPaper); // 新玩家的第一个现金红包
        Assert.Equal("当前现金：" + (cash + 66f).ToString("F2") + "元", TextAt(Canvas + "GameWinPanel/AfterOpening/CashInfo/CurrentCash"));
        Assert.EndsWith("%", TextAt(Canvas + "GameWinPanel/AfterOpening/Show/PlusProgress/PlusProgressTe"));
        Assert.True(GameData.gameData.NoviceRedPaperPercent > 0);

        // Next level moves CurrentLevel from 7 to 8 and resets the steps label to 20. It also
        // records one Challenge in both the achievement and daily prefs, keyed by the enum's int
        // value.
        Host.Click(Canvas + "GameWinPanel/AfterOpening/NextLevelBtn");
        Host.Wait(0.1f);
        Assert.Null(Active(Canvas + "GameWinPanel"));
        Assert.Equal(8, GameData.gameData.CurrentLevel);
        Assert.Equal("第8关", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/LevelTe"));
        Assert.Equal("20", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));
        Assert.Equal(1, PlayerPrefs.GetInt("AchieveTask" + (int)AchieveTask.Challenge));
        Assert.Equal(1, PlayerPrefs.GetInt("DailyTask" + (int)DailyTask.Challenge));
        // GameOver and StopClick must both be cleared, or the new level would not accept taps.
        Assert.False(GameManager.gameManager.GameOver);
        Assert.Null(Active(Canvas + "StopClick"));
    }

    /// <summary>
    /// With FiveReward already set to 5, level 5 counts as rewarded and the win panel comes
    /// straight away; otherwise the treasure panel comes first and the win panel waits behind it.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EveryFifthLevelNotYetRewardedOpensTheTreasureWhosePropsComeBeforeTheWinPanel(bool rewarded)
    {
        if (rewarded)
        {
            PlayerPrefs.SetInt("FiveReward", 5);
        }
        Play(5);
        int props = PlayerPrefs.GetInt("Props1Num");
        // Level 5 has a single target, and the four pink corner balls meet it.
        Target.targetBallNum = new[] { 4 };
        TapCornerGroup();
        Host.Wait(8f);
        if (rewarded)
        {
            Assert.Null(Active(Canvas + "TreasurePanel"));
            Assert.NotNull(Active(Canvas + "GameWinPanel"));
            return;
        }
        Assert.Null(Active(Canvas + "GameWinPanel"));
        // Opening shows one reward of "1". Receiving adds exactly one Props1Num and stores 5 in
        // FiveReward, which is the value that makes the rewarded case skip the treasure.
        Host.Click(Canvas + "TreasurePanel/BG/OpenBtn");
        Assert.Equal("1", TextAt(Canvas + "TreasurePanel/Reward/Reward1/Reward1Te"));
        Host.Click(Canvas + "TreasurePanel/Reward/ReceiveBtn");
        Assert.Equal(props + 1, PlayerPrefs.GetInt("Props1Num"));
        Assert.Equal(5, PlayerPrefs.GetInt("FiveReward"));
        Assert.Null(Active(Canvas + "TreasurePanel"));

        // 不看视频：两秒后出现关闭按钮，关闭后点下一关
        Host.Wait(2.1f);
        // Closing the packet unopened switches the panel to its Win part, whose next-level button
        // moves the game to level 6.
        Host.Click(Canvas + "GameWinPanel/BeforeOpening/CloseBtn");
        Host.Click(Canvas + "GameWinPanel/Win/WinNextLevelBtn");
        Host.Wait(0.1f);
        Assert.Equal("第6关", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/LevelTe"));
    }

    [Fact]
    public void StepsRunOutWithTargetsLeftOpensTheFailPanelAndFiveMoreStepsByVideoGoesOn()
    {
        Play(7);
        Fail();
        Assert.NotNull(Active(Canvas + "GameFailPanel"));
        Assert.False(GameManager.gameManager.IsWin);
        // The steps label must read 0 and IsWin must be false, so the panel comes from running out
        // of steps and not from a win.
        Assert.Equal("0", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));

        // Five more steps take the label from 0 to 5. The yellow pair then spends one (5 → 4) and
        // lowers the second target from 10 to 8. The 0.5-second wait lets the panel close and
        // StopClick clear.
        Host.Click(Canvas + "GameFailPanel/BG/FailBtnBG/AddFiveStepBtn");
        Host.Wait(0.5f);
        Assert.Null(Active(Canvas + "GameFailPanel"));
        Assert.Null(Active(Canvas + "StopClick"));
        Assert.Equal("5", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));
        Host.Tap(-3.2f, -5.4f); // 两个黄球
        Assert.Equal("4", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));
        Assert.Equal("8", TextAt(Canvas + "Interface/UpUIShow/TargetList/Target2/TargetTe"));
    }

    [Fact]
    public void FailRestartByVideoRebuildsTheLevelAndBackGoesToStartScene()
    {
        Play(7);
        // The ball count is taken before failing, so the rebuilt level can be compared with a
        // fresh one.
        int balls = Count("BallParents");
        Fail();
        Host.Click(Canvas + "GameFailPanel/BG/FailBtnBG/RestartBtn");
        Host.Wait(0.5f);
        Assert.Null(Active(Canvas + "GameFailPanel"));
        // Exactly one "Level" object must remain, so the old level is gone and not just hidden;
        // steps go back to 20 and Target1 to 10.
        Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
        Assert.Equal("20", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));
        Assert.Equal("10", TextAt(Canvas + "Interface/UpUIShow/TargetList/Target1/TargetTe"));
        Assert.Equal(balls, Count("BallParents"));
        Assert.True(GameManager.gameManager.CanClickBall);

        // A second loss checks that the fail panel still works after a restart; Back then loads
        // StartScene and clears GameOver for the next game.
        Fail();
        Host.Click(Canvas + "GameFailPanel/BG/FailBtnBG/BackBtn");
        Host.Wait(0.2f);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.False(GameManager.gameManager.GameOver);
    }

    [Fact]
    public void BoosterRedBagAndGenerateButtonOpenRedPacketsThatGiveTheClicksBack()
    {
        Play(7);
        // The first corner tap turns the four balls into a BoosterRed. The 0.3-second wait lets it
        // appear before IsRedBag is forced on, so the second tap on the corner hits the booster
        // and brings up a progress packet.
        TapCornerGroup();
        Host.Wait(0.3f);
        GameObject.Find("BoosterRed").GetComponent<BoosterAnimationControl>().IsRedBag = true;
        TapCornerGroup();
        Host.Wait(2.2f);
        Assert.Equal(1, GameManager.gameManager.ExistRedPaperNum);
        Assert.False(GameManager.gameManager.CanClickBall);
        // The percent is read first, so the check shows that opening raises it. Destroying the
        // packet must bring ExistRedPaperNum back to 0 and give ball clicks back.
        float percent = GameData.gameData.NoviceRedPaperPercent;
        Host.Click(Canvas + "ProgressRedPaper(Clone)/BeforeOpening/OpenBtn");
        Host.Wait(0.1f);
        Assert.True(GameData.gameData.NoviceRedPaperPercent > percent);
        Host.Click(Canvas + "ProgressRedPaper(Clone)/AfterOpening/DestroyBtn");
        Host.Wait(0.3f);
        Assert.Null(Active(Canvas + "ProgressRedPaper(Clone)"));
        Assert.Equal(0, GameManager.gameManager.ExistRedPaperNum);
        Assert.True(GameManager.gameManager.CanClickBall);

        // The generate button opens a packet at once and blocks clicks. After the 2.1-second
        // delay, closing it unopened also restores the counter and the clicks.
        Host.Click(Canvas + "Interface/Down/GenRedPaperBtn");
        Assert.NotNull(Active(Canvas + "ProgressRedPaper(Clone)/BeforeOpening"));
        Assert.False(GameManager.gameManager.CanClickBall);
        Host.Wait(2.1f);
        Host.Click(Canvas + "ProgressRedPaper(Clone)/BeforeOpening/CloseBtn");
        Host.Wait(0.3f);
        Assert.Equal(0, GameManager.gameManager.ExistRedPaperNum);
        Assert.True(GameManager.gameManager.CanClickBall);
    }

    [Fact]
    public void BoosterRedBagOpensNothingWhileAnotherRedPacketIsOpen()
    {
        Play(7);
        TapCornerGroup();
        Host.Wait(0.3f);
        GameObject.Find("BoosterRed").GetComponent<BoosterAnimationControl>().IsRedBag = true;
        TapCornerGroup();
        // The button's packet opens while the booster's packet is still pending. Within 2.2
        // seconds only one packet exists on the canvas, so the booster opens none of its own.
        Host.Click(Canvas + "Interface/Down/GenRedPaperBtn");
        Host.Wait(2.2f);
        // Any packet kind counts here, because the match is on the "RedPaper(Clone)" name ending.
        Assert.Single(GameObject.Find("UI/Canvas").transform.Cast<Transform>(), t => t.name.EndsWith("RedPaper(Clone)"));
        Assert.Equal(1, GameManager.gameManager.ExistRedPaperNum);
    }

    [Fact]
    public void UnlockedPigOpensARedPacketAfterALevelWasWon()
    {
        // The tap on the four pink corner balls and then on the two more pink balls adds up to six
        // and unlocks the pig. The packet then shows, and winCount is used up back to 0.
        UITitleManger.winCount = 1; // 本次游戏已过一关
        Play(5);
        TapCornerGroup();
        Host.Wait(0.3f);
        Host.Tap(0f, -5.4f); // 两个粉球：共六个，小猪解锁
        Host.Wait(4f);
        Assert.NotNull(Active(Canvas + "CashAndProRedPaper(Clone)/BeforeOpening"));
        Assert.Equal(0, UITitleManger.winCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelEndingWhileARedPacketIsOpenIsDecidedByItsClose(bool win)
    {
        Play(7);
        TapCornerGroup();
        Host.Wait(0.3f);
        GameObject.Find("BoosterRed").GetComponent<BoosterAnimationControl>().IsRedBag = true;
        // 道具球爆炸消除的红球完成目标（胜），或最后一步没有完成（败）
        Target.targetBallNum = win ? new[] { 1, 0 } : new[] { 9, 9 };
        Target.stepsNum = 1;
        TapCornerGroup();
        Host.Wait(2.5f);
        // The outcome is already decided (GameOver and IsWin), but neither the fail panel nor the
        // win animation shows while the packet is open.
        Assert.True(GameManager.gameManager.GameOver);
        Assert.Equal(win, GameManager.gameManager.IsWin);
        Assert.Null(Active(Canvas + "GameFailPanel"));
        Assert.Null(Active(Canvas + "WinAnimation"));
        Host.Click(Canvas + "ProgressRedPaper(Clone)/BeforeOpening/OpenBtn");
        Host.Wait(0.1f);
        Host.Click(Canvas + "ProgressRedPaper(Clone)/AfterOpening/DestroyBtn");
        // Once the packet is gone, the 8-second wait covers the boosters, and then only the panel
        // matching the outcome appears.
        Host.Wait(8f);
        Assert.Equal(win, Active(Canvas + "GameWinPanel") != null);
        Assert.Equal(!win, Active(Canvas + "GameFailPanel") != null);
        Assert.Equal(0, GameManager.gameManager.ExistRedPaperNum);
    }

    [Fact]
    public void SettingsTogglesTakeEffectAndAreKeptPlayAgainRebuildsAndExitGoesToStartScene()
    {
        Play(7);
        // One tap is spent first, so that Play Again has something to undo: steps go back to 20
        // and Target2 to 10.
        Host.Tap(-3.2f, -5.4f);
        Host.Click(Canvas + "Interface/UpUIShow/Setting");
        Assert.False(GameManager.gameManager.CanClickBall);
        // Each toggle is clicked once. Together they turn vibration off and mute the camera's
        // AudioSource, GameManager's audio and the UI object's AudioSource.
        foreach (string toggle in new[] { "VibrateToggle", "BGMToggle", "BtnMuteToggle" })
        {
            Host.Click(Canvas + "SettingPanel/BG/" + toggle);
        }
        Assert.False(GameManager.gameManager.Vibrate);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.True(GameManager.gameManager.GetAudio.mute);
        Assert.True(GameObject.Find("UI").GetComponent<AudioSource>().mute);

        Host.Click(Canvas + "SettingPanel/BG/PlayAgainBtn");
        Host.Wait(0.1f);
        Assert.Null(Active(Canvas + "SettingPanel"));
        Assert.Equal("20", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/StepNumTe"));
        Assert.Equal("10", TextAt(Canvas + "Interface/UpUIShow/TargetList/Target2/TargetTe"));
        Assert.True(GameManager.gameManager.CanClickBall);

        Host.Click(Canvas + "Interface/UpUIShow/Setting");
        Host.Click(Canvas + "SettingPanel/BG/ExitBtn");
        Host.Wait(0.2f);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);

        // The app is relaunched with local data kept. The same settings must still apply, and
        // BGMToggle must show off, so the panel is built from the saved state.
        Host.Relaunch(true);
        Play(7);
        Assert.False(GameManager.gameManager.Vibrate);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.True(GameManager.gameManager.GetAudio.mute);
        Host.Click(Canvas + "Interface/UpUIShow/Setting");
        Assert.False(GameObject.Find("UI/Canvas/SettingPanel/BG/BGMToggle").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void TaskTurntableAndDailyRewardPanelsOpenFromTheGameAndGiveTheClicksBack()
    {
        Play(7);
        foreach (string open in new[] { "Interface/Down/TaskBtn", "Interface/Down/TurntableBtn" })
        {
            Host.Click(Canvas + open);
            Assert.False(GameManager.gameManager.CanClickBall);
            // The panel to close is derived from the opener's name: TaskBtn gives TaskPanel, and
            // anything else gives TurntablePanel. The 0.3-second wait lets the close finish before
            // clicks return.
            Host.Click(Canvas + (open.EndsWith("TaskBtn") ? "TaskPanel" : "TurntablePanel") + "/CloseBtn");
            Host.Wait(0.3f);
            Assert.True(GameManager.gameManager.CanClickBall);
        }
        Host.Click(Canvas + "Interface/Down/TaskBtn");
        // The GoBtn of daily Item9 closes the task panel and opens the daily reward panel
        // directly; ball clicks stay blocked until that panel is closed.
        Host.Click(Canvas + "TaskPanel/BG/DailyTask/Mask/Content/Item9/GoBtn");
        Assert.Null(Active(Canvas + "TaskPanel"));
        Assert.False(GameManager.gameManager.CanClickBall);
        Host.Click(Canvas + "DailyRewardPanel/CloseBtn");
        Host.Wait(0.3f);
        Assert.True(GameManager.gameManager.CanClickBall);
    }

    [Fact]
    public void SelectSceneLevelButtonOpensGameSceneAtThatLevel()
    {
        Host.Wait(3f);
        Host.Load("SelectScene");
        // The level button named "9" loads GameScene at level 9 and creates the Level_9 prefab as
        // the tagged level.
        Host.Click("UI/Canvas/BG/LevelList/9");
        Host.Wait(0.3f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(9, GameData.gameData.CurrentLevel);
        Assert.Equal("第9关", TextAt(Canvas + "Interface/UpUIShow/LevelInfoBoard/LevelTe"));
        Assert.Equal("Level_9(Clone)", GameObject.FindGameObjectWithTag("Level").name);
    }
}
