/*
 * Runs the lucky wheel panel. A button press spends one daily draw and picks a weighted random
 * slot. Update then spins the wheel through a speed-up phase and an ease-out phase, and finally
 * shows a prop message or spawns a red paper popup. Draw counts, task progress and the auto-roll
 * choice live in PlayerPrefs and are reset on the first opening of a new day. The panel
 * initializes and refreshes the TurntableItem rows under its scroll content, and each draw raises
 * the shared TurntableTask count that those rows read. With auto-roll on, closing the prop panel
 * or its timeout starts the next draw.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TurntableManager : MonoBehaviour
{    
    /// <summary>
    /// Update does nothing in None, and ToRoll starts a draw only from None, so only one spin runs
    /// at a time.
    /// </summary>
    public enum RollState
    {
        None,
        SpeedUp,
        SpeedDown,
        End,
    }
    /// <summary>
    /// Peak spin speed, in degrees per second, during SpeedUp.
    /// </summary>
    float MaxSpeed = 800;
    
    float accelerateTime = 0.5f;
    /// <summary>
    /// Total seconds spent in SpeedUp. Since ramping takes accelerateTime, the wheel runs at full
    /// speed for the last 0.5 s.
    /// </summary>
    float speedUpTime = 1;
    /// <summary>
    /// Ease rate for SpeedDown: each frame closes about deltaTime times k of the remaining angle,
    /// for example 6% at 0.02 s.
    /// </summary>
    float k = 3;

    /// <summary>
    /// Remaining draws today. It is static, so every instance shares it. InitialData loads it from
    /// LotteryNumReduce, and each draw saves it back.
    /// </summary>
    private static int lotteryNumReduce;

    private TurntableItem[] turntableItems;

    private Button _LuckDrawBtn;
    private static Slider _CashWithdSlider;
    private static Text _ProgressTe;
    private Text _LotteryNum;
    private Text _GetInfoTe;
    private Toggle _AutoToggle;
    private GameObject _Get;
    private Image _GetInfoImg;

    private bool isAutoRoll;
    private int sceneIndex;

    Transform _RollPanel;
    RollState curState;
    private int rollID;

    private float allTime;
    private float endAngle;
    private float factor;
    private float tempAngle;

    /// <summary>
    /// Writes the amount with two decimals followed by 元 to the label, and sets the slider to it.
    /// The static fields are assigned in Awake, so an instance must have awoken first.
    /// </summary>
    public static float SetProgressTe {
        set {
            _ProgressTe.text = value.ToString("F2") + "元";
            _CashWithdSlider.value = value;
        }
    }

    private void Awake()
    {
        Transform _Center = transform.Find("Center");
        Transform Scroll_View_Content = _Center.Find("Down/Content/Scroll View/Viewport/Content");
        _Get = transform.Find("Get").gameObject;
        _RollPanel = _Center.Find("LuckDraw/Turntable/Center");
        _LuckDrawBtn = _Center.Find("LuckDraw/LuckDrawBtn").GetComponent<Button>();
        _GetInfoTe = _Get.transform.Find("Reward/GetInfoTe").GetComponent<Text>();
        _LotteryNum = _Center.Find("LuckDraw/Lottery/LotteryNum").GetComponent<Text>();
        _AutoToggle = _Center.Find("LuckDraw/Lottery/AutoToggle").GetComponent<Toggle>();
        _GetInfoImg = _Get.transform.Find("Reward/GetInfoImg").GetComponent<Image>();
        _CashWithdSlider = transform.Find("Withdrawal/CashWithdSlider").GetComponent<Slider>();
        _ProgressTe = _CashWithdSlider.transform.Find("CashTe").GetComponent<Text>();

        // Each child of the scroll content must carry a TurntableItem. Initial runs here so the
        // rows are ready before OnEnable calls CheckTaskProgress.
        int childCount = Scroll_View_Content.childCount;
        turntableItems = new TurntableItem[childCount];
        for (int i = 0; i < childCount; i++){
            TurntableItem turntableItem = Scroll_View_Content.GetChild(i).GetComponent<TurntableItem>();
            turntableItems[i] = turntableItem;
            turntableItem.Initial();
        }

        _LuckDrawBtn.onClick.AddListener(()=> { ToRoll(); });
        _AutoToggle.onValueChanged.AddListener(AutoToggleValueChange);
        _Get.transform.Find("GetReceiveBtn").GetComponent<Button>().onClick.AddListener(OnClickGetReceiveBtn);
    }

    private void OnEnable()
    {
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        // Ball clicks stay off while the panel is open; OnDisable turns them back on in scene 2.
        GameManager.gameManager.CanClickBall = false;
        SetProgressTe = GameData.gameData.CashRedPaper;

        // On the first opening of a new day, this restores 50 draws, clears the finish, receive
        // and over flags of rows 1 to 3 and the shared task count, and reloads the label. It then
        // stores today's date so the reset runs once per day.
        if (GameManager.gameManager.CheckIsNewDay("TurntableRefreshTime")) {
            PlayerPrefs.SetInt("LotteryNumReduce", 50);
            PlayerPrefs.SetInt("LotteryNum", 0);
            for (int i = 1; i < 4; i++) {
                PlayerPrefs.SetInt("TurntableFinish" + i, 0);
                PlayerPrefs.SetInt("TurntableReceive" + i, 0);
                PlayerPrefs.SetInt("TurntableTaskOver" + i, 0);
                PlayerPrefs.SetInt("TurntableTask", 0);
            }

            InitialData();
            PlayerPrefs.SetString("TurntableRefreshTime", System.DateTime.Today.ToString());
        }
        // Every row is refreshed, including claimed ones, so buttons and sibling order match the
        // saved flags.
        for (int i = 0; i < turntableItems.Length; i++){
            turntableItems[i].CheckTaskProgress();
        }
    }

    private void Start()
    {
        // Auto-roll defaults to on when no choice has been saved.
        isAutoRoll = PlayerPrefs.GetInt("IsAutoRoll", 1) == 1 ? true : false;
        _AutoToggle.isOn = isAutoRoll;
        InitialData();
    }

    /// <summary>
    /// Loads the remaining draws into the static count and the label, using 50 when unset. Start
    /// calls it, and OnEnable calls it again after a daily reset.
    /// </summary>
    void InitialData() {
        lotteryNumReduce = PlayerPrefs.GetInt("LotteryNumReduce", 50);
        Debug.Log(lotteryNumReduce);
        _LotteryNum.text = "剩余抽奖次数:" + lotteryNumReduce;
    }

    private void Update()
    {
        if (curState == RollState.None)
            return;
        allTime += Time.deltaTime;
        if (curState == RollState.SpeedUp)
        {
            // factor ramps linearly to 1 over accelerateTime. For example, at allTime 0.25 s the
            // wheel turns at 400 degrees per second.
            factor = allTime / accelerateTime;
            factor = factor > 1f ? 1f : factor;
            _RollPanel.Rotate(new Vector3(0, 0, -1) * factor * MaxSpeed * Time.deltaTime, Space.Self);
        }
        // Once speedUpTime has passed, the state switches to SpeedDown, starting from the current
        // angle normalized to 0..360.
        if (allTime >= speedUpTime && curState == RollState.SpeedUp)
        {
            curState = RollState.SpeedDown;
            tempAngle = GetTempAngle();
        }
        if (curState == RollState.SpeedDown)
        {
            // tempAngle starts between 0 and 360 while endAngle lies between -45 and -360, so the
            // lerp only lowers the angle. The wheel therefore keeps turning the same way as in
            // SpeedUp while slowing. For example, going from 200 to -135 still covers 335 degrees.
            tempAngle = Mathf.Lerp(tempAngle, endAngle, Time.deltaTime * k);
            _RollPanel.rotation = Quaternion.Euler(0, 0, tempAngle);
            // Stops within 1 degree instead of waiting for the lerp to reach the target exactly.
            if (Mathf.Abs(tempAngle - endAngle) <= 1)
            {
                curState = RollState.None;
                // Slots 1, 4 and 7 are props already granted by GetRandomID, so this only reports
                // them. Invoke calls HideGetPanel after 1 s.
                switch (rollID){
                    case 1:
                        _GetInfoImg.sprite = Resources.Load<Sprite>("Sprite/" + 1);
                        _GetInfoTe.text = "恭喜获得星星道具！";
                        _Get.SetActive(true);
                        Invoke("HideGetPanel", 1);
                        break;
                    case 4:
                        _GetInfoTe.text = "恭喜获得锤子道具！";
                        _GetInfoImg.sprite = Resources.Load<Sprite>("Sprite/" + 2);
                        _Get.SetActive(true);
                        Invoke("HideGetPanel", 1);
                        break;
                    case 7:
                        _GetInfoTe.text = "恭喜获得龙卷风道具！";
                        _GetInfoImg.sprite = Resources.Load<Sprite>("Sprite/" + 3);
                        _Get.SetActive(true);
                        Invoke("HideGetPanel", 1);
                        break;
                    case 8:
                    case 6:
                    case 5:
                    case 3:
                    case 2:
                        // The remaining slots read their rewardType from lotteryInfo and spawn the
                        // matching popup under this panel. Types other than 2, 3 or 4 spawn
                        // nothing.
                        int _rewardType = GameData.gameData.lotteryInfo[rollID.ToString()].rewardType;
                        switch (_rewardType) {
                            case 2:
                                GameObject cashRedPaperClone = Instantiate(GameData.gameData.CashRedPaperGo, transform);
                                CashRedPaper cashRedPaper = cashRedPaperClone.GetComponent<CashRedPaper>();
                                cashRedPaper.SetRedPaperInfo(RedPaperUseType.Turntable, "turntable_video");
                                break;
                            case 3:
                                GameObject progressRedPaperClone = Instantiate(GameData.gameData.ProgressRedPaperGo, transform);
                                ProgressRedPaper progressRedPaper = progressRedPaperClone.GetComponent<ProgressRedPaper>();
                                progressRedPaper.SetRedPaperInfo(RedPaperUseType.Turntable, "turntable_video");
                                break;
                            case 4:
                                GameObject CaAndPrRedPaperClone = Instantiate(GameData.gameData.CaAndPrRedPaperGo, transform);
                                CaAndPrRedPaper caAndPrRedPaper = CaAndPrRedPaperClone.GetComponent<CaAndPrRedPaper>();
                                caAndPrRedPaper.SetRedPaperInfo(RedPaperUseType.Turntable, "turntable_video");
                                break;
                        }
                        break;
                }
                // The button is re-enabled after every finished spin, whatever slot it landed on.
                _LuckDrawBtn.interactable = true;
            }
        }
    }

    private void HideGetPanel() {
        // The timed close acts only with auto-roll on; otherwise the prop panel stays open until
        // its receive button is pressed.
        if (isAutoRoll){
            _Get.SetActive(false);
            ToRoll();
        }
    }

    /// <param name="isOn"></param>
    void AutoToggleValueChange(bool isOn) {
        // Saved as 1 or 0 so that Start restores the choice on the next load.
        isAutoRoll = isOn;
        PlayerPrefs.SetInt("IsAutoRoll", isAutoRoll == true ? 1 : 0);
    }

    /// <summary>
    /// Closing the prop panel by hand also chains into the next draw when auto-roll is on. ToRoll
    /// ignores the call if no draws remain.
    /// </summary>
    public void OnClickGetReceiveBtn() {
        _Get.SetActive(false);
        if (isAutoRoll)
        {
            ToRoll();
        }
    }

    public void ToRoll()
    {
        // Refuses when no draws remain or a spin is running, so repeated clicks or the auto chain
        // cannot start overlapping spins.
        if (lotteryNumReduce <= 0 || curState != RollState.None)
            return;
        _LuckDrawBtn.interactable = false;
        // The draw is spent and saved before the spin, so disabling the panel mid-spin still
        // counts it.
        lotteryNumReduce--;
        PlayerPrefs.SetInt("LotteryNumReduce", lotteryNumReduce);
        // Warns when this draw used up the last one.
        if (lotteryNumReduce <= 0) {
            GameManager.gameManager.ShowMessage("抽奖次数已用完", Color.red , 1);
        }

        // Every draw raises the shared task count. Rows whose reward is not yet taken recheck it,
        // which can move a newly finished row to the top.
        PlayerPrefs.SetInt("TurntableTask", PlayerPrefs.GetInt("TurntableTask", 0) + 1);
        for (int i = 0; i < turntableItems.Length; i++){
            if (PlayerPrefs.GetInt("TurntableTaskOver" + turntableItems[i].id, 0) == 0) {
                turntableItems[i].CheckTaskProgress();
            }
        }
        _LotteryNum.text = "剩余抽奖次数:" + lotteryNumReduce;
        allTime = 0;
        tempAngle = 0;

        // Slot n sits at n times 45 degrees, so slot 3, for example, gives an endAngle of -135.
        rollID = GetRandomID();
        endAngle = -1 * rollID * 45;
        curState = RollState.SpeedUp;
    }

    float GetTempAngle()
    {
        // Maps eulerAngles.z into 0..360 so that SpeedDown starts from a non-negative angle above
        // endAngle.
        return (360 + _RollPanel.eulerAngles.z) % 360;
    }

    int GetRandomID()
    {
        // Besides choosing a slot, this counts the draw toward the achievement counter and the
        // daily counter, which stops at 5. Both keys end in the enum value's hash code.
        int id = AchieveTask.Turntable.GetHashCode();
        int num = PlayerPrefs.GetInt("AchieveTask" + id, 0) + 1;
        PlayerPrefs.SetInt("AchieveTask" + id, num);
        int _id = DailyTask.Turntable.GetHashCode();
        if (PlayerPrefs.GetInt("DailyTask" + _id, 0) < 5) {
            int _num = PlayerPrefs.GetInt("DailyTask" + _id, 0) + 1;
            PlayerPrefs.SetInt("DailyTask" + _id, _num);
        }

        int finalID = 0;
        // rand falls in 0..99. Slots 1, 4, 6, 7 and 8 get 10% each, slots 3 and 5 get 15% each,
        // and slot 2 gets the remaining 20%. For example, rand 57 picks slot 3.
        int rand = Random.Range(0, 100);
        if(rand < 10)
        {
            finalID =  1;
            // Prop slots grant the prop here, at spin start. In scene 2, the live PropsManager
            // count is raised as well.
            PlayerPrefs.SetInt("Props1Num", PlayerPrefs.GetInt("Props1Num", 0) + 1);
            if (sceneIndex == 2)
                UITitleManger.propsManager.Props1Num++;
        }
        else if(10<=rand && rand < 20)
        {
            finalID =  4;
            PlayerPrefs.SetInt("Props2Num", PlayerPrefs.GetInt("Props2Num", 0) + 1);
            if (sceneIndex == 2)
                UITitleManger.propsManager.Props2Num++;
        }
        else if(20<=rand && rand < 30)
            finalID = 6;
        else if (30 <= rand && rand < 40)
        {
            finalID = 7;
            PlayerPrefs.SetInt("Props3Num", PlayerPrefs.GetInt("Props3Num", 0) + 1);
            if (sceneIndex == 2)
                UITitleManger.propsManager.Props3Num++;
        }
        else if(40<=rand && rand < 50)
            finalID =  8;
        else if(50<=rand && rand < 65)
            finalID =  3;
        else if(65<=rand && rand < 80)
            finalID =  5;
        else
            finalID =  2;
        return finalID;
    }

    private void OnDisable()
    {
        // Drops any spin in progress and resets the wheel, so the next opening starts from rest
        // with the button enabled.
        curState = RollState.None;
        _RollPanel.rotation = Quaternion.identity;
        _LuckDrawBtn.interactable = true;
        // Restores the ball clicks that OnEnable turned off.
        if (SceneManager.GetActiveScene().buildIndex == 2)
            GameManager.gameManager.ActiveClick();
    }
}
