// 游戏场景的玩法：开局（目标、步数、小球、引导）、点击消除、道具球、道具、绳子与小猪锁、鸡蛋、长按高亮。
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Path prefixes for the top info bar and the bottom button row.
    /// </summary>
    const string Up = "UI/Canvas/Interface/UpUIShow/", Down = "UI/Canvas/Interface/Down/";

    /// <summary>
    /// Resolved again on every read, so it follows Host.Reset and rebuilt levels.
    /// </summary>
    static Transform Level => GameObject.FindGameObjectWithTag("Level").transform;
    /// <summary>
    /// A snapshot of BallParents' children at the moment of reading; a destroyed ball only drops
    /// out on a later read.
    /// </summary>
    static Transform[] Balls => Level.Find("BallParents").Cast<Transform>().ToArray();
    /// <summary>开局后生成的小球（从屏幕上方落到球堆上）</summary>
    static Transform[] Born => Balls.Where(b => b.name.EndsWith("(Clone)")).ToArray();
    /// <summary>
    /// A raycast with zero direction acts as a point test: it gives the object whose collider
    /// covers (x, y), or null where there is nothing.
    /// </summary>
    static GameObject At(float x, float y) => Physics2D.Raycast(new Vector2(x, y), Vector2.zero).collider?.gameObject;
    static string Steps => TextAt(Up + "LevelInfoBoard/StepNumTe");
    /// <summary>
    /// Names are sorted so the check ignores order and keeps duplicates; for example, two chucks
    /// and a bomb give {"BoosterBomb", "BoosterChuck", "BoosterChuck"}.
    /// </summary>
    static string[] Boosters => Level.Find("BoosterBallParents").Cast<Transform>().Select(b => b.name).OrderBy(n => n).ToArray();

    /// <summary>两次点击之间至少隔 0.2 秒（Eliminate 的点击间隔）</summary>
    static void Tap(float x, float y)
    {
        // Waiting before every tap keeps consecutive taps apart, so none is dropped by the
        // interval.
        Host.Wait(0.2f);
        Host.Tap(x, y);
    }

    /// <summary>进入第 level 关，等开局界面结束，关掉前四关的引导</summary>
    static void Play(int level)
    {
        StartGame(level);
        // 2.8 seconds waits out the intro. Level 1's guide needs two Next clicks, levels 2–4 have
        // a close button, and level 5 and up have no guide; the 0.6-second wait lets the guide
        // fade.
        Host.Wait(2.8f);
        if (level == 1)
        {
            Host.Click("UI/Canvas/GuidePanel/Guide1/NextBtn");
            Host.Click("UI/Canvas/GuidePanel/Guide1/NextBtn");
        }
        else if (level <= 4)
        {
            Host.Click("UI/Canvas/GuidePanel/CloseBtn");
        }
        Host.Wait(0.6f);
    }

    [Fact]
    public void LevelStartShowsTargetsStepsAndBallsThenTheGuideAllowsClicks()
    {
        StartGame();
        Assert.Equal("Level_1(Clone)", Level.name);
        // The level object sits at the scene root, and all 78 balls (72 placed plus 6 newborn)
        // live under BallParents, while the "Ball" child is empty.
        Assert.Null(Level.parent);
        Assert.Equal("第1关", TextAt(Up + "LevelInfoBoard/LevelTe"));
        Assert.Equal("第一关", TextAt("UI/Canvas/LevelInfoPanel/Info/BG/TitleBoard/StartLevelTe"));
        Assert.Equal("20", Steps);
        Assert.Equal("10", TextAt(Up + "TargetList/Target2/TargetTe"));
        Assert.Equal(0, Level.Find("Ball").childCount);
        Assert.Equal(72 + 6, Balls.Length);
        Assert.Equal(6, Born.Length);

        // 开局界面结束：引导出现，点下一步两次后才能点球
        Host.Wait(2f);
        Assert.Null(Active("UI/Canvas/LevelInfoPanel"));
        Assert.NotNull(Active("UI/Canvas/GuidePanel/Guide1/Guide1Info/Guide1Info1"));
        // A tap while the guide is showing does nothing, so steps stay at 20; after the second
        // Next the same tap costs a step.
        Host.Tap(0f, -6.2f);
        Assert.Equal("20", Steps);
        Host.Wait(0.8f);
        Host.Click("UI/Canvas/GuidePanel/Guide1/NextBtn");
        Assert.NotNull(Active("UI/Canvas/GuidePanel/Guide1/Guide1Info/Guide1Info2"));
        Host.Click("UI/Canvas/GuidePanel/Guide1/NextBtn");
        Host.Wait(0.6f);
        Assert.Null(Active("UI/Canvas/GuidePanel"));
        Host.Tap(0f, -6.2f);
        Assert.Equal("19", Steps);

        // 上万的关卡号：标题带万位
        Host.Reset();
        // Only the intro title is read, so no wait is needed after starting this level.
        StartGame(10203);
        Assert.Equal("第一万零二百零三关", TextAt("UI/Canvas/LevelInfoPanel/Info/BG/TitleBoard/StartLevelTe"));
    }

    [Fact]
    public void TappingAGroupTakesItCountsStepsAndTargetsAndBornsAsManyBalls()
    {
        Play(1);
        // The task counters are read first; the pair at x 0 and 0.8 is taken, and the ball at −0.8
        // stays.
        int daily = PlayerPrefs.GetInt("DailyTask3"), achieve = PlayerPrefs.GetInt("AchieveTask4");
        Tap(0f, -6.2f);
        Assert.Null(At(0f, -6.2f));
        Assert.Null(At(0.8f, -6.2f));
        Assert.NotNull(At(-0.8f, -6.2f));
        Assert.Equal("19", Steps);
        // Taking two balls moves the target from 10 to 8. Two flying icons show and are gone
        // within 1.5 seconds, and exactly two new balls are born (6 + 2).
        Assert.Equal("8", TextAt(Up + "TargetList/Target2/TargetTe"));
        Assert.Equal(2, UITitleManger.ballIconList.Count(i => i != null && i.activeInHierarchy));
        Assert.Equal(6 + 2, Born.Length);
        Assert.Equal(daily + 2, PlayerPrefs.GetInt("DailyTask3"));
        Assert.Equal(achieve + 2, PlayerPrefs.GetInt("AchieveTask4"));
        Host.Wait(1.5f);
        Assert.DoesNotContain(UITitleManger.ballIconList, i => i != null);
        // 新球落在球堆上停住；上面的球落进空位
        Assert.All(Born, b => Assert.True(b.position.y < 2f && b.GetComponent<Rigidbody2D>().velocity == Vector2.zero));
        Assert.Equal("Ball_Red", At(0f, -6.2f).tag);
        // A newborn ball is taken like any other: tapping it destroys it and steps go from 19 to
        // 18.
        GameObject born = At(-0.16f, 0.35f);
        Assert.EndsWith("(Clone)", born.name);
        Tap(-0.16f, 0.35f);
        Assert.True(born == null);
        Assert.Equal("18", Steps);

        // 空白处与单个的球：什么都不变
        Tap(0f, 4f);
        Tap(3.2f, -6.2f);
        Assert.Equal("18", Steps);
        Assert.Equal(72 + 6, Balls.Length);
    }

    [Fact]
    public void BoostersAreMadeFromGroupsFuseAndSetOffTheBoostersAndLocksTheyReach()
    {
        Play(4);
        // This first tap leaves steps at 20, so it takes nothing.
        Tap(-0.8f, -3.8f);
        Assert.Equal("20", Steps);
        // 4 个绿球变成小红精灵，碰到手放的小红精灵，融合成十字精灵
        Tap(-3.2f, -6.2f);
        Host.Wait(1f);
        Assert.Equal(new[] { "BoosterBomb", "BoosterChuck", "BoosterChuck" }, Boosters);
        Assert.Equal("BoosterChuck", At(-3.2f, -6.4f).transform.parent.name);
        // 另 4 个：小红精灵在点的位置；点它炸掉一行，引爆碰到的十字精灵，十字精灵解开锁链
        Host.Reset();
        Play(4);
        Tap(-2.4f, -1.4f);
        Host.Wait(0.5f);
        // The red booster made from four balls has scale 0.65, the same as the group-size row for
        // 4.
        GameObject red = At(-2.4f, -1.6f).transform.parent.gameObject;
        Assert.Equal(("BoosterRed", 0.65f), (red.name, red.transform.localScale.x));
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how the
        // checks below tell removed objects from kept ones.
        GameObject outside = At(3.2f, -5.4f);
        Ball freed = At(0f, -3f).GetComponent<Ball>();
        Tap(-2.4f, -1.6f);
        // Two taps, two steps: 20 → 18.
        Assert.Equal("18", Steps);
        Host.Wait(3.5f);
        Assert.Equal(new[] { "BoosterBomb", "BoosterRed" }, Boosters);
        Assert.False(outside == null);
        // The chain booster empties LockBallGroup and frees the ball: isLockBall goes false and
        // its Chain child is gone.
        Assert.Equal(0, Level.Find("LockBallGroup").childCount);
        Assert.False(freed.isLockBall);
        Assert.Null(freed.transform.Find("Chain"));
        // 融合中的一个被销毁：这一对拆开，留下的落回球堆，游戏照常
        Host.Reset();
        Play(4);
        Tap(-3.2f, -6.2f);
        // fuseTwainGroup holds the pairs that are still merging; Single asserts that exactly one
        // pair is merging at this moment.
        var fuse = GameObject.Find("UI").GetComponent<Eliminate>().fuseTwainGroup;
        GameObject[] merging = fuse.Single().ToArray();
        Object.Destroy(merging[0]);
        // Destroying one half mid-merge empties the group and re-enables the survivor's
        // Rigidbody2D, so it falls back and no fused booster appears.
        Host.Wait(1f);
        Assert.Empty(fuse);
        Assert.True(merging[1].GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(new[] { "BoosterBomb", "BoosterChuck", "BoosterRed" }, Boosters);
    }

    [Fact]
    public void PropsCostOneEachAndAVideoGivesOneWhenNoneAreLeft()
    {
        Play(1);
        string[] tips = { "流星道具+1", "锤子道具+1", "龙卷风道具+1" };
        for (int i = 1; i <= 3; i++)
        {
            string btn = Down + "Item" + i + "/Props" + i + "Btn";
            // The Video marker shows while a prop's count is 0. A click then grants one by video,
            // with its tip and a count of "1"; the 1.5-second wait lets the tip go away.
            Assert.NotNull(Active(btn + "/Video"));
            Host.Click(btn);
            Host.Wait(0.1f);
            Assert.Equal(tips[i - 1], TextAt("Tips(Clone)/BG/Text"));
            Assert.Equal("1", TextAt(btn + "/OutLine/PropsNumTe"));
            Host.Wait(1.5f);
        }

        // 流星：清除点击处周围（1.5 以内）
        Host.Click(Down + "Item1/Props1Btn");
        Assert.Equal("流星", TextAt("UI/Canvas/Interface/PropsInfo/PropTitleTe"));
        Tap(0f, -3.8f);
        Host.Wait(1f);
        // The ball at (0.8, −3) is about 1.13 from the tap (√(0.8² + 0.8²)) and goes, while the
        // ball 2.4 below stays; the count is back to 0 and the Video marker shows again.
        Assert.Null(At(0f, -3.8f));
        Assert.Null(At(0.8f, -3f));
        Assert.NotNull(At(0f, -6.2f));
        Assert.Equal(0, PlayerPrefs.GetInt("Props1Num"));
        Assert.NotNull(Active(Down + "Item1/Props1Btn/Video"));
        // 锤子：只取点到的一个球
        Host.Click(Down + "Item2/Props2Btn");
        Tap(3.2f, -6.2f);
        Host.Wait(1.2f);
        // The neighbour 0.8 away survives, so the hammer takes only the tapped ball.
        Assert.Null(At(3.2f, -6.2f));
        Assert.NotNull(At(2.4f, -6.2f));
        Assert.Equal(0, PlayerPrefs.GetInt("Props2Num"));
        // 龙卷风：按颜色把球排成上下几层
        Host.Click(Down + "Item3/Props3Btn");
        Tap(0f, 0f);
        Host.Wait(2.2f);
        Assert.Equal(0, PlayerPrefs.GetInt("Props3Num"));
        Target[] order = Level.GetComponent<BornBall>().ballTypeInScene;
        // Balls are banded by the index of their type in ballTypeInScene; each later band must lie
        // entirely at or below the one before. A type missing from the list gets −1 and forms the
        // first band.
        var bands = Balls.GroupBy(b => System.Array.IndexOf(order, b.GetComponent<Ball>().type)).OrderBy(g => g.Key).ToArray();
        for (int i = 1; i < bands.Length; i++)
        {
            Assert.True(bands[i].Max(b => b.position.y) <= bands[i - 1].Min(b => b.position.y));
        }
        // Props cost no steps, and AchieveTask2 counts all three uses.
        Assert.Equal("20", Steps);
        Assert.Equal(3, PlayerPrefs.GetInt("AchieveTask2"));
        Assert.True(GameManager.gameManager.CanClickBall);
    }

    [Fact]
    public void RopeBallsCountThePigLockDownAndItBreaksAtZero()
    {
        Play(5);
        string lockTe = "ActiveBarriers/Line/Rope/line_LockPig/LockPig/Canvas/TargetTe";
        // The lock shows 6. The four pink corner balls bring it to 2, and the four pink balls that
        // fall in bring it to zero.
        Assert.Equal("6", Level.Find(lockTe).GetComponent<UnityEngine.UI.Text>().text);
        Tap(-3.2f, -6.2f);
        Host.Wait(1f);
        Assert.Equal("2", Level.Find(lockTe).GetComponent<UnityEngine.UI.Text>().text);
        Tap(-2.4f, -2.2f); // 落下来的四个粉球
        Host.Wait(1f);
        // The break happens in stages: the count text hides first, then the lock's collider turns
        // off, and finally the rope is removed, hence the staggered waits.
        Assert.False(Level.Find(lockTe).gameObject.activeSelf);
        Host.Wait(1f);
        Assert.False(Level.Find("ActiveBarriers/Line/Rope/line_LockPig/LockPig").GetComponent<BoxCollider2D>().enabled);
        Host.Wait(2f);
        Assert.Null(Level.Find("ActiveBarriers/Line/Rope"));
    }

    [Fact]
    public void AnEggReachingTheGroundCountsItsTargetAndOpensARedPacket()
    {
        // Two meteors are stored so that neither needs a video; the egg must still be there before
        // each use.
        PlayerPrefs.SetInt("Props1Num", 2);
        Play(6);
        foreach (float y in new[] { -5f, -5.4f }) // 两颗流星清掉鸡蛋下面的球，鸡蛋落到地上
        {
            Assert.NotNull(GameObject.FindGameObjectWithTag("Egg"));
            Host.Click(Down + "Item1/Props1Btn");
            Tap(0f, y);
            Host.Wait(2.5f);
        }
        Assert.Null(GameObject.FindGameObjectWithTag("Egg"));
        Assert.NotNull(Active(Up + "TargetList/Target1/PassImage"));
        Assert.NotNull(Active("UI/Canvas/CashAndProRedPaper(Clone)"));
    }

    [Fact]
    public void ALongPressOutlinesTheGroupAndLettingGoTakesIt()
    {
        Play(1);
        // A ball counts as outlined when its OutLine child is active; Host.Hold runs the check
        // while the press is held.
        bool Outlined(Transform b) => b.Find("OutLine").gameObject.activeSelf;
        Host.Hold(3.2f, -6.2f, 0.7f, () => Assert.DoesNotContain(Balls, Outlined)); // 单个的球
        Assert.Equal("20", Steps);
        // 0.3 seconds is under the 0.5-second long-press threshold, so there is no outline but it
        // still counts as a tap (20 → 19).
        Host.Hold(-3.2f, -6.2f, 0.3f, () => Assert.DoesNotContain(Balls, Outlined)); // 不到 0.5 秒：只是点击
        Assert.Equal("19", Steps);
        GameObject[] pair = { At(0f, -6.2f), At(0.8f, -6.2f) };
        // The pair is captured before the press. While held, exactly those two are outlined; on
        // release they are taken (19 → 18) and no outline remains.
        Host.Hold(0f, -6.2f, 0.7f, () => Assert.Equal(pair.Select(p => p.transform), Balls.Where(Outlined)));
        Assert.All(pair, p => Assert.True(p == null));
        Assert.Equal("18", Steps);
        Assert.DoesNotContain(Balls, Outlined);
    }

    // ---------- 规则 ----------

    [Fact]
    public void WithoutAGuideTheLevelInfoEndsIntoClicksAndARestartBornsTheBallsOnce()
    {
        StartGame(5);
        Assert.NotNull(Active("UI/Canvas/LevelInfoPanel"));
        // Without a guide, clicks stay blocked during the intro and are allowed once it ends after
        // 2 seconds.
        Assert.False(GameManager.gameManager.CanClickBall);
        Host.Wait(2f);
        Assert.Null(Active("UI/Canvas/LevelInfoPanel"));
        Assert.Null(Active("UI/Canvas/GuidePanel"));
        Assert.True(GameManager.gameManager.CanClickBall);

        Host.Click(Up + "Setting");
        Host.Click("UI/Canvas/SettingPanel/BG/PlayAgainBtn");
        Host.Wait(2.5f);
        // After Play Again there are still 78 balls, 6 of them newborn, so a restart does not add
        // a second batch; the intro does not show again.
        Assert.Equal(72 + 6, Balls.Length);
        Assert.Equal(6, Born.Length);
        Assert.Null(Active("UI/Canvas/LevelInfoPanel"));
        Assert.True(GameManager.gameManager.CanClickBall);
    }

    [Fact]
    public void ATapTakesTheIceAndCloudsBesideTheGroupAndOnlyJellyOfItsColour()
    {
        Play(2);
        Tap(-3.2f, -6.2f);
        Host.Wait(0.1f);
        // The ice next to the group is gone, while the block above it stays; Target1 drops to 1.
        Assert.Null(At(0f, -6.2f));
        Assert.Equal("IceBlock", At(0f, -5.4f).tag);
        Assert.Equal("1", TextAt(Up + "TargetList/Target1/TargetTe"));

        Host.Reset();
        Play(3);
        // Blues beside the pink jelly leave it in place; only the pink pair on top of it removes
        // it.
        Tap(1.6f, -3f); // 粉色果冻旁的一对蓝球
        Assert.Equal("Jelly", At(0.8f, -3f).tag);
        Tap(0.8f, -2.2f); // 果冻上面的一对粉球
        Assert.Null(At(0.8f, -3f));
        Tap(-0.8f, -5.4f);
        Host.Wait(1f);
        // The tap clears the cloud beside it, and the balls above drop onto the cloud that is
        // left; Target1 ends at 1.
        Assert.StartsWith("Ball_", At(0f, -5.4f).tag); // 上面的球落到剩下的云上
        Assert.Equal("DarkClouds", At(0f, -6.2f).tag);
        Assert.Equal("1", TextAt(Up + "TargetList/Target1/TargetTe"));
    }

    [Fact]
    public void ABombClearsACircleOfFiveTimesItsSize()
    {
        Play(4);
        GameObject inside = At(-1.6f, -3f), outside = At(-2.4f, -3f);
        Tap(3.2f, -3f);
        Host.Wait(1.4f);
        // The tap is at x 3.2: the inside ball is 4.8 away and goes, the outside ball is 5.6 away
        // and stays, so the blast radius lies between them.
        Assert.True(inside == null);
        Assert.False(outside == null);
    }

    [Theory]
    [InlineData(4, 0.65f, 0)]
    [InlineData(5, 0.85f, 1)]
    [InlineData(8, 0.85f, 1)]
    [InlineData(9, 1.05f, 2)]
    public void TheBoosterSizeFollowsTheGroupSize(int group, float scale, int scaleNum)
    {
        StartGame(5);
        // The booster is created directly rather than by a tap, so the group size can be chosen
        // freely. Scale rises by 0.2 per ScaleNum step: 4 → 0.65, 5–8 → 0.85, 9 → 1.05.
        GameObject.Find("UI").GetComponent<Eliminate>().CreatBooster(new Vector3(0f, 3f), group);
        Transform booster = Level.Find("BoosterBallParents/BoosterRed");
        Assert.Equal(scale, booster.localScale.x);
        Assert.Equal(scaleNum, booster.GetComponent<BoosterAnimationControl>().ScaleNum);
    }
}
