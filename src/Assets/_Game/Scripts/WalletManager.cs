/*
 * Shows current cash and remaining withdrawals and runs a withdrawal. The button checks login,
 * remaining count and cash in that order, then registers TixianSucceed as the manager's tixian
 * callback and requests the whole cash amount. The success callback deducts that amount, uses up
 * one withdrawal and raises the task counters. InitialData must run before the panel is first
 * enabled, because OnEnable writes to the text fields that InitialData finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 我的钱包（微信登录、提现）
/// </summary>
public class WalletManager : MonoBehaviour
{
    //当前现金
    private Text _CashTe;
    //剩余提现次数
    private Text _TixianTimesTe;
    //本次提现金额
    private float tixianMoney;
    private int sceneIndex;

    public void InitialData()
    {
        _CashTe = transform.Find("BG/CashTe").GetComponent<Text>();
        _TixianTimesTe = transform.Find("BG/TixianTimesTe").GetComponent<Text>();
        transform.Find("BG/TixianBtn").GetComponent<Button>().onClick.AddListener(OnClickTixianBtn);
    }

    private void OnEnable()
    {
        // The scene index is stored on enable, so OnDisable gives ball clicks back only when the
        // panel was opened in scene 2.
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        GameManager.gameManager.CanClickBall = false;
        RefreshInfo();
    }

    private void OnDisable()
    {
        if (sceneIndex == 2)
        {
            GameManager.gameManager.ActiveClick();
        }
    }

    /// <summary>
    /// Unhooks the callback if the panel is destroyed while a withdrawal is pending; the manager
    /// may already be gone during shutdown, hence the null check.
    /// </summary>
    private void OnDestroy()
    {
        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.tixian -= TixianSucceed;
        }
    }

    private void RefreshInfo()
    {
        _CashTe.text = "当前现金：" + GameData.gameData.CashRedPaper.ToString("F2") + "元";
        _TixianTimesTe.text = "剩余提现次数：" + GameData.gameData.CashTixianTimes;
    }

    //点击提现
    private void OnClickTixianBtn()
    {
        //先登录微信
        if (!GameManager.gameManager.WechatIsLogin())
        {
            GameManager.gameManager.WeChatLogin();
            return;
        }
        //连续每天看满30个视频获得提现机会
        if (GameData.gameData.CashTixianTimes <= 0)
        {
            GameManager.gameManager.ShowMessage("连续每天观看30个视频可获得提现机会", Color.red);
            return;
        }
        if (GameData.gameData.CashRedPaper <= 0)
        {
            GameManager.gameManager.ShowMessage("当前现金不足", Color.red);
            return;
        }
        tixianMoney = GameData.gameData.CashRedPaper;
        GameManager.gameManager.tixian = TixianSucceed;
        GameManager.gameManager.WechatTixian(tixianMoney.ToString("F2"));
    }

    //提现成功
    private void TixianSucceed()
    {
        GameManager.gameManager.tixian = null;
        // Clamped at 0 in case cash dropped between request and success: 3.50 requested with 3.00
        // left gives 0.
        GameData.gameData.CashRedPaper = Mathf.Max(GameData.gameData.CashRedPaper - tixianMoney, 0f);
        GameData.gameData.CashTixianTimes--;
        //提现任务
        int achieveKey = (int)AchieveTask.Withdraw;
        PlayerPrefs.SetInt("AchieveTask" + achieveKey, PlayerPrefs.GetInt("AchieveTask" + achieveKey, 0) + 1);
        int dailyKey = (int)DailyTask.Withdraw;
        // The daily withdraw counter stops at 1, while the achievement counter keeps growing.
        if (PlayerPrefs.GetInt("DailyTask" + dailyKey, 0) < 1)
        {
            PlayerPrefs.SetInt("DailyTask" + dailyKey, PlayerPrefs.GetInt("DailyTask" + dailyKey, 0) + 1);
        }
        RefreshInfo();
    }
}
