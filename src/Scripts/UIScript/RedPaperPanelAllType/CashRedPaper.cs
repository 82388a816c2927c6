/*
 * Shows a red packet that pays only a random cash amount, credited to GameData.CashRedPaper.
 * SetRedPaperInfo shows the unopened view for NewPerson and the turntable types, and pays at once
 * for task types. The open button either hands Reward to GameManager through paperReward with a
 * PlayeVideo call, or, for NewPerson, pays directly and records it in PlayerPrefs.
 * OnClickDestroyBtn clears the reward delegates, runs per-type and end-of-game follow-ups, and
 * destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class CashRedPaper : MonoBehaviour
{
    /// <summary>
    /// An empty position name skips the video path in OnClickOpenBtn.
    /// </summary>
    string posName;
    int sceneIndex;
    TurntableManager turntableManager;
    Transform _AfterOpening; // 点击后界面
    GameObject _BeforeOpening;//开启前界面
    Text _GetMoneyTe;
    Text _CurrentCashTe;
    Button _OpenBtn;
    Button _DestroyBtn;
    Button _CloseBtn;
    RedPaperUseType redPaperType;

    private void Awake()
    {
        // Paths must match the prefab; a missing child makes transform.Find return null and the
        // next access throw.
        _BeforeOpening = transform.Find("BeforeOpening").gameObject;
        _AfterOpening = transform.Find("AfterOpening");
        _OpenBtn = _BeforeOpening.transform.Find("OpenBtn").GetComponent<Button>();
        _DestroyBtn = _AfterOpening.Find("DestroyBtn").GetComponent<Button>();
        _CloseBtn = _BeforeOpening.transform.Find("CloseBtn").GetComponent<Button>();
        _GetMoneyTe = _AfterOpening.Find("Title/GetMoneyTe").GetComponent<Text>();
        _CurrentCashTe = _AfterOpening.Find("CurrentCashTe").GetComponent<Text>();

        _OpenBtn.onClick.AddListener(OnClickOpenBtn);
        _DestroyBtn.onClick.AddListener(OnClickDestroyBtn);
        _CloseBtn.onClick.AddListener(OnClickCloseBtn);
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
    }

    public void SetRedPaperInfo(RedPaperUseType redPaperUseType, string pos = "")
    {
        posName = pos;
        redPaperType = redPaperUseType;
        switch (redPaperUseType)
        {
            // NewPerson gets no timed close button and no turntable lookup.
            case RedPaperUseType.NewPerson:
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                break;
            case RedPaperUseType.Turntable:
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
                // Invoke finds ActiveCloseBtn by name 2 s later; renaming it silently breaks this.
                Invoke("ActiveCloseBtn", 2f);
                break;
            case RedPaperUseType.TurntableItem:
                _BeforeOpening.SetActive(true);
                _BeforeOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
                turntableManager = transform.parent.GetComponent<TurntableManager>();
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

    void ActiveCloseBtn()
    {
        _CloseBtn.gameObject.SetActive(true);
    }

    void OnClickOpenBtn()
    {
        if (posName != "")
        {
            GameManager.gameManager.paperReward = Reward;
            GameManager.gameManager.PlayeVideo(posName);
        }
        // NewPerson pays on the spot and sets NewRedEnvelope to 1; with a non-empty posName,
        // Reward is also stored in paperReward.
        switch (redPaperType)
        {
            case RedPaperUseType.NewPerson:
                Reward();
                PlayerPrefs.SetInt("NewRedEnvelope", 1);
                break;
        }
    }

    void OnClickCloseBtn()
    {
        OnClickDestroyBtn();
    }

    public void Reward()
    {
        _BeforeOpening.SetActive(false);
        InitialCashRedBag();
        _AfterOpening.gameObject.SetActive(true);
        _AfterOpening.transform.DOScale(Vector3.one, .3f).SetAutoKill(true).SetEase(Ease.OutBack);
    }

    void OnClickDestroyBtn()
    {
        GameManager.gameManager.itemReward = null;
        GameManager.gameManager.paperReward = null;
        switch (redPaperType)
        {
            // Closing a NewPerson packet activates a sibling named SignInPanel under the same
            // parent.
            case RedPaperUseType.NewPerson:
                transform.parent.Find("SignInPanel").gameObject.SetActive(true);
                break;
            // Only Turntable reports back; TurntableItem closes without calling the turntable.
            case RedPaperUseType.Turntable:
                turntableManager.OnClickGetReceiveBtn();
                break;
        }
        // In build index 2 only the game-over follow-up and the counter apply; no ActiveClick call
        // is made.
        if (sceneIndex == 2)
        {
            // A win already set starts ClearPropsBall. Otherwise InquireTarget chooses between
            // winning with that coroutine and losing with the fail panel.
            if (GameManager.gameManager.GameOver)
            {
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
            // Decrements without going below zero.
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
        _GetMoneyTe.text = cashValue.ToString("F2") + "<size=38><b>元</b></size>";
        // A stored 1.50 plus a drawn 0.35 saves and shows 1.85; the label adds a larger bold yuan
        // sign.
        float currentCash = GameData.gameData.CashRedPaper + cashValue;
        GameData.gameData.CashRedPaper = currentCash;
        _CurrentCashTe.text = "当前现金：" + currentCash.ToString("F2") + "元";
        // Turntable panels also push the new cash total into TurntableManager.SetProgressTe.
        if(redPaperType == RedPaperUseType.Turntable || redPaperType == RedPaperUseType.TurntableItem)
        {
            TurntableManager.SetProgressTe = GameData.gameData.CashRedPaper;
        }
    }
}
