/*
 * Failure panel with three buttons. Awake finds the Eliminate component on the UI-tagged object,
 * and the UITitleManger on that same object, and wires the buttons. Restart and add-five-steps
 * store their reward method in GameManager.itemReward before requesting a video; Back resets the
 * red-paper and game-over state and loads StartScene. OnEnable re-shows BG because AddFiveReward
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameFail : MonoBehaviour
{
    private Eliminate eliminate;
    private UITitleManger titleManger;

    private GameObject _BG;
    private void Awake()
    {
        eliminate = GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>();
        titleManger = eliminate.GetComponent<UITitleManger>();

        _BG = transform.Find("BG").gameObject;
        Transform  _Btns = _BG.transform.Find("FailBtnBG");

        _Btns.Find("RestartBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.gameManager.itemReward = RestartReward;
            GameManager.gameManager.PlayeVideo("fuhuo_video");
        });
        _Btns.Find("BackBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.gameManager.ExistRedPaperNum = 0;
            GameManager.gameManager.IsBanRedPaperGen = false;
            GameManager.gameManager.GameOver = false;
            GameManager.gameManager.GetAudio.Play();
            SceneManager.LoadSceneAsync("StartScene");
        });
        _Btns.Find("AddFiveStepBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.gameManager.itemReward = AddFiveReward;
            GameManager.gameManager.PlayeVideo("fuhuo_video");
        });
    }

    private void OnEnable()
    {
        _BG.SetActive(true);
    }


    /// <summary>
    /// 看视频加5步
    /// </summary>
    private void AddFiveReward()
    {
        // Clears both end flags, gives the level five steps in its LevelTarget and in the title
        // display, regenerates balls, and removes the click blocker before hiding the panel.
        GameManager.gameManager.ActiveClick();
        _BG.SetActive(false);
        GameManager.gameManager.IsWin = false;
        GameManager.gameManager.GameOver = false;

        GameObject LevelGo = GameObject.FindGameObjectWithTag("Level");
        LevelGo.GetComponent<LevelTarget>().stepsNum = 5;
        LevelGo.GetComponent<BornBall>().RestartGenerBall();
        titleManger.SetStepTe = 5;
        UITitleManger._StopClick.SetActive(false);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 看视频重新开始
    /// </summary>
    private void RestartReward()
    {
        eliminate.GetComponent<UITitleManger>().OnClickRestartBtn();
        gameObject.SetActive(false);
    }

}
