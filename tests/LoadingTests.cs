// 加载场景：数据表、匿名登录与服务器数据、加载条；断网遮罩。
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void FirstLaunchLoadsTablesInitialisesTheServerRecordAndOpensStartScene()
    {
        // The slider is grabbed while the loading scene is still active, before it is replaced.
        Slider bar = GameObject.Find("Canvas/LoadingSlider").GetComponent<Slider>();
        Host.Wait(0.2f);
        // After 0.2 seconds the tables are loaded (7 sign-in rows and 44 novice packet rows) and
        // the build index is still 0, so loading is not finished.
        Assert.Equal(7, GameData.gameData.signInInfo.Count);
        Assert.Equal(44, GameData.gameData.noviceProRedBagInfo.Count);
        // 服务器记录已初始化，并由 GetGDSucceed 取回
        Assert.Equal("0", GameManager.gameManager.gameData["WT44"]);
        Assert.Equal("31", GameManager.gameManager.gameData["DA46"]);
        // On first install the progress packet count starts at 1 and isInstallFirst is set to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("ProgressRedPaperCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("isInstallFirst"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Wait(3f);
        Assert.Equal(1f, bar.value);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LaterLaunchUsesLocalDataAndCopiesTheServersValues()
    {
        Host.Wait(3f);
        // Server values are changed and submitted, while the local ProgressRedPaperCount is set to
        // 3; the server's count is 4, so the relaunch shows which source wins.
        GameData.gameData.NoviceRedPaperCount = 4;
        GameManager.gameManager.gameData["WT2"] = "1";
        GameManager.gameManager.gameData["TakeTime"] = "2026-12-09";
        GameManager.gameManager.gameData["TodayTimes"] = "2";
        GameManager.gameManager.SubmitGameData(GameManager.gameManager.CurrentDG());
        Host.Wait(0.2f);
        PlayerPrefs.SetInt("ProgressRedPaperCount", 3);

        Host.Relaunch(true);
        Host.Wait(0.3f);
        Assert.Equal(3, GameData.gameData.NoviceRedPaperCount); // 本地数据，而不是服务器的 userLevel 4
        // Flags and take times come from the server record: NoviceIsTake1 reads 0, not the −1
        // default, so the key was written.
        Assert.Equal(1, PlayerPrefs.GetInt("NoviceIsTake2"));
        Assert.Equal(0, PlayerPrefs.GetInt("NoviceIsTake1", -1));
        Assert.Equal("2026-12-09", PlayerPrefs.GetString("TakeTime"));
        Assert.Equal(2, PlayerPrefs.GetInt("TodayTakeTimes"));
        Assert.Equal(47, PlayerPrefs.GetInt("VideoPosName52"));
        Assert.False(GameData.gameData.IsInitial);
    }

    [Fact]
    public void ReinstallTakesProgressBackFromTheServer()
    {
        Host.Wait(3f);
        GameData.gameData.NoviceRedPaperCount = 5;
        GameData.gameData.NoviceRedPaperPercent = 40f;

        // Relaunching without local data loses the prefs; count and percent must return from the
        // server record.
        Host.Relaunch(false);
        Host.Wait(0.3f);
        Assert.Equal(5, PlayerPrefs.GetInt("ProgressRedPaperCount"));
        Assert.Equal(40f, PlayerPrefs.GetFloat("NoviceRedPaperPercent"));
        Assert.Equal(5, GameData.gameData.NoviceRedPaperCount);
    }

    [Fact]
    public void LostNetworkShowsTheOverlayAndStopsClicksUntilItComesBack()
    {
        Host.Wait(3f);
        // CanClickBall is forced on first, so the test can see the overlay turn it off and the
        // reconnect turn it back on.
        GameManager.gameManager.CanClickBall = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Wait(0.5f);
        Assert.StartsWith("网络连接中", TextAt("NetState(Clone)/Mask/BG/Text"));
        Assert.False(GameManager.gameManager.CanClickBall);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Wait(0.2f);
        Assert.Null(GameObject.Find("NetState(Clone)"));
        Assert.True(GameManager.gameManager.CanClickBall);
    }
}
