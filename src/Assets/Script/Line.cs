/*
 * Controls a rope held by a locked pig. Objects whose tag matches target are sent to the pig
 * through UITitleManger.MoveToUp, and UpdateLockNum counts the lock down. At zero, the pig plays
 * its unlock animation, the rope's colliders and joint are disabled, and the rope is destroyed. An
 * unlock can also schedule a red-paper reward when the level and win-count conditions hold.
 */
using Spine.Unity;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Line : MonoBehaviour
{

    UITitleManger titleManger;
    private Transform _LockPig;
    private Canvas canvas;
    //小猪剪绳子数字锁
    private Text _TargetTe;
    /// <summary>
    /// Set once the count reaches zero; after that, Condition and UpdateLockNum do nothing.
    /// </summary>
    bool unlock;
    public Target target;
    /// <summary>
    /// Hits still needed before the lock opens; _TargetTe shows this number.
    /// </summary>
    public int ropeLockNum = 0;
    List<BoxCollider2D> lineGroup = new List<BoxCollider2D>();
    SkeletonAnimation skeletonAnimation;

    AudioClip lockCountReduce;//锁数减少音效
    AudioClip lockBreak;//锁开音效

    FixedJoint2D lineEnd;

    enum PigState
    {
        Collect,
        Idle,
        IdleActivity1,
        IdleActivity2,
        Unlock
    }

    private void Awake()
    {
        _LockPig = transform.Find("line_LockPig/LockPig");
        canvas = _LockPig.Find("Canvas").GetComponent<Canvas>();
        _TargetTe = canvas.transform.Find("TargetTe").GetComponent<Text>();
        skeletonAnimation = _LockPig.GetComponent<SkeletonAnimation>();
        // The scene must contain an object tagged UI that carries UITitleManger.
        titleManger = GameObject.FindGameObjectWithTag("UI").GetComponent<UITitleManger>();
    }




    // Use this for initialization
    void Start()
    {
        canvas.worldCamera = Camera.main;
        //声音获取
        lockCountReduce = Resources.Load<AudioClip>("Audio/lock_counter_01");
        lockBreak = Resources.Load<AudioClip>("Audio/lock_break_02");

        _TargetTe.text = ropeLockNum.ToString();

        int childNum = transform.childCount;

        // GetComponentInChildren also checks this object itself; the first FixedJoint2D found is
        // the one BreakRope disables.
        lineEnd = GetComponentInChildren<FixedJoint2D>();

        // Only direct children are scanned for BoxCollider2D rope segments.
        for (int num = 0; num < childNum; num++)
        {

            BoxCollider2D box2D = transform.GetChild(num).GetComponent<BoxCollider2D>();

            if (box2D != null)
            {
                lineGroup.Add(box2D);
            }
        }

    }



    //符合要求开小猪锁
    public void Condition(Transform targetTag)
    {
        // The incoming object's tag must equal the Target enum name, e.g. target Prop_Red matches
        // the tag "Prop_Red".
        if (!unlock && targetTag.tag == target.ToString())
        {


            titleManger.MoveToUp(this, target, targetTag, _LockPig, targetTag.transform.rotation);



        }
    }

    /// <summary>
    /// 剪绳中 召回小猪锁 解锁
    /// </summary>
    public void UpdateLockNum()
    {
        if (!unlock)
        {
            // For example, starting at 2: the first call shows 1 and plays Collect, and the second
            // call reaches 0 and unlocks. A starting value of 0 unlocks on the first call.
            ropeLockNum--;

            GameManager.gameManager.PlaySound(lockCountReduce);



            if (ropeLockNum <= 0)
            {

                unlock = true;



                //当前关卡达到起始关卡，可以出红包

                if (GameData.gameData.CurrentLevel >= UITitleManger.startLevel && UITitleManger.winCount >= UITitleManger.step)
                {
                    // The win count restarts after each qualifying unlock, whether or not a red
                    // paper is shown.
                    UITitleManger.winCount = 0;

                    if (GameManager.gameManager.ExistRedPaperNum <= 0 && !GameManager.gameManager.GameOver)
                    {
                        GameManager.gameManager.ExistRedPaperNum += 1;
                        // The counter is raised now, so other unlocks within the 2.5 s window
                        // already see a red paper as existing.
                        Invoke("ShowRedBag", 2.5f);
                    }
                }


                // The unlock animation's length sets the BreakRope delay, so the rope breaks after
                // the pig's animation ends.
                float _time = skeletonAnimation.skeleton.Data.FindAnimation(PigState.Unlock.ToString()).Duration;


                skeletonAnimation.state.SetAnimation(0, PigState.Unlock.ToString(), false);
                //开锁音效
                GameManager.gameManager.PlaySound(lockBreak);

                //开锁特效
                PoolManager.Instance.GetObj("Effect/PigLock").transform.position = _LockPig.position;

                Invoke("BreakRope", _time);



                //隐藏数字
                _TargetTe.gameObject.SetActive(false);
            }
            else
            {
                skeletonAnimation.state.SetAnimation(0, PigState.Collect.ToString(), false);
                _TargetTe.text = ropeLockNum.ToString();


            }

        }
    }

    /// <summary>
    /// Adding a Rigidbody2D gives the pig physics; its collider, the end joint and every rope
    /// segment collider are then disabled, and the rope object is destroyed 2 s later.
    /// </summary>
    public void BreakRope()
    {
        //bing上物理组件，绳子就会断掉
        _LockPig.gameObject.AddComponent<Rigidbody2D>();


        _LockPig.GetComponent<BoxCollider2D>().enabled = false;
        lineEnd.enabled = false;

        for (int i = 0; i < lineGroup.Count; i++)
        {
            lineGroup[i].enabled = false;
        }

        Destroy(this.gameObject, 2.0f);
    }

    void ShowRedBag()
    {
        // If the count was pushed above 1 elsewhere, this call only takes back its own increment
        // and spawns nothing.
        if (GameManager.gameManager.ExistRedPaperNum > 1)
        {
            GameManager.gameManager.ExistRedPaperNum--;
            return;
        }


        // Spawns the red-paper prompt under the UI canvas in Playing mode.
        Instantiate(GameData.gameData.CaAndPrRedPaperGo, UITitleManger._Canvas).GetComponent<CaAndPrRedPaper>().SetRedPaperInfo(RedPaperUseType.Playing, "sl_hb_video");
    }


}
