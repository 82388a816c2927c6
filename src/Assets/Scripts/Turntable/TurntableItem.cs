/*
 * Drives one task row of the wheel panel. It reads its target draw count, texts and reward type
 * from lotteryNumInfo by id, then compares the shared TurntableTask count in PlayerPrefs against
 * that target to show one of three states. TurntableManager calls Initial once in its Awake, and
 * calls CheckTaskProgress when the panel opens or a draw is made. Claiming hands TurnItemReward to
 * GameManager as the itemReward callback and opens a red paper popup; that callback then saves the
 * row as received.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TurntableItem : MonoBehaviour
{
    public int id;
    private TurntableManager turntableManager;

    private Transform _Canvas;
    private GameObject _NotReceiveBtnGo;
    private GameObject _ReceivedTeGo;
    private Button _ReceiveBtn;
    private Text _DesTe;
    private Text _PaperName;
    private Text _ProgressNumTe;
    private int itemNeedNum;
    private int rewardNum;
    private int rewardType;
    private bool isDouble;
    private int sceneIndex;

    /// <summary>
    /// Must run before CheckTaskProgress. An entry keyed by the string form of id must exist in
    /// lotteryNumInfo.
    /// </summary>
    public void Initial() {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        _Canvas = GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas");
        turntableManager = _Canvas.Find("TurntablePanel").GetComponent<TurntableManager>();
        _ReceivedTeGo = transform.Find("ReceivedTe").gameObject;
        _NotReceiveBtnGo = transform.Find("NotReceiveBtn").gameObject;
        _ReceiveBtn = transform.Find("ReceiveBtn").GetComponent<Button>();
        _PaperName = transform.Find("PaperName").GetComponent<Text>();
        _ProgressNumTe = transform.Find("ProgressNumTe").GetComponent<Text>();
        _DesTe = transform.Find("DesTe").GetComponent<Text>();

        LotteryNumCal lotteryNumCal = GameData.gameData.lotteryNumInfo[id.ToString()];
        itemNeedNum = lotteryNumCal.times;
        _DesTe.text = lotteryNumCal.desc;
        _PaperName.text = lotteryNumCal.name;
        rewardNum = lotteryNumCal.rewardNum;
        rewardType = lotteryNumCal.rewardType;
        isDouble = lotteryNumCal.isdouble;

        _ReceiveBtn.onClick.AddListener(OnClickReceiveBtn);
    }

    public void CheckTaskProgress() {
        // The finish flag is only set here, so once reached it stays set until the daily reset,
        // even if TurntableTask is later lower.
        if (PlayerPrefs.GetInt("TurntableTask", 0) >= itemNeedNum){
            PlayerPrefs.SetInt("TurntableFinish" + id, 1);
        }
        if (PlayerPrefs.GetInt("TurntableFinish" + id, 0) == 1) {
            // Finished rows show the target on both sides, for example 10/10. Unclaimed rows move
            // to the top of the list and claimed rows move to the bottom.
            _ProgressNumTe.text = itemNeedNum + "/" + itemNeedNum;
            if (PlayerPrefs.GetInt("TurntableReceive" + id, 0) == 0){
                _ReceiveBtn.gameObject.SetActive(true);
                _NotReceiveBtnGo.SetActive(false);
                _ReceivedTeGo.SetActive(false);
                transform.SetAsFirstSibling();
            }
            else {
                _ReceiveBtn.gameObject.SetActive(false);
                _NotReceiveBtnGo.SetActive(false);
                _ReceivedTeGo.SetActive(true);
                transform.SetAsLastSibling();
            }
        }
        else {
            // Unfinished rows show current over target, for example 4/10 after four draws toward
            // ten, with NotReceiveBtn shown in place of the claim button.
            _ProgressNumTe.text = PlayerPrefs.GetInt("TurntableTask", 0) + "/" + itemNeedNum;
            _ReceiveBtn.gameObject.SetActive(false);
            _NotReceiveBtnGo.SetActive(true);
            _ReceivedTeGo.SetActive(false);
        }
    }

    void OnClickReceiveBtn() {
        // The callback is set before the popup opens, so whatever later invokes itemReward marks
        // this row. Reward types other than 2, 3 or 4 open no popup but still set the callback.
        GameManager.gameManager.itemReward = TurnItemReward;
        switch (rewardType) {
            case 2:
                GameObject cashRedPaperClone = Instantiate(GameData.gameData.CashRedPaperGo, _Canvas);
                CashRedPaper cashRedPaper = cashRedPaperClone.GetComponent<CashRedPaper>();
                cashRedPaper.SetRedPaperInfo(RedPaperUseType.TurntableItem, "turntable_video");
                break;
            case 3:
                GameObject progressRedPaperClone = Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas);
                ProgressRedPaper progressRedPaper = progressRedPaperClone.GetComponent<ProgressRedPaper>();
                progressRedPaper.SetRedPaperInfo(RedPaperUseType.TurntableItem, "turntable_video");
                break;
            case 4:
                GameObject CaAndPrRedPaperClone = Instantiate(GameData.gameData.CaAndPrRedPaperGo, _Canvas);
                CaAndPrRedPaper caAndPrRedPaper = CaAndPrRedPaperClone.GetComponent<CaAndPrRedPaper>();
                caAndPrRedPaper.SetRedPaperInfo(RedPaperUseType.TurntableItem, "turntable_video");
                break;
        }
    }

    void TurnItemReward() {
        // TaskOver makes ToRoll skip rechecking this row, and Receive makes CheckTaskProgress show
        // the claimed state.
        PlayerPrefs.SetInt("TurntableTaskOver" + id, 1);
        PlayerPrefs.SetInt("TurntableReceive" + id, 1);
        _ReceiveBtn.gameObject.SetActive(false);
        _NotReceiveBtnGo.SetActive(false);
        _ReceivedTeGo.SetActive(true);
        transform.SetAsLastSibling();
    }
}
