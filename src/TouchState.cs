/*
 * Highlights the group of connected same-tag balls under a single touch held still for more than
 * half a second, and clears the highlight when the touch ends. FindBall flood-fills through balls
 * that share the held ball's parent, treating any two within 0.855 units as touching. It collects
 * them in a list that also serves as the visited set, and DisableBallOutLine turns their outlines
 * off and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TouchState : MonoBehaviour
{
    List<GameObject> ball = new List<GameObject>();
    float FloStationnaryTime;

    RaycastHit2D hit;

    private void Update()
    {
        if (Input.touchCount == 1)
        {
            // The Ended check runs first, so releasing the touch clears outlines and resets the
            // hold time.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                FloStationnaryTime = 0;
                DisableBallOutLine();
            }
        }
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                FloStationnaryTime += Input.GetTouch(0).deltaTime;
                // Past the threshold, this runs on every stationary frame; the list keeps balls
                // from being added twice.
                if (FloStationnaryTime > 0.5f)
                {
                    hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    var b = hit.transform != null ? hit.transform.GetComponent<Ball>() : null;
                    if (b != null && !b.isLockBall)
                    {
                        FindBall(b.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The held ball enters the list only when a neighbor finds it, so a ball with no same-tag
    /// neighbor gets no outline.
    /// </summary>
    public void FindBall(GameObject target , bool recursive = true) {
        var targetPos = target.transform.position;
        var allChild = target.transform.parent;
        for (int i = 0; i < allChild.childCount; i++)
        {
            var ballObj = allChild.GetChild(i).gameObject;
            var nextBallPos = ballObj.transform.position;
            if (ballObj == target)
                continue;
            //与目标比较为同色
            if (Llibrary.CompareDis(nextBallPos, targetPos, 0.855f))
                if (ballObj.tag == target.tag)
                {
                    if (!ball.Contains(ballObj))
                    {
                        ball.Add(ballObj);
                        if (recursive)
                            FindBall(ballObj);
                    }
                }
        }

        for (int i = 0; i < ball.Count ; i++)
        {
            // Destroyed balls compare equal to null in Unity and are skipped here and in
            // DisableBallOutLine.
            if (ball[i] != null)
            {
                var nextBall = ball[i].GetComponent<Ball>();
                if (!nextBall.OutLineIsActive)
                {
                    nextBall.OutLineIsActive = true;
                    nextBall.GetOutLine.SetActive(true);
                }
            }
        }
    }

    void DisableBallOutLine() {
        for (int i = 0; i < ball.Count; i++)
        {
            if (ball[i] != null)
            {
                var nextBall = ball[i].GetComponent<Ball>();
                nextBall.OutLineIsActive = false;
                nextBall.GetOutLine.SetActive(false);
            }
        }
        ball?.Clear();
    }
}
