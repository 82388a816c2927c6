/*
 * Shows the daily task list. On the first enable of a new day it resets the saved counters and
 * flags for tasks 1–10 and marks Login finished. Items are matched to tasks by their original
 * child order, with item i using key i+1. Unfinished tasks are refreshed on every enable. Finished
 * ones are moved to the end once in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyTaskManager : MonoBehaviour
{
    Transform _Content;

    DailyTaskItem[] dailyTasks;

    ScrollRect scrollRect;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        _Content = transform.Find("Mask/Content");

        int taskNum = _Content.childCount;
        dailyTasks = new DailyTaskItem[taskNum];

        for (int i = 0; i < taskNum; i++)
        {
            // The array keeps this order even after SetAsLastSibling reorders the children.
            dailyTasks[i] = _Content.GetChild(i).GetComponent<DailyTaskItem>();
        }
    }

    private void OnEnable()
    {
        if (GameManager.gameManager.CheckIsNewDay("TaskRefreshTime"))
        {
            for (int i = 1; i < 11; i++)
            {
                PlayerPrefs.SetInt("DailyTask" + i, 0);
                PlayerPrefs.SetInt("TaskIsFinish" + i, 0);
                PlayerPrefs.SetInt("TaskIsReceive" + i, 0);
                PlayerPrefs.SetInt("DailyTaskIsOver" + i, 0);
            }
            // Login counts as done as soon as the day's reset runs.
            PlayerPrefs.SetInt("TaskIsFinish" + (int)DailyTask.Login, 1);
            PlayerPrefs.SetString("TaskRefreshTime", DateTime.Today.ToString());
        }

        for (int i = 0; i < dailyTasks.Length; i++)
        {
            // Items whose DailyTaskIsOver flag is set are skipped here, so they keep the state set
            // in Start.
            if (PlayerPrefs.GetInt("DailyTaskIsOver" + (i + 1)) == 0)
            {
                dailyTasks[i].RefreshTaskProgress();
            }
        }
    }
    private void Start()
    {
        // Vertical scrolling is switched on 0.1 s later.
        Invoke("ActiveScroll", 0.1f);
        for (int i = 0; i < dailyTasks.Length; i++)
        {
            DailyTaskItem task = dailyTasks[i];
            if (PlayerPrefs.GetInt("DailyTaskIsOver" + (i + 1)) == 1)
            {
                task.transform.SetAsLastSibling();
                task.RefreshTaskProgress();
            }
        }
    }

    void ActiveScroll()
    {
        scrollRect.vertical = true;
    }

    private void OnDisable()
    {
        scrollRect.verticalNormalizedPosition = 1f;
    }
}
