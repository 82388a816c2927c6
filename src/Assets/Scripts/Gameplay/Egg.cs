/*
 * Drives an egg that idles with random animations and is consumed when it lands on Ground. If the
 * game is not yet won, landing may spawn a single red-paper popup. It also counts toward the
 * level's Egg target and refreshes the target UI.
 */
using UnityEngine;

public class Egg : MonoBehaviour
{
    Animator animator;

    UITitleManger titleManger;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        titleManger = GameObject.FindGameObjectWithTag("UI").GetComponent<UITitleManger>();
    }

    private void Start()
    {
        // Starts immediately and repeats every 5 s.
        InvokeRepeating("RandomState", 0f, 5f);
    }

    /// <summary>
    /// 随机状态
    /// </summary>
    void RandomState()
    {
        // Integer range, so only 0 or 1.
        int random = Random.Range(0, 2);
        switch (random)
        {
            case 0:
                animator.SetTrigger("Happy");
                break;
            case 1:
                animator.SetTrigger("Look");
                break;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Ground"))
        {
            if (!GameManager.gameManager.IsWin)
            {
                // The counter is raised before instantiating, so only one red paper exists at a
                // time until something else lowers it.
                if (GameManager.gameManager.ExistRedPaperNum <= 0)
                {
                    GameManager.gameManager.ExistRedPaperNum++;
                    Instantiate(GameData.gameData.CaAndPrRedPaperGo, UITitleManger._Canvas).GetComponent<CaAndPrRedPaper>().
                            SetRedPaperInfo(RedPaperUseType.Playing, "xc_hb_video");
                }
                GameObject.FindGameObjectWithTag("Level").GetComponent<LevelTarget>().UpDateTargetSchedule(Target.Egg.ToString(), transform);//目标进度
                titleManger.RefreshTarget(GameObject.FindGameObjectWithTag("Level").GetComponent<LevelTarget>().targetBallNum);//UI进度
            }
            // Destroyed on any Ground contact, including after a win, when it no longer counts.
            Destroy(gameObject);
        }
    }


}
