/*
 * Drives one daily task row. InitialData caches the row's child UI, reads its name, reward and
 * target from GameData.dailyTaskInfo by id, and hooks up the claim button. RefreshTaskProgress
 * compares the saved progress in DailyTask plus id against the target and shows the go button, the
 * claim button or the received label. Claiming stores DailyTaskReward as GameManager's pending
 * reward callback and requests a video. The callback marks the row as received, spawns rewardNum
 * red paper prefabs and refreshes the task dots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DailyTaskItem : MonoBehaviour
{
    public int id;
    //任务奖励类型
    private int rewardType;
    //任务奖励数量
    private int rewardNum;
    private int taskNeedNum;
    private GameObject _ReceivedTe;
    private Button _ReceivedBtn;
    private GameObject _GoBtnGo;
    private Text _ItemTitleTe;
    private Text _RewardNameTe;
    private Text _ProgressTe;
    private Slider _ProgressSlider;
    private Transform _Canvas;

    public void InitialData()
    {
        _Canvas = GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas");
        _ReceivedTe = transform.Find("ReceivedTe").gameObject;
        _GoBtnGo = transform.Find("GoBtn").gameObject;
        _ReceivedBtn = transform.Find("ReceivedBtn").GetComponent<Button>();
        _ItemTitleTe = transform.Find("TitleTe").GetComponent<Text>();
        _RewardNameTe = transform.Find("RewardInfo/RewardNameTe").GetComponent<Text>();       
        _ProgressSlider = transform.Find("ProgressSlider").GetComponent<Slider>();
        _ProgressTe = _ProgressSlider.transform.Find("Fill/ProgressTe").GetComponent<Text>();
        DailyTaskClass dailyTask = GameData.gameData.dailyTaskInfo[id.ToString()];
        _ItemTitleTe.text = dailyTask.taskName;
        _RewardNameTe.text = dailyTask.rewardName;
        // The target is taken from config on every call and only written to PlayerPrefs, never
        // read back, so config changes take effect at once.
        taskNeedNum = dailyTask.taskNum;
        PlayerPrefs.SetInt("DailyTaskNeedNum" + id, taskNeedNum);
        rewardType = int.Parse(dailyTask.rewardType);
        rewardNum = dailyTask.rewardNum;
        _ProgressSlider.maxValue = taskNeedNum;
        // Each call adds one more listener to the claim button.
        _ReceivedBtn.onClick.AddListener(OnClickReceivedBtn);
    }

    public void RefreshTaskProgress()
    {      
        // Progress at or past the target sets TaskIsFinish plus id. That flag can also be set by
        // other code, as StartSceneManager does for the login task, so it is checked on its own.
        if (PlayerPrefs.GetInt("DailyTask" + id, 0) >= taskNeedNum)
        {
            PlayerPrefs.SetInt("TaskIsFinish" + id,1);
        }
        if (PlayerPrefs.GetInt("TaskIsFinish" + id,0) == 1)
        {
            _ProgressSlider.value = taskNeedNum;
            // Finished rows show target over target, e.g. 3/3, even if progress went higher.
            _ProgressTe.text = taskNeedNum + "/" + taskNeedNum;
            _GoBtnGo.SetActive(false);
            // TaskIsReceive plus id picks between the claim button with the row at the top, and
            // the received label with the row at the bottom.
            if (PlayerPrefs.GetInt("TaskIsReceive" + id, 0) == 0)
            {
                _ReceivedTe.SetActive(false);
                _ReceivedBtn.gameObject.SetActive(true);
                gameObject.transform.SetAsFirstSibling();
            }
            else
            {
                _ReceivedBtn.gameObject.SetActive(false);
                _ReceivedTe.SetActive(true);
                gameObject.transform.SetAsLastSibling();
            }
            return;
        }
        int achieveTaskNum = PlayerPrefs.GetInt("DailyTask" + id, 0);
        _ProgressSlider.value = achieveTaskNum;
        _ProgressTe.text = achieveTaskNum + "/" + taskNeedNum;
        _GoBtnGo.SetActive(true);
        _ReceivedBtn.gameObject.SetActive(false);
        _ReceivedTe.SetActive(false);
    }
    //点击领取
    private void OnClickReceivedBtn()
    {
        // DailyTaskReward runs only through this stored delegate when GameManager invokes
        // itemReward after the video request.
        GameManager.gameManager.itemReward = DailyTaskReward;
        GameManager.gameManager.PlayeVideo("rw_hb_video");
    }
    //领取日常奖励
    private void DailyTaskReward()
    {
        // With TaskIsReceive at 1, RefreshTaskProgress keeps showing the received state until that
        // key is set back to 0.
        PlayerPrefs.SetInt("DailyTaskIsOver" + id, 1);
        PlayerPrefs.SetInt("TaskIsReceive" + id, 1);
        _ReceivedBtn.gameObject.SetActive(false);
        _ReceivedTe.SetActive(true);
        gameObject.transform.SetAsLastSibling();
        // One prefab per unit of rewardNum, e.g. rewardNum 2 with type 3 spawns two progress red
        // papers; a rewardNum of 0 or less spawns none.
        for (int i = 0; i < rewardNum; i++)
        {
            switch (rewardType)
            {
                case 2:                   
                    Instantiate(GameData.gameData.CashRedPaperGo, _Canvas).GetComponent<CashRedPaper>().SetRedPaperInfo(RedPaperUseType.DailyTask);
                    break;
                case 3:
                    Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas).GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.DailyTask);
                    break;
                case 4:
                    Instantiate(GameData.gameData.CaAndPrRedPaperGo, _Canvas).GetComponent<CaAndPrRedPaper>().SetRedPaperInfo(RedPaperUseType.DailyTask);
                    break;
            }
        }      
        // Build indexes 1 and 2 each have their own manager on the UI-tagged object; TaskPanel's
        // daily dot is refreshed in every scene.
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        if (sceneIndex == 1)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<StartSceneManager>().TaskIsHasFinish();
        }
        else if (sceneIndex == 2)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<UITitleManger>().TaskIsHasFinish();
        }
        GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas/TaskPanel").GetComponent<TaskManager>().CheckDailyTask();
    }
}
