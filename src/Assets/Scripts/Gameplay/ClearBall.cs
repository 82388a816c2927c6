/*
 * A sweeper that runs each time it is enabled. It falls from startPos for a fixed time and gathers
 * every Ball it passes through. If the game is won, it then clears those balls one by one and
 * opens the matching reward panel. The list is filled by trigger callbacks during the sweep and
 * read by the Go coroutine afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearBall : MonoBehaviour
{
    AudioClip clearClip;

    GameObject sound;

    /// <summary>
    /// Balls touched during the sweep. Duplicates are filtered on entry.
    /// </summary>
    List<GameObject> ball = new List<GameObject>();

    float speed = 30f;

    float time;

    bool move;

    Vector3 startPos = new Vector3(0f, 10f, 0f);

    /// <summary>
    /// Sweep duration. At speed 30 this covers about 45 units below startPos.
    /// </summary>
    private float timer = 1.5f;
    private void OnEnable()
    {
        // Each enable restarts the sweep from the top.
        transform.position = startPos;
        move = true;
    }

    private void Start()
    {
        sound = Resources.Load<GameObject>("Prefab/Sound");
        clearClip = Resources.Load<AudioClip>("Audio/matchable_magic_03");
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Ball>())
        {
            GameObject obj = collision.gameObject;
            if (!ball.Contains(obj))
            {
                ball.Add(obj);
            }
        }
    }

    private void Update()
    {
        if (move)
        {
            time += Time.deltaTime;
            transform.Translate(Vector2.down * speed * Time.deltaTime);
            // Resetting position and move here means Go starts only once per enable.
            if (time >= timer)
            {
                time = 0f;
                move = false;
                transform.position = startPos;
                StartCoroutine("Go");
            }
        }
    }

    IEnumerator Go()
    {
        // When the game is not won, nothing happens. The collected list is kept and the object
        // stays active.
        if (GameManager.gameManager.IsWin)
        {
            for (int i = 0; i < ball.Count; i++)
            {
                GameObject go = ball[i];
                // Balls destroyed elsewhere since the sweep compare equal to null and are skipped
                // without a delay.
                if (go != null)
                {
                    PoolManager.Instance.GetObj("Effect/BallClear").transform.position = go.transform.position;
                    GameManager.gameManager.PlaySound(clearClip);
                    Destroy(ball[i]);
                    yield return new WaitForSeconds(0.02f);
                }
            }
            yield return new WaitForSeconds(1f);
            ball.Clear();
            //胜利动画结束：每五关未领过的宝箱，否则胜利界面
            GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>().WinPanel.SetActive(false);
            // Every fifth level, the treasure panel opens unless FiveReward already holds this
            // level number. For example, level 10 with FiveReward 5 shows the treasure, while
            // level 10 with FiveReward 10 shows the win panel.
            if (GameData.gameData.CurrentLevel % 5 == 0 && PlayerPrefs.GetInt("FiveReward", 0) != GameData.gameData.CurrentLevel)
            {
                UITitleManger._TreasurePanel.SetActive(true);
            }
            else
            {
                UITitleManger._GameWinPanel.SetActive(true);
            }
            gameObject.SetActive(false);
        }
    }
}
