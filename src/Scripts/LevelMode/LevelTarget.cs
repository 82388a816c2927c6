/*
 * Tracks a level's step count and remaining target counts and decides when the level ends. Each
 * removal calls UpDateTargetSchedule, which counts down the first matching unfinished target and
 * wins once all targets reach 0. Each move calls StepReduce, which at zero steps starts
 * WaitLastStep so the final move's chain can finish before LevelOver judges the result. The
 * GameManager flags GameOver, IsWin, CanClickBall and the last-click pair are shared with the rest
 * of the game.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 关卡目标（挂在关卡预制体上）
/// </summary>
public class LevelTarget : MonoBehaviour
{
    //步数
    public int stepsNum;
    //目标类型
    public Target[] targetBall;
    //目标数量
    public int[] targetBallNum;

    Eliminate eliminate;
    UITitleManger titleManger;
    //步数用完，等待最后一步的消除结束
    bool isWaitLastStep;

    private void Awake()
    {
        GameObject ui = GameObject.FindGameObjectWithTag("UI");
        eliminate = ui.GetComponent<Eliminate>();
        titleManger = ui.GetComponent<UITitleManger>();
    }

    /// <summary>
    /// 更新目标进度
    /// </summary>
    /// <param name="tag">被消除物体的tag</param>
    /// <param name="t">被消除物体</param>
    public void UpDateTargetSchedule(string tag, Transform t)
    {
        for (int i = 0; i < targetBall.Length; i++)
        {
            // The tag is compared with the enum name, so the tag "Ball_Red" matches
            // Target.Ball_Red; only one count drops per call, even if the same type is listed
            // twice.
            if (targetBall[i].ToString() == tag && targetBallNum[i] > 0)
            {
                targetBallNum[i]--;
                //小球图标飞向目标
                titleManger.MoveToUp(i, targetBall[i], t, t.rotation);
                titleManger.RefreshTarget(targetBallNum);
                //目标全部完成，游戏胜利
                if (InquireTarget() && !GameManager.gameManager.GameOver)
                {
                    LevelOver();
                }
                return;
            }
        }
    }

    /// <summary>
    /// 步数减少
    /// </summary>
    public void StepReduce()
    {
        stepsNum--;
        // Clamped so that calls after zero keep showing 0; isWaitLastStep stops a second waiting
        // coroutine from starting.
        if (stepsNum < 0)
        {
            stepsNum = 0;
        }
        titleManger.SetStepTe = stepsNum;
        if (stepsNum <= 0 && !isWaitLastStep && !GameManager.gameManager.GameOver)
        {
            StartCoroutine(WaitLastStep());
        }
    }

    /// <summary>
    /// 查询目标是否全部完成
    /// </summary>
    public bool InquireTarget()
    {
        for (int i = 0; i < targetBallNum.Length; i++)
        {
            if (targetBallNum[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 步数用完后，等最后一步（LastClickBall：点击小球；LastClickBooster：点击道具球）的消除结束再判定胜负
    /// </summary>
    IEnumerator WaitLastStep()
    {
        isWaitLastStep = true;
        float quietTime = 0f;
        float allTime = 0f;
        //本次消除还在进行（当前帧的消除、道具球爆炸和融合）
        do
        {
            GameManager.gameManager.CanClickBall = false;
            yield return null;
            if (GameManager.gameManager.GameOver)
            {
                //等待中已经胜利
                isWaitLastStep = false;
                yield break;
            }
            allTime += Time.deltaTime;
            if (IsEliminating())
            {
                quietTime = 0f;
            }
            else
            {
                quietTime += Time.deltaTime;
            }
            // The wait ends after 0.5 s in a row with nothing eliminating, or after 10 s in total,
            // by clearing both last-click flags; at 30 frames per second that is 15 quiet frames.
            // It ends sooner if other code clears the flags first.
            if (quietTime >= 0.5f || allTime >= 10f)
            {
                GameManager.gameManager.LastClickBall = false;
                GameManager.gameManager.LastClickBooster = false;
            }
        }
        while (GameManager.gameManager.LastClickBall || GameManager.gameManager.LastClickBooster);
        isWaitLastStep = false;
        LevelOver();
    }

    /// <summary>
    /// 是否还有道具球在爆炸或融合
    /// </summary>
    bool IsEliminating()
    {
        // Pending fuse pairs count as eliminating; boosters under BoosterBallParents count only
        // while IsExplosion is set.
        if (eliminate.fuseTwainGroup.Count > 0)
        {
            return true;
        }
        Transform boosterBallParents = transform.Find("BoosterBallParents");
        if (boosterBallParents == null)
        {
            return false;
        }
        for (int i = 0; i < boosterBallParents.childCount; i++)
        {
            BoosterAnimationControl control = boosterBallParents.GetChild(i).GetComponent<BoosterAnimationControl>();
            if (control != null && control.IsExplosion)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 关卡结束，判定胜负
    /// </summary>
    void LevelOver()
    {
        GameManager.gameManager.GameOver = true;
        GameManager.gameManager.IsWin = InquireTarget();
        UITitleManger._StopClick.SetActive(true);
        //有红包打开时，由红包关闭时判定
        if (GameManager.gameManager.ExistRedPaperNum > 0)
        {
            return;
        }
        if (GameManager.gameManager.IsWin)
        {
            titleManger.GameIsWin();
            eliminate.StartCoroutine(eliminate.ClearPropsBall());
        }
        else
        {
            titleManger.GameFail();
            UITitleManger._GameFailPanel.SetActive(true);
        }
    }
}
