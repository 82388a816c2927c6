/*
 * Runs the layout pass for a level: it builds the edge colliders, then shifts the crash, ice,
 * cloud, stone and rope groups by the camera offset, finding each one by a fixed sibling name.
 */
using UnityEngine;

public class PrefabSet : MonoBehaviour
{


    public void InitialPostion()
    {

        //地板的放置要放在碰撞墙初始化的前面

 
        transform.parent.Find("ScenceGoods").Find("Bg").GetComponent<BackGroundSet>().SetMarginCollider();

        // These calls rely on CameraInfo and PrefabInfo._comparisonDifference already being set by
        // CameraSet. A missing child name makes Find return null, and the chained call then
        // throws.
        transform.parent.Find("ScenceGoods").Find("Crash").GetComponent<CrashSet>().InitialPos();

        transform.parent.Find("ActiveBarriers").Find("IceGroup").GetComponent<IceSet>().InitialPos();

        transform.parent.Find("ActiveBarriers").Find("CloudGroup").GetComponent<CloudSet>().InitialPos();

        transform.parent.Find("ActiveBarriers").Find("StoneGroup").GetComponent<StoneSet>().InitialPos();

        transform.parent.Find("ActiveBarriers").Find("Line").GetComponent<LineSet>().InitialPos();

    }
 
 
}
