/*
 * Animates a ball icon toward a target after a random start delay of up to 0.1 s. It then returns
 * the icon to the pool and drops it from UITitleManger.ballIconList. Lock mode moves more slowly
 * and notifies its Line on arrival. UI mode also straightens and shrinks the icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallIconMove : MonoBehaviour
{
    Vector3 targetPos;

    bool startMove;

    bool isLock;

    Line _Line;
    private void Update()
    {
        if (startMove)
        {
            if (isLock)
            {
                // Lerp by a factor times deltaTime approaches the target exponentially and never
                // lands exactly, so a distance threshold ends the move.
                if (Vector3.Distance(transform.position, targetPos) <= 1f)
                {
                    startMove = false;
                    // Called before the icon is pooled, which lets the line update its lock count
                    // on arrival.
                    _Line.UpdateLockNum();
                    UITitleManger.ballIconList.Remove(gameObject);
                    PoolManager.Instance.PushObj(gameObject.name, gameObject);
                }
                // Still runs on the arrival frame, after the icon has been pooled.
                transform.position = Vector3.Lerp(transform.position, targetPos, 4f * Time.deltaTime);
            }
            else
            {
                if (Vector3.Distance(transform.position, targetPos) <= 2f)
                {
                    startMove = false;
                    UITitleManger.ballIconList.Remove(gameObject);
                    PoolManager.Instance.PushObj(gameObject.name, gameObject);
                }
                transform.position = Vector3.Lerp(transform.position, targetPos, 8f * Time.deltaTime);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, 10f * Time.deltaTime);
                // Scale eases toward 0.7 and rotation toward identity while the icon travels.
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.7f, 0.7f, 0.7f), 5f * Time.deltaTime);
            }
        }
    }

    public void UIToMove(Vector3 target)
    {
        isLock = false;
        targetPos = target;
        // UIToMove and LockToMove both defer movement through ActiveStartMove, so staggered icons
        // leave at slightly different times.
        Invoke("ActiveStartMove", Random.Range(0f, 0.1f));
    }

    public void LockToMove(Line line, Vector3 target)
    {
        isLock = true;
        _Line = line;
        targetPos = target;
        Invoke("ActiveStartMove", Random.Range(0f, 0.1f));
    }

    private void ActiveStartMove()
    {
        startMove = true;
    }
}
