/*
 * Collects the AchieveTaskItem on each child of Mask/Content once in Awake, and refreshes every
 * item each time the panel is enabled. Vertical scrolling turns on 0.1 s after Start, and
 * disabling the panel scrolls it back to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveTaskManager : MonoBehaviour
{
    private Transform _Content;
    private AchieveTaskItem[] taskItem;
    private ScrollRect scrollRect;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
        _Content = transform.Find("Mask/Content");
        int taskItemCount = _Content.childCount;
        taskItem = new AchieveTaskItem[taskItemCount];
        for (int i = 0; i < taskItemCount; i++)
        {
            // Every child of Content needs an AchieveTaskItem, or OnEnable hits a null entry.
            taskItem[i] = _Content.GetChild(i).GetComponent<AchieveTaskItem>();
        }
    }

    private void ActiveScroll()
    {
        scrollRect.vertical = true;
    }

    private void Start()
    {
        Invoke("ActiveScroll", 0.1f);
    }

    /// <summary>
    /// Awake runs before OnEnable on the same object, so taskItem is filled before the first
    /// refresh.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < taskItem.Length; i++)
        {
            taskItem[i].RefreshTaskProgress();
        }
    }

    private void OnDisable()
    {
        scrollRect.verticalNormalizedPosition = 1;
    }
}
