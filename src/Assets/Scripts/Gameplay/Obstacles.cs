/*
 * Marks an obstacle with a flag that other code sets and reads through NeedBorn.
 */
using UnityEngine;

/// <summary>
/// 障碍物（冰块、石头）
/// </summary>
public class Obstacles : MonoBehaviour
{
    //是否由生成小球时生成：消除后要补生成一个小球
    private bool needBorn;

    public bool NeedBorn
    {
        get { return needBorn; }
        set { needBorn = value; }
    }
}
