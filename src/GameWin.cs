/*
 * Runs the level-won popup: it reads an interstitial schedule from GameManager, offers a
 * video-unlocked cash reward, and then moves on to the next level. Each enable shows
 * BeforeOpening, and the close button appears two seconds later. Opening requests a video and
 * hands GameManager the method that fills and shows AfterOpening. Closing may play an interstitial
 * and then reveals the plain Win panel. OnDisable resets the panels for the next enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameWin : MonoBehaviour
{
    private UITitleManger titleManger;

    private int startLevel;
    private int step;

    /// <summary>
    /// Shared by every instance; the close handler compares it with step and sets it back to 0
    /// after an interstitial plays.
    /// </summary>
    public static int winCount = 0;

    private GameObject _Win;

    private Transform _BeforeOpening;
    private Transform _AfterOpening;
    private Button _CloseBtn;

    private Text _GetMoneyTe;

    private Text _CurrentProgressTe;
    private Text _PlusProgressTe;
    private Text _CurrentCash;

    private Slider _ProgressSlider;

    private void Awake()
    {
        titleManger = GameObject.FindGameObjectWithTag("UI").GetComponent<UITitleManger>();
        _BeforeOpening = transform.Find("BeforeOpening");
        _AfterOpening = transform.Find("AfterOpening");
        _Win = transform.Find("Win").gameObject;

        _CloseBtn = _BeforeOpening.Find("CloseBtn").GetComponent<Button>();

        _ProgressSlider = _AfterOpening.Find("Show/ProgressSlider").GetComponent<Slider>();
        _CurrentCash = _AfterOpening.Find("CashInfo/CurrentCash").GetComponent<Text>();

        _GetMoneyTe = _AfterOpening.Find("GetMoneyTe").GetComponent<Text>();

        _CurrentProgressTe = _ProgressSlider.transform.Find("Fill Area/CurrentProgressTe").GetComponent<Text>();
        _PlusProgressTe = _AfterOpening.Find("Show/PlusProgress/PlusProgressTe").GetComponent<Text>();

        // The string is split on '#' into start level and step, so "5#2" gives startLevel 5 and
        // step 2. Int32.Parse throws on non-numeric parts. A non-empty string without '#' leaves
        // both at 0, and only a null or empty string falls back to 3 and 1.
        string levelWindow = GameManager.gameManager.GetLevelWindow("game_win");
        if (levelWindow != "" && levelWindow != null)
        {
            string[] strArray = levelWindow.Split('#');
            if (strArray.Length > 1 && strArray[0] != null && strArray[1] != null)
            {
                startLevel = Int32.Parse(strArray[0]);
                step = Int32.Parse(strArray[1]);
            }
        }
        else
        {
            startLevel = 3;
            step = 1;
        }

        _BeforeOpening.Find("OpenBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The reward method is stored before the video is requested, so it is already set when
            // GameManager uses itemReward.
            GameManager.gameManager.itemReward = GameWinReward;
            GameManager.gameManager.PlayeVideo("win_hb_video");
        });
        _CloseBtn.onClick.AddListener(() =>
        {
            // Both limits must be reached. For example, with level 4, startLevel 3, step 1 and
            // winCount 1, the interstitial plays and the count resets.
            if (GameData.gameData.CurrentLevel >= startLevel && winCount >= step)
            {
                GameManager.gameManager.PlayInsert("game_win");
                winCount = 0;
            }

            _BeforeOpening.gameObject.SetActive(false);
            _CloseBtn.gameObject.SetActive(false);
            _Win.SetActive(true);
        });


        _Win.transform.Find("WinNextLevelBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            titleManger.OnClickNextLevelBtn();
            gameObject.SetActive(false);
        });

        _AfterOpening.Find("NextLevelBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            titleManger.OnClickNextLevelBtn();
            gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
        _BeforeOpening.gameObject.SetActive(true);
        // Invoke finds the method by name, so renaming ActiveCloseBtn breaks the delayed reveal
        // without a compile error.
        Invoke("ActiveCloseBtn", 2f);
    }

    private void ActiveCloseBtn()
    {
        _CloseBtn.gameObject.SetActive(true);
    }

    private void GameWinReward()
    {
        _BeforeOpening.gameObject.SetActive(false);

        // The drawn amount is added to the stored total and both are shown with two decimals; 1.50
        // held plus 0.35 drawn shows 0.35 and 1.85.
        float getMoney = GameData.gameData.CheckCashRandom();
        _GetMoneyTe.text = getMoney.ToString("F2");

        float money = GameData.gameData.CashRedPaper + getMoney;
        GameData.gameData.CashRedPaper = money;
        _CurrentCash.text = "当前现金：" + money.ToString("F2") + "元";

        float progressPlus = GameData.gameData.CheckNoviceProRandom();
        _PlusProgressTe.text = "+" + progressPlus.ToString("F2") + "%";

        GameData.gameData.NoviceRedPaperPercent += progressPlus;
        // When the total is exactly 0 after the addition, the label and slider show 100 instead of
        // the stored value.
        if (GameData.gameData.NoviceRedPaperPercent == 0)
        {
            _CurrentProgressTe.text = 100 + "%";
            _ProgressSlider.value = 100;
        }
        else
        {
            _CurrentProgressTe.text = GameData.gameData.NoviceRedPaperPercent.ToString("F2") + "%";
            _ProgressSlider.value = GameData.gameData.NoviceRedPaperPercent;
        }

        _AfterOpening.gameObject.SetActive(true);
        UITitleManger.SetProgressTe = GameManager.gameManager.RefreshProgress();
    }

    private void OnDisable()
    {
        // Hiding these three here leaves only BeforeOpening to be shown by the next OnEnable.
        _Win.SetActive(false);
        _AfterOpening.gameObject.SetActive(false);
        _CloseBtn.gameObject.SetActive(false);
    }
}
