/*
 * Shows the saved piggy-bank amount and, after a rewarded video, moves it into cash. The receive
 * button does not pay directly: it stores PigReward as the game manager's itemReward and starts
 * the video, so payout happens only when the manager invokes that callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 存钱罐（看视频领取存下的钱）
/// </summary>
public class PiggyBankManager : MonoBehaviour
{
    //存下的钱
    private Text _SaveTe;

    private void Awake()
    {
        _SaveTe = transform.Find("BG/SaveTe").GetComponent<Text>();
        transform.Find("BG/ReceiveBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.gameManager.itemReward = PigReward;
            GameManager.gameManager.PlayeVideo("cqg_video");
        });
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(ClosePanel);
    }

    private void OnEnable()
    {
        _SaveTe.text = GameData.gameData.PiggyBank.ToString("F2") + "元";
    }

    //领取存钱罐，存下的钱进入现金
    private void PigReward()
    {
        GameData.gameData.CashRedPaper += GameData.gameData.PiggyBank;
        GameData.gameData.PiggyBank = 0;
        PlayerPrefs.SetInt("PigHasReceive", 1);
        ClosePanel();
    }

    /// <summary>
    /// Closing also brings back the start button; only on the first close, the sign-in panel opens
    /// if NewRedEnvelope is 1 and CheckIsNewDay reports a new day.
    /// </summary>
    private void ClosePanel()
    {
        gameObject.SetActive(false);
        StartSceneManager._StartBtnGo.SetActive(true);
        //进场时打开的存钱罐挡住了签到，关闭后补上
        if (GameManager.gameManager.PigIsFirstOpen)
        {
            GameManager.gameManager.PigIsFirstOpen = false;
            if (PlayerPrefs.GetInt("NewRedEnvelope", 0) == 1 && GameManager.gameManager.CheckIsNewDay("SignInTime"))
            {
                StartSceneManager._SignInPanel.SetActive(true);
            }
        }
    }
}
