/*
 * On start, creates the boosters listed in the Inspector through the UI's
 * Eliminate.CreatBoosterByHand, loading each prefab from Resources according to its type.
 */
using UnityEngine;

public class PutBoosterByHand : MonoBehaviour {

    //*********记录用--玩家一定要看得懂******************
    public enum PropType
    {
        BoosterRed,
        BoosterChuck,
        BoosterBomb,
    }
    //*************************************************
    [Tooltip("设置道具球类型")]
    public PropType[] propType;
    /// <summary>
    /// pos and scale are read at the same index as propType, so both need at least as many entries.
    /// </summary>
    [Tooltip("设置道具球位置")]
    public Vector3[] pos;
    [Tooltip("设置道具球大小0或1或2，0最小，2最大")]
    public int[] scale;

    private void Start()
    {
        Eliminate eliminate = GameObject.FindGameObjectWithTag("UI").GetComponent<Eliminate>();

        // Each element makes one call. For example, propType {BoosterBomb}, scale {2} and pos
        // {(0,1,0)} pass the bomb prefab with scale 2 and position (0,1,0).
        for (int i = 0; i < this.propType.Length; i++)
        {
            switch (this.propType[i])
            {

                case PropType.BoosterRed:


                     eliminate.CreatBoosterByHand(Resources.Load<GameObject>("Prefab/Props/BoosterRed"), this.scale[i], this.pos[i]);
                    break;
                case PropType.BoosterChuck:

                     eliminate.CreatBoosterByHand(Resources.Load<GameObject>("Prefab/Props/BoosterChuck"), this.scale[i], this.pos[i]);
                    break;
                case PropType.BoosterBomb:

                     eliminate.CreatBoosterByHand(Resources.Load<GameObject>("Prefab/Props/BoosterBomb"), this.scale[i], this.pos[i]);
                    break;
                default:
                    break;
            }
            
        }
    }

}
