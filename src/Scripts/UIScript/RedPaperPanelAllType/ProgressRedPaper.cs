/*
 * Shows a red packet that pays only a random novice progress increment. SetRedPaperInfo shows the
 * unopened view for the turntable, Generate, DailyVideo and Playing types, and pays at once for
 * task types. Generate and Playing in build index 2 also block ball clicks until OnClickDestroyBtn
 * calls ActiveClick. Opening hands Reward to GameManager through paperReward before PlayeVideo.
 * Reward raises GameData's percent, updates the slider and the scene header, and grows the opened
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ProgressRedPaper : MonoBehaviour
{
    /// <summary>
    /// Position name for PlayeVideo; if empty, the open button does nothing.
    /// </summary>
    string posName;
    TurntableManager turntableManager;
    Transform _AfterOpening; // 点击后界面
    Transform _BeforeOpening;// 开启前界面
    Text _GetProgressTe;
    Text _PlusProgressTe;
    Text _CurrentProgressTe;
    Slider _ProgressSlider;
    Button _CloseBtn;
    Button _DestroyBtn;
    Button _OpenBtn;
    /// <summary>
    /// Active scene build index, read in Awake; 1 and 2 pick the header to refresh, and 2 enables
    /// game-state follow-up on close.
    /// </summary>
    int sceneIndex;
    RedPaperUseType redPaperType;

    private void Awake()
    {
        // Each path must match the prefab; transform.Find returns null for a missing child and the
        // chained call then throws.
        _AfterOpening = transform.Find("AfterOpening");
        _BeforeOpening = transform.Find("BeforeOpening");
        // 进度条
        _ProgressSlider = _AfterOpening.Find("Show/ProgressSlider").GetComponent<Slider>();
        _DestroyBtn = _AfterOpening.Find("DestroyBtn").GetComponent<Button>();
        _OpenBtn = _BeforeOpening.transform.Find("OpenBtn").GetComponent<Button>();
        _CloseBtn = _BeforeOpening.transform.Find("CloseBtn").GetComponent<Button>();
        _GetProgressTe = _AfterOpening.Find("Title/GetProgressTe").GetComponent<Text>();
        _CurrentProgressTe = _ProgressSlider.transform.Find("Fill Area/CurrentProgressTe").GetComponent<Text>();
        _PlusProgressTe = _AfterOpening.Find("Show/PlusProgress/PlusProgressTe").GetComponent<Text>();

        _DestroyBtn.onClick.AddListener(OnClickDestroyBtn);
        _CloseBtn.onClick.AddListener(OnClickCloseBtn);
        _OpenBtn.onClick.AddListener(OnClickOpenBtn);
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    /// <summary>
    /// Shown types grow the unopened view to unit scale over 0.3 s with an overshoot ease and
    /// reveal the close button after 2 s. DailyTask and AchieveTask pay immediately.
    /// </summary>
    public void SetRedPaperInfo(RedPaperUseType redPaperUseType, string pos = "")
    {
        posName = pos;
        redPaperType = redPaperUseType;
        switch (redPaperUseType)
        {
            case RedPaperUseType.Turntable:
                _BeforeOpening.gameObject.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
                // Invoke resolves ActiveCloseBtn by name, so the method name must stay as it is.
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.TurntableItem:
                _BeforeOpening.gameObject.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
                Invoke("ActiveCloseBtn", 2f);
                break;
            // Generate and Playing lock ball clicks in build index 2; DailyVideo shows the same
            // view without that lock.
            case RedPaperUseType.Generate:
                if (sceneIndex == 2)
                {
                    GameManager.gameManager.CanClickBall = false;
                }
                _BeforeOpening.gameObject.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.DailyVideo:
                _BeforeOpening.gameObject.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.Playing:
                if (sceneIndex == 2)
                {
                    GameManager.gameManager.CanClickBall = false;
                }
                _BeforeOpening.gameObject.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.DailyTask:
                Reward();
                break;
            case RedPaperUseType.AchieveTask:
                Reward();
                break;
            // SignIn shows neither view and pays nothing.
            case RedPaperUseType.SignIn:
                break;
        }
    }

    void OnClickOpenBtn()
    {
        if (posName != "")
        {
            // Reward is stored, not called, before PlayeVideo.
            GameManager.gameManager.paperReward = Reward;
            GameManager.gameManager.PlayeVideo(posName);
        }
    }

    void OnClickCloseBtn()
    {
        OnClickDestroyBtn();
    }

    void OnClickDestroyBtn()
    {
        // Clears both delegates so GameManager holds no reference to this panel's Reward after
        // Destroy.
        GameManager.gameManager.paperReward = null;
        GameManager.gameManager.itemReward = null;
        // Only Turntable reports back to the turntable.
        if (redPaperType == RedPaperUseType.Turntable)
        {
            turntableManager.OnClickGetReceiveBtn();
        }
        if (sceneIndex == 2)
        {
            if (!GameManager.gameManager.GameOver)
            {
                // While play continues, this lifts the click lock set for Generate or Playing.
                if (redPaperType == RedPaperUseType.Playing || redPaperType == RedPaperUseType.Generate)
                {
                    GameManager.gameManager.ActiveClick();
                }
            }
            else
            {
                // After game over, a win already set starts ClearPropsBall by name. Otherwise
                // InquireTarget decides between a win with that coroutine and a loss with the fail
                // panel.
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
            // Decrements but never below zero.
            if (GameManager.gameManager.ExistRedPaperNum > 0)
            {
                GameManager.gameManager.ExistRedPaperNum--;
            }
        }
        Destroy(gameObject);
    }

    public void Reward()
    {
        // Each call credits progress again.
        _BeforeOpening.gameObject.SetActive(false);
        InitialProRedBag();
        _AfterOpening.gameObject.SetActive(true);
        _AfterOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
    }

    void ActiveCloseBtn()
    {
        _CloseBtn.gameObject.SetActive(true);
    }

    void InitialProRedBag()
    {
        // The title and the bar's plus label both show the increment, e.g. 2.5 shows as +2.50%.
        float progressValue = GameData.gameData.CheckNoviceProRandom();
        _PlusProgressTe.text = "+" + progressValue.ToString("F2") + "%";
        _GetProgressTe.text = "+" + progressValue.ToString("F2") + "%";
        // The percent rises by the increment, e.g. 40 becomes 42.50 on the bar; CalSavePercent
        // receives the same increment.
        GameData.gameData.NoviceRedPaperPercent += progressValue;
        GameData.gameData.CalSavePercent(progressValue);
        // An exact 0 after the increment is shown as a full 100 on both the label and the slider.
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
        // Only build indices 1 and 2 have a header refreshed with RefreshProgress().
        if(sceneIndex == 1)
        {
            StartSceneManager.SetProTe = GameManager.gameManager.RefreshProgress();
        }
        else if(sceneIndex == 2)
        {
            UITitleManger.SetProgressTe = GameManager.gameManager.RefreshProgress();
        }
    }
}
