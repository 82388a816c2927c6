/*
 * Drives one achievement row in a task list. It reads the row's config from GameData by its id,
 * keeps a growing target count in PlayerPrefs, and shows progress along with a go button or a
 * claim button. InitialData must run before RefreshTaskProgress, since it caches the child UI
 * parts and the target that the refresh compares against. Claiming goes through GameManager: the
 * button stores AchieveTaskReward as the pending reward callback and requests a video. The
 * callback then raises the target, spawns a red paper prefab by reward type and refreshes the task
 * dots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class AchieveTaskItem : MonoBehaviour
{
    /// <summary>
    /// Used as the string key into achieveTaskInfo and as the suffix of every PlayerPrefs key of
    /// this row, so two rows with the same id share saved state.
    /// </summary>
    public int id;
    //任务奖励类型
    private int rewardType;
    //任务奖励数量
    private int rewardNum;
    private Button _ReceivedBtn;
    private Text _ItemTitleTe;
    private Text _RewardNameTe;
    /// <summary>
    /// Current target. It starts at the configured achievementNum, grows by achievementAddNum on
    /// each claim, and is saved under AchieveTaskNeedNum plus id.
    /// </summary>
    private int taskNeedNum;
    private GameObject _GoBtnGo;
    private Text _ProgressTe;
    private Slider _ProgressSlider;
    private Transform _Canvas;

    public void InitialData()
    {
        // Red paper rewards are instantiated under the Canvas child of the object tagged UI.
        _Canvas = GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas");
        _GoBtnGo = transform.Find("GoBtn").gameObject;
        _ReceivedBtn = transform.Find("ReceivedBtn").GetComponent<Button>();
        _ItemTitleTe = transform.Find("TitleTe").GetComponent<Text>();
        _RewardNameTe = transform.Find("RewardInfo/RewardNameTe").GetComponent<Text>();
        _ProgressSlider = transform.Find("ProgressSlider").GetComponent<Slider>();
        _ProgressTe = _ProgressSlider.transform.Find("Fill/ProgressTe").GetComponent<Text>();
        AchieveTaskClass achieveTask = GameData.gameData.achieveTaskInfo[id.ToString()];
        // A saved target wins over the config value, so a target raised by earlier claims survives
        // restarts; writing it back stores the default on the first run.
        taskNeedNum = PlayerPrefs.GetInt("AchieveTaskNeedNum" + id, achieveTask.achievementNum);
        PlayerPrefs.SetInt("AchieveTaskNeedNum" + id, taskNeedNum);
        // The {1} placeholder in the title is replaced with the current target, e.g. a target of
        // 100 puts 100 in the title.
        _ItemTitleTe.text = achieveTask.achievementName.Replace("{1}", taskNeedNum.ToString());
        _RewardNameTe.text = achieveTask.rewardName;
        // rewardType comes from the config as a string; a non-numeric value makes int.Parse throw
        // a FormatException.
        rewardType = int.Parse(achieveTask.rewardType);
        rewardNum = achieveTask.rewardNum;
        _ProgressSlider.maxValue = taskNeedNum;
        // Each call adds one more listener, so a second call would make one click fire
        // OnClickReceivedBtn twice.
        _ReceivedBtn.onClick.AddListener(OnClickReceivedBtn);
    }

    /// <summary>
    /// Once the saved progress in AchieveTask plus id reaches the target, the finished flag is set.
    /// Then one of three states is shown: finished and unclaimed (claim button, row moved to the
    /// top), finished and claimed (no buttons, row moved to the bottom), or in progress (go button,
    /// slider at the saved count).
    /// </summary>
    public void RefreshTaskProgress()
    {
        if (PlayerPrefs.GetInt("AchieveTask" + id, 0) >= taskNeedNum)
        {
            PlayerPrefs.SetInt("AchieveTaskIsFinish" + id, 1);
        }
        if (PlayerPrefs.GetInt("AchieveTaskIsFinish" + id, 0) == 1)
        {
            _ProgressSlider.value = taskNeedNum;
            // The text shows the real count, which can pass the target, e.g. 130/100, while the
            // slider is held at the target.
            _ProgressTe.text = PlayerPrefs.GetInt("AchieveTask" + id, 0) + "/" + taskNeedNum;
            _GoBtnGo.SetActive(false);
            if (PlayerPrefs.GetInt("AchieveTaskIsReceive" + id, 0) == 0)
            {
                _ReceivedBtn.gameObject.SetActive(true);
                gameObject.transform.SetAsFirstSibling();
            }
            else
            {
                _ReceivedBtn.gameObject.SetActive(false);
                gameObject.transform.SetAsLastSibling();
            }
            return;
        }
        int achieveTaskNum = PlayerPrefs.GetInt("AchieveTask" + id, 0);
        _ProgressSlider.value = achieveTaskNum;
        _ProgressTe.text = achieveTaskNum + "/" + taskNeedNum;
        _GoBtnGo.SetActive(true);
        _ReceivedBtn.gameObject.SetActive(false);
    }
    //点击领取
    private void OnClickReceivedBtn()
    {
        // AchieveTaskReward is private, so it runs through this stored delegate when GameManager
        // invokes itemReward.
        GameManager.gameManager.itemReward = AchieveTaskReward;
        GameManager.gameManager.PlayeVideo("rw_hb_video");
    }
    //领取成就奖励
    private void AchieveTaskReward()
    {        
        // Both flags are cleared so the row starts a new round; the progress count in AchieveTask
        // plus id is kept.
        PlayerPrefs.SetInt("AchieveTaskIsFinish" + id, 0);
        PlayerPrefs.SetInt("AchieveTaskIsReceive" + id, 0);
        // The target climbs by the config step, e.g. a target of 100 with a step of 50 becomes
        // 150, so a progress of 130 then shows 130/150.
        taskNeedNum += GameData.gameData.achieveTaskInfo[id.ToString()].achievementAddNum;
        PlayerPrefs.SetInt("AchieveTaskNeedNum" + id, taskNeedNum);
        _ItemTitleTe.text = GameData.gameData.achieveTaskInfo[id.ToString()].achievementName.Replace("{1}", taskNeedNum.ToString());
        _ProgressSlider.maxValue = taskNeedNum;
        _ProgressSlider.value = PlayerPrefs.GetInt("AchieveTask" + id, 0);
        _ProgressTe.text = PlayerPrefs.GetInt("AchieveTask" + id, 0) + "/" + taskNeedNum;
        _GoBtnGo.SetActive(true);
        _ReceivedBtn.gameObject.SetActive(false);
        // If the kept progress already meets the new target, the row goes straight back to
        // finished, and the claim button shows because the receive flag was just set to 0.
        if (PlayerPrefs.GetInt("AchieveTask" + id, 0) >= taskNeedNum)
        {
            PlayerPrefs.SetInt("AchieveTaskIsFinish" + id, 1);
            _ProgressSlider.value = taskNeedNum;
            _ProgressTe.text = PlayerPrefs.GetInt("AchieveTask" + id, 0) + "/" + taskNeedNum;
            _GoBtnGo.SetActive(false);
            if (PlayerPrefs.GetInt("AchieveTaskIsReceive" + id, 0) == 0)
            {
                _ReceivedBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            //循环之后将item移至底部
            gameObject.transform.SetAsLastSibling();
        }
        // Types 2, 3 and 4 each pick one red paper prefab, and any other type spawns nothing; one
        // prefab is made per claim whatever rewardNum holds.
        switch (rewardType)
        {
            case 2:             
                Instantiate(GameData.gameData.CashRedPaperGo, _Canvas).GetComponent<CashRedPaper>().SetRedPaperInfo(RedPaperUseType.AchieveTask);              
                break;
            case 3:
                Instantiate(GameData.gameData.ProgressRedPaperGo, _Canvas).GetComponent<ProgressRedPaper>().SetRedPaperInfo(RedPaperUseType.AchieveTask);
                break;
            case 4:
                Instantiate(GameData.gameData.CaAndPrRedPaperGo, _Canvas).GetComponent<CaAndPrRedPaper>().SetRedPaperInfo(RedPaperUseType.AchieveTask);
                break;          
        }
        // Build indexes 1 and 2 have different managers on the UI-tagged object; for any other
        // index only TaskPanel's dots are refreshed.
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        if (sceneIndex == 1)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<StartSceneManager>().TaskIsHasFinish();
        }
        else if (sceneIndex == 2)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<UITitleManger>().TaskIsHasFinish();
        }
        GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas/TaskPanel").GetComponent<TaskManager>().CheckAchieveTask();
    }
}
