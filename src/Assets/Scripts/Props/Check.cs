/*
 * Rearranges every ball in the level two seconds after being enabled. Free and locked balls are
 * pooled, their current positions are ordered from highest to lowest y, and the positions are
 * dealt out so balls of the same type occupy consecutive slots. Types follow
 * BornBall.ballTypeInScene order. Afterwards the prop is released, clicks are re-enabled and the
 * object deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class Check : MonoBehaviour
{
    PropsManager propsManager;

    private void Start()
    {
        propsManager = GameObject.FindGameObjectWithTag("UI").transform.Find("Canvas/Interface/Down").GetComponent<PropsManager>();
    }

    private void OnEnable()
    {
        Invoke("Sort", 2f);
    }

    private void Sort()
    {
        var level = GameObject.FindGameObjectWithTag("Level");
        Target[] targets = level.GetComponent<BornBall>().ballTypeInScene;
        Transform content = level.transform.Find("BallParents");
        Transform lockParent = level.transform.Find("LockBallGroup");
        int ballParentNum = content.childCount;
        int num = ballParentNum + lockParent.childCount;
        Vector3[] ballPos = new Vector3[num];
        // Indices below ballParentNum map to BallParents children. The rest map into
        // LockBallGroup, offset by ballParentNum. Every child must carry a Ball component for the
        // later type lookup.
        for (int i = 0; i < num; i++)
        {
            if (i < ballParentNum)
            {
                ballPos[i] = content.GetChild(i).position;
            }
            else
            {
                ballPos[i] = lockParent.GetChild(i - ballParentNum).position;
            }
        }
        Vector3[] queue = new Vector3[num];
        // Insertion sort by descending y. Slots still at Vector3.zero count as unfilled. For
        // example, y values 1, 3, 2 give [1], then [3,1], then [3,2,1].
        for (int i = 0; i < num; i++)
        {
            float pos = ballPos[i].y;
            if (i == 0)
            {
                queue[0] = ballPos[i];
            }
            else
            {
                for (int j = 0; j < num; j++)
                {
                    if (queue[j] == Vector3.zero)
                    {
                        queue[j] = ballPos[i];
                        break;
                    }
                    if (pos >= queue[j].y)
                    {
                        // Shifts the tail right by one to open slot j. The last element falls off,
                        // which is harmless because at most num-1 slots are filled here.
                        for (int m = num - 1; m >= j + 1; m--)
                        {
                            queue[m] = queue[m - 1];
                        }
                        queue[j] = ballPos[i];
                        break;
                    }
                }
            }
        }
        int currentIndex = 0;
        for (int j = 0; j < targets.Length; j++)
        {
            List<GameObject> objs = new List<GameObject>();
            for (int i = 0; i < num; i++)
            {
                if (i < ballParentNum)
                {
                    if (content.GetChild(i).GetComponent<Ball>().type == targets[j])
                    {
                        objs.Add(content.GetChild(i).gameObject);
                    }
                }
                else
                {
                    if (lockParent.GetChild(i - ballParentNum).GetComponent<Ball>().type == targets[j])
                    {
                        objs.Add(lockParent.GetChild(i - ballParentNum).gameObject);
                    }
                }
            }
            // The first type listed takes the highest positions, and each later type continues
            // from currentIndex. For example, 3 reds and 2 blues give reds slots 0–2 and blues
            // slots 3–4.
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].transform.position = queue[i + currentIndex];
            }
            currentIndex = currentIndex + objs.Count;
        }
        propsManager.IsInUseProps = false;
        GameManager.gameManager.CanClickBall = true;
        gameObject.SetActive(false);
    }
}
