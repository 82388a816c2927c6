/*
 * Keeps the red dots on the task panel's daily and achievement toggles in step with GameData's
 * CheckDailyState and CheckAchieveState. Both are checked on enable, and the item classes call the
 * matching method after a claim. While the panel is open GameManager.CanClickBall is false, and on
 * disable ActiveClick is called only when the panel was enabled in build index 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TaskManager : MonoBehaviour
{
    private GameObject _DailyDot;
    private GameObject _AchieveDot;
    private int sceneIndex;

    private void Awake()
    {
        _DailyDot = transform.Find("BG/TaskToggleGroup/DailyToggle/DailyDot").gameObject;
        _AchieveDot = transform.Find("BG/TaskToggleGroup/AchToggle/AchieveDot").gameObject;   
    }

    private void OnEnable()
    {
        // The index is read at enable time so that OnDisable can decide whether to call
        // ActiveClick.
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        CheckDailyTask();
        CheckAchieveTask();
        //防止点击任务时点击到空白出和重新运行游戏
        GameManager.gameManager.CanClickBall = false;
    }

    private void OnDisable()
    {
        if (sceneIndex == 2)
        {
            GameManager.gameManager.ActiveClick();
        }
    }
    /// <summary>
    /// 刷新任务小红点
    /// </summary>
    public void CheckDailyTask()
    {
        if (GameData.gameData.CheckDailyState())
        {
            _DailyDot.SetActive(true);
        }
        else
        {
            _DailyDot.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新成就小红点
    /// </summary>
    public void CheckAchieveTask()
    {
        if (GameData.gameData.CheckAchieveState())
        {
            _AchieveDot.SetActive(true);
        }
        else
        {
            _AchieveDot.SetActive(false);
        }
    }
}
