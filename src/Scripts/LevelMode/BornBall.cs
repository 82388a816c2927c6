/*
 * Spawns the level's balls and obstacles above the board and gathers hand-placed balls under the
 * right parents. GameBegin caches the lock-ball group and moves the children of Ball and LockBall
 * into BallParents and that group. StartBornBall and RestartGenerBall both call BronColorBall, the
 * first with totalBallNum and the second with the count set through OverGenCout. Each spawned
 * item's type is a weighted pick from ballTypeInScene and ballTypeProportion, and it goes under
 * the parent for its kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class BornBall : MonoBehaviour
{
    /// <summary>
    /// When set, BronColorBall returns at once, so neither start nor restart spawns anything and
    /// BallParents and BoosterBallParents stay unset.
    /// </summary>
    public bool disableBornBall;
    public int totalBallNum;
    public int TotalBallNum
    {
        get
        {
            return totalBallNum;
        }
    }
    public Target[] ballTypeInScene;
    /// <summary>
    /// Weights matching ballTypeInScene index for index, summed as a running total; a draw above
    /// their sum falls back to Ball_Blue.
    /// </summary>
    public float[] ballTypeProportion;
    LevelManger level;
    List<GameObject> _colorBall;
    List<GameObject> _boosterBall;
    //球生成的父节点
    GameObject _parentNode;
    //球的父节点，カラーボール
    GameObject ballParents;
    //カラーボール
    public GameObject BallParents
    {
        get
        {
            return ballParents;
        }
    }
    //ブースターセットのボール
    GameObject boosterBallParents;
    public GameObject BoosterBallParents
    {
        get
        {
            return boosterBallParents;
        }
    }
    /// <summary>
    /// Ball count for RestartGenerBall, settable only from outside.
    /// </summary>
    int overGenCout;
    public int OverGenCout
    {
        set
        {
            overGenCout = value;
        }
    }

    Transform _IceGroup;
    Transform _StoneGroup;
    Transform _LockBallGroup;
    private void Awake()
    {
        _IceGroup = transform.Find("ActiveBarriers").Find("IceGroup");
        _StoneGroup = transform.Find("ActiveBarriers").Find("StoneGroup");
        // Awake throws if no object tagged UI exists, since the lookup result is used directly.
        level = GameObject.FindGameObjectWithTag("UI").GetComponent<LevelManger>();
    }
    /// <summary>
    /// 生成球
    /// </summary>
    /// <param name="ballNumber">生成球的数量</param>
    public void BronColorBall(int ballNumber)
    {
        if (disableBornBall)
        {
            return;
        }
        _parentNode = transform.gameObject;
        ballParents = _parentNode.transform.Find("BallParents").gameObject;
        boosterBallParents = _parentNode.transform.Find("BoosterBallParents").gameObject;
        // Two items per row: i 0 and 1 sit at y 7.5, i 2 and 3 at 8.1, and i 5 at 8.7, each at a
        // random x between -1.2 and 1.2.
        for (int i = 0; i < ballNumber; i++)
        {
            Vector3 _pos = new Vector3(0, 0, 0);
            _pos.x = Random.Range(-1.2f, 1.2f);
            int row = i / 2;
            _pos.y = 7.5f + row * 0.6f;
            _pos.z = -9f;
            // With weights 0.5, 0.3, 0.2 and a draw of 0.65, the running total is 0.5, which
            // fails, then 0.8, which passes, so ballTypeInScene[1] is used.
            float random = Random.Range(0f, 1f);
            float temp = 0f;
            Target ballType = Target.Ball_Blue;
            for (int j = 0; j < ballTypeProportion.Length; j++)
            {
                temp += ballTypeProportion[j];
                if (random <= temp)
                {
                    ballType = ballTypeInScene[j];
                    break;
                }
            }
            GameObject obj = null;
            switch (ballType)
            {
                case Target.Ball_Blue:
                case Target.Ball_Green:
                case Target.Ball_Pink:
                case Target.Ball_Purple:
                case Target.Ball_Red:
                case Target.Ball_Yellow:
                    // Colour and lock ball prefabs are loaded by the enum value's name under
                    // Prefab/Ball.
                    obj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Ball/" + ballType), ballParents.transform);
                    break;
                case Target.Stone:
                    obj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/BlockRockRig"), _StoneGroup);
                    obj.GetComponent<Obstacles>().NeedBorn = true;
                    break;
                case Target.IceBlock:
                    obj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/BlockGlassRig"), _IceGroup);
                    obj.GetComponent<Obstacles>().NeedBorn = true;
                    break;
                case Target.Egg:
                    // Eggs get no parent and land at the scene root.
                    obj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Character/Egg"));
                    break;
                case Target.Lock_Blue:
                case Target.Lock_Green:
                case Target.Lock_Pink:
                case Target.Lock_Purple:
                case Target.Lock_Red:
                case Target.Lock_Yellow:
                    obj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Ball/" + ballType), _LockBallGroup);
                    break;
                default:
                    break;

            }

            // World position is set after parenting, so the parent's transform does not shift the
            // spawn point.
            obj.transform.position = _pos;
        }
    }

    public void GameBegin()
    {
        // _LockBallGroup is only assigned here, so lock balls spawned before GameBegin get no
        // parent.
        _LockBallGroup = transform.Find("LockBallGroup");
        MoveBall();
    }
    public void MoveBall()
    {
        Transform ball = transform.Find("Ball");
        if (ball != null)
        {
            // Children are copied into a list first because SetParent removes each one from ball,
            // which would shift the indices mid-loop.
            List<Transform> tempBall = new List<Transform>();
            for (int i = 0; i < ball.childCount; i++)
            {
                tempBall.Add(ball.GetChild(i));
            }
            // BallParents is found by name here because the field is only filled once
            // BronColorBall runs.
            Transform ballParents = transform.Find("BallParents");
            if (ballParents != null)
            {
                for (int i = 0; i < tempBall.Count; i++)
                {
                    tempBall[i].SetParent(ballParents);
                }
            }
        }
        Transform lockBall = transform.Find("LockBall");
        if (lockBall != null)
        {
            List<Transform> tempLock = new List<Transform>();
            for (int i = 0; i < lockBall.childCount; i++)
            {
                tempLock.Add(lockBall.GetChild(i));
            }
            // Without a lock group the hand-placed lock balls stay under LockBall.
            if (_LockBallGroup != null)
            {
                for (int i = 0; i < tempLock.Count; i++)
                {
                    tempLock[i].SetParent(_LockBallGroup);
                }
            }
        }
    }
    public void StartBornBall()
    {
        BronColorBall(totalBallNum);
    }
    public void RestartGenerBall()
    {
        BronColorBall(overGenCout);
    }
}
