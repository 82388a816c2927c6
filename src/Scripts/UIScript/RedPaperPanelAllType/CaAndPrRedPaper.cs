/*
 * Shows a red packet that, once opened, pays both a random cash amount and a random novice
 * progress increment. SetRedPaperInfo uses the use type to choose between showing the unopened
 * view first and paying at once. The open button hands Reward to GameManager through paperReward
 * and calls PlayeVideo; Reward then credits GameData and swaps to the opened view. Closing goes
 * through OnClickDestroyBtn, which clears GameManager's reward delegates, runs turntable and
 * end-of-game follow-ups, and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class CaAndPrRedPaper : MonoBehaviour
{
    /// <summary>
    /// Position name passed to PlayeVideo; an empty value makes the open button do nothing.
    /// </summary>
    string posName;
    /// <summary>
    /// Build index of the active scene, read once in Awake; values 1 and 2 choose which header gets
    /// progress and whether game-state follow-up runs on close.
    /// </summary>
    int sceneIndex;
    Transform _AfterOpening; // 点击后界面
    /// <summary>
    /// Set only for the Turntable and TurntableItem types, taken from the parent object.
    /// </summary>
    TurntableManager turntableManager;
    private Button _DestroyBtn;
    private Button _OpenBtn;
    private Button _CloseBtn;
    private Text _GetMoneyTe;
    private Text _CurrentCashTe;
    private Text _PlusProgressTe;
    private Text _CurrentProgressTe;
    private Slider _ProgressSlider;
    private GameObject _BeforeOpening;//开启前界面
    /// <summary>
    /// Use type stored by SetRedPaperInfo and checked again when paying and when closing.
    /// </summary>
    private RedPaperUseType redPaperType;

    private void Awake()
    {
        // Every path here must match the prefab hierarchy: transform.Find returns null for a
        // missing child, and the following gameObject or GetComponent access then throws.
        _AfterOpening = transform.Find("AfterOpening");
        _BeforeOpening = transform.Find("BeforeOpening").gameObject;
        // 进度条
        _ProgressSlider = _AfterOpening.Find("Show/ProgressSlider").GetComponent<Slider>();
        _OpenBtn = _BeforeOpening.transform.Find("OpenBtn").GetComponent<Button>();
        _DestroyBtn = _AfterOpening.Find("DestroyBtn").GetComponent<Button>();
        _CloseBtn = _BeforeOpening.transform.Find("CloseBtn").GetComponent<Button>();
        _GetMoneyTe = _AfterOpening.Find("GetMoneyTe").GetComponent<Text>();
        _CurrentCashTe = _AfterOpening.Find("CurrentCashTe").GetComponent<Text>();
        _CurrentProgressTe = _ProgressSlider.transform.Find("Fill Area/CurrentProgressTe").GetComponent<Text>();
        _PlusProgressTe = _AfterOpening.Find("Show/PlusProgress/PlusProgressTe").GetComponent<Text>();
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        _DestroyBtn.onClick.AddListener(OnClickDestroyBtn);
        _OpenBtn.onClick.AddListener(OnClickOpenBtn);
        _CloseBtn.onClick.AddListener(OnClickCloseBtn);
    }

    /// <summary>
    /// Stores the type and position name. Turntable, TurntableItem and Playing show the unopened
    /// view, growing it to unit scale over 0.3 s with an overshoot ease, and reveal the close
    /// button 2 s later. SignIn, DailyTask and AchieveTask pay immediately. Any other type leaves
    /// the panel untouched.
    /// </summary>
    public void SetRedPaperInfo(RedPaperUseType redPaperUseType, string pos = "")
    {
        posName = pos;
        redPaperType = redPaperUseType;
        switch (redPaperType)
        {
            case RedPaperUseType.Turntable:
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
                // Invoke looks up ActiveCloseBtn by name, so renaming that method stops the close
                // button from appearing.
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.TurntableItem:
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.SignIn:
                Reward();
                break;
            case RedPaperUseType.Playing:
                // Blocks ball clicks while the packet is up; OnClickDestroyBtn calls ActiveClick
                // for the Playing type to lift this if the game is not over.
                if (sceneIndex == 2)
                {
                    GameManager.gameManager.CanClickBall = false;
                }
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.DailyTask:
                Reward();
                break;
            case RedPaperUseType.AchieveTask:
                Reward();
                break;
        }
    }

    void OnClickOpenBtn()
    {
        // Reward is not called here; it is stored in paperReward before PlayeVideo runs.
        if (posName != "")
        {
            GameManager.gameManager.paperReward = Reward;
            GameManager.gameManager.PlayeVideo(posName);
        }
    }

    void OnClickCloseBtn()
    {
        OnClickDestroyBtn();
    }

    /// <summary>
    /// Hides the unopened view, credits cash and then progress, and grows the opened view; each
    /// call credits again.
    /// </summary>
    public void Reward()
    {
        _BeforeOpening.SetActive(false);
        InitialCashRedBag();
        InitialProRedBag();
        _AfterOpening.gameObject.SetActive(true);
        _AfterOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
    }

    void OnClickDestroyBtn()
    {
        // Clears both delegates so GameManager keeps no reference to this panel's Reward after
        // Destroy.
        GameManager.gameManager.paperReward = null;
        GameManager.gameManager.itemReward = null;
        // Only Turntable reports back to the turntable; TurntableItem closes without this call.
        if (redPaperType == RedPaperUseType.Turntable)
        {
            turntableManager.OnClickGetReceiveBtn();
        }
        if (sceneIndex == 2)
        {
            if (!GameManager.gameManager.GameOver)
            {
                if (redPaperType == RedPaperUseType.Playing)
                {
                    GameManager.gameManager.ActiveClick();
                }
            }
            else
            {
                // After game over, a game already won starts Eliminate's ClearPropsBall coroutine
                // by name. Otherwise LevelTarget.InquireTarget decides: true marks a win and runs
                // that coroutine, false marks a loss and shows the fail panel.
                if (GameManager.gameManager.IsWin)
                {
                    GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>().StartCoroutine("ClearPropsBall");
                }
                else
                {
                    if (GameObject.FindGameObjectWithTag("Level").GetComponent<LevelTarget>().InquireTarget())
                    {
                        GameManager.gameManager.IsWin = true;
                        GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>().StartCoroutine("ClearPropsBall");
                    }
                    else
                    {
                        GameManager.gameManager.IsWin = false;
                        UITitleManger._GameFailPanel.SetActive(true);
                    }
                }
            }
            // The counter is decremented but never taken below zero.
            if (GameManager.gameManager.ExistRedPaperNum > 0)
            {
                GameManager.gameManager.ExistRedPaperNum--;
            }
        }
        Destroy(gameObject);
    }

    void InitialCashRedBag()
    {
        float cashValue = GameData.gameData.CheckCashRandom();
        // Two decimals plus a larger bold yuan sign via rich text, e.g. 0.35 shows as 0.35元.
        _GetMoneyTe.text = cashValue.ToString("F2") + "<size=38><b>元</b></size>";
        // Adds to the stored total and writes it back: a total of 1.50 plus 0.35 saves and shows
        // 1.85.
        float currentCash = GameData.gameData.CashRedPaper + cashValue;
        GameData.gameData.CashRedPaper = currentCash;
        _CurrentCashTe.text = "当前现金：" + currentCash.ToString("F2") + "元";
    }

    void InitialProRedBag()
    {
        float progressValue = GameData.gameData.CheckNoviceProRandom();
        _PlusProgressTe.text = "+" + progressValue.ToString("F2") + "%";
        // The percent rises by the increment, e.g. 40 plus 2.5 shows 42.50%, and CalSavePercent
        // receives the same increment.
        GameData.gameData.NoviceRedPaperPercent += progressValue;
        GameData.gameData.CalSavePercent(progressValue);
        // Turntable panels pass the cash total to TurntableManager's static SetProgressTe.
        if (redPaperType == RedPaperUseType.Turntable || redPaperType == RedPaperUseType.TurntableItem)
        {
            TurntableManager.SetProgressTe = GameData.gameData.CashRedPaper;
        }
        // If the stored percent reads exactly 0 after the increment, the label and slider show 100
        // instead.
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
        // Updates the header of build index 1 or 2 with RefreshProgress(); other indices get no
        // header update.
        if (sceneIndex == 1)
        {
            StartSceneManager.SetProTe = GameManager.gameManager.RefreshProgress();
        }
        else if (sceneIndex == 2)
        {
            UITitleManger.SetProgressTe = GameManager.gameManager.RefreshProgress();
        }
    }

    void ActiveCloseBtn()
    {
        _CloseBtn.gameObject.SetActive(true);
    }
}
