/*
 * Drives a booster's Spine animations and schedules its elimination through a list of Timer
 * objects that Update advances every frame. Start reads each animation's duration once, so the
 * streak and trigger paths can wait for exactly one animation before EliminateShow runs.
 * EliminateShow spawns a pooled effect and plays an attack animation; 0.2 s later it hands the
 * object to the UI's Eliminate.BoosterEliminate. Merge, streak and trigger first clear TimerGroup,
 * which drops the idle timer added when the booster was created.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class BoosterAnimationControl : MonoBehaviour
{
    bool isRedBag;

    /// <summary>
    /// EliminateShow uses this as an index into BoosterAnimationInfo.AttackAnimation, so it must
    /// stay within that array's bounds.
    /// </summary>
    int _scaleNum = 1;
    bool isExplosion;
    public bool isMerge = false;
    public bool isCreat = false;

    public Target propTarget;

    GameObject animationObject;
    SkeletonAnimation skeletonAnimation;
    Spine.AnimationState spineAnimationState;


    [HideInInspector]
    public List<Timer> TimerGroup = new List<Timer>();

    /// <summary>
    /// These run parallel to the StreakAnimation and TriggerAnimation name arrays. An entry stays 0
    /// when the skeleton has no animation of that name.
    /// </summary>
    float[] _streakTime = new float[BoosterAnimationInfo.StreakAnimation.Length];
    float[] _triggerTime = new float[BoosterAnimationInfo.TriggerAnimation.Length];

    public bool IsExplosion
    {
        get { return isExplosion; }
        set { isExplosion = value; }
    }

    public int ScaleNum
    {
        get { return _scaleNum; }
        set { _scaleNum = value; }
    }

    public bool IsRedBag
    {
        get { return isRedBag; }
        set
        {
            isRedBag = value;
            if (isRedBag)
            {
                // The attachment is swapped only when the value is set to true; setting false
                // leaves the current attachment in place.
                transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.SetAttachment("Cothes", "Cothes");
            }
        }
    }

    // Use this for initialization
    void Start()
    {

        GetMyself();
        GetMotionTime();
    }

    // Update is called once per frame
    void Update()
    {

        ExecuteTimer();
    }

    public void ExecuteTimer()
    {

        // Paused timers stay in the list but are skipped; this loop removes nothing.
        for (int i = 0; i < TimerGroup.Count; i++)
        {
            Timer timer = TimerGroup[i];

            if (!timer.IsPause)
            {
                timer.Update();
            }
        }



    }






    /// <summary>
    /// Caches the first child's SkeletonAnimation and its state. The Be...Motion methods call this
    /// again, so they work even when they run before Start.
    /// </summary>
    public void GetMyself()
    {
        animationObject = transform.GetChild(0).gameObject;
        skeletonAnimation = animationObject.GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
    }

    /// <summary>
    /// Must run after GetMyself, because it reads skeletonAnimation.
    /// </summary>
    public void GetMotionTime()
    {
        for (int i = 0; i < BoosterAnimationInfo.StreakAnimation.Length; i++)
        {
            Spine.Animation ani = skeletonAnimation.skeleton.Data.FindAnimation(BoosterAnimationInfo.StreakAnimation[i]);
            if (ani != null)
            {
                _streakTime[i] = ani.Duration;
            }
        }

        for (int i = 0; i < BoosterAnimationInfo.TriggerAnimation.Length; i++)
        {
            Spine.Animation ani = skeletonAnimation.skeleton.Data.FindAnimation(BoosterAnimationInfo.TriggerAnimation[i]);
            if (ani != null)
            {
                _triggerTime[i] = ani.Duration;
            }
        }
    }


    //******************计时器功能**************************
    /// <summary>
    /// 定时执行一组动画，子物体需要放在index = 0的位置上
    /// </summary>
    /// <param name="child">定时控制的物体</param>
    /// <param name="intervalTime">执行动画的间隔时间</param>
    /// <param name="animationGroup">动画组</param>
    /// <param name="times">执行次数</param>
    public void AddActiveTimer(GameObject child, float intervalTime, string[] animationGroup, int times = 1)
    {
        Timer.FloatTime countime = new Timer.FloatTime();
        countime.value = intervalTime;

        Timer timer = new Timer();
        timer.EventHandle += delegate ()
        {

            ShowMotionRandom(animationGroup);

        };
        timer.Times = times;
        timer.Loop = true;
        timer.UpdateTime = countime;
        TimerGroup.Add(timer);
    }
    //********************************************************

    /// <summary>
    /// 显示随机动画
    /// </summary>
    /// <param name="animationGroup">动画组</param>
    /// <param name="isLoop">是否循环</param>
    public float ShowMotionRandom(string[] animationGroup, bool isLoop = false, int index = 0)
    {
        // With int bounds, Random.Range excludes the maximum, so num runs from 0 to Length - 1. An
        // empty group fails when it is indexed.
        int num = Random.Range(0, animationGroup.Length);
        spineAnimationState.SetAnimation(index, animationGroup[num], isLoop);
        // The arrays are compared by reference, so a duration comes back only when the exact
        // static array is passed. For example, StreakAnimation with num 2 returns _streakTime[2];
        // any other group returns 0.
        if (animationGroup == BoosterAnimationInfo.StreakAnimation)
        {
            return _streakTime[num];
        }
        else if (animationGroup == BoosterAnimationInfo.TriggerAnimation)
        {
            return _triggerTime[num];
        }

        return 0;

    }

    public void ShowMotionAppoint(string[] animationGroup, int appointIndex, bool isLoop = false)
    {
        spineAnimationState.SetAnimation(0, animationGroup[appointIndex], isLoop);

    }


    /// <summary>
    /// A one-shot timer that runs EliminateShow after intervalTime. The streak and trigger paths
    /// pass the chosen animation's duration here.
    /// </summary>
    public void AddEliminateEffectTimer(float intervalTime)
    {
        Timer.FloatTime countime = new Timer.FloatTime();
        countime.value = intervalTime;

        Timer timer = new Timer();
        timer.EventHandle += delegate ()
        {

            EliminateShow();

        };
        timer.Times = 1;
        timer.UpdateTime = countime;
        TimerGroup.Add(timer);
    }



    public void EliminateShow()
    {
        string effectPath = string.Empty;
        switch (propTarget)
        {
            case Target.Prop_Red:
                effectPath = "Effect/BoReClear";
                break;
            case Target.Prop_Yellow:
                effectPath = "Effect/BoYeClear";
                break;
            case Target.Prop_Purple:
                effectPath = "Effect/BoPurClear";
                break;
            default:
                break;
        }

        // Spawns the clear effect from the pool at this booster's position.
        PoolManager.Instance.GetObj(effectPath).transform.position = transform.position;

        // ScaleNum picks the attack animation, e.g. ScaleNum 2 plays AttackAnimation[2].
        ShowMotionAppoint(BoosterAnimationInfo.AttackAnimation, this._scaleNum, false);

        //消除特效延时播放
        AddEliminateTimer(0.2f);
    }

    public void AddEliminateTimer(float intervalTime)
    {
        Timer.FloatTime countime = new Timer.FloatTime();
        countime.value = intervalTime;

        Timer timer = new Timer();
        timer.EventHandle += delegate ()
        {
            // The object tagged UI is looked up when the timer fires, and this booster is passed
            // to its Eliminate component.
            GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>().BoosterEliminate(this.gameObject);
        };
        timer.Times = 1;
        timer.UpdateTime = countime;
        TimerGroup.Add(timer);
    }

    public void InitFaceCreat()
    {

        // Schedules idle animations on a 4 second interval. The timer stays in TimerGroup until
        // one of the Clear calls below removes it.
        AddActiveTimer(animationObject, 4f, BoosterAnimationInfo.ActiveAnimation);

    }




    //进行合并爱心动画

    public void MergeMotion()
    {
        GetMyself();
        // Clearing drops the idle timer, so it cannot replace the merge animation on track 0.
        TimerGroup.Clear();
        ShowMotionRandom(BoosterAnimationInfo.MergeAnimation);


    }



    //第一次创建宝石播放DJ出现的动画
    public void BeCreatMotion()
    {
        GetMyself();
        ShowMotionRandom(BoosterAnimationInfo.CreatAnimation);
        InitFaceCreat();
    }

    //触发动画 需要播放完成后爆炸
    public void BeStreakMotion()
    {
        GetMyself();
        TimerGroup.Clear();
        // The returned duration delays EliminateShow until the streak animation has finished. A
        // name missing from the skeleton gives a 0 delay.
        float _time = ShowMotionRandom(BoosterAnimationInfo.StreakAnimation);
        AddEliminateEffectTimer(_time);

    }


    public void BeTriggerMotion()
    {
        GetMyself();
        TimerGroup.Clear();
        float _time = ShowMotionRandom(BoosterAnimationInfo.TriggerAnimation);
        AddEliminateEffectTimer(_time);
    }



}
