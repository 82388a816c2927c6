/*
 * Moves each crash object under the first child vertically by the camera-size offset that
 * CameraSet stores in PrefabInfo; if there is no child, nothing happens.
 */
using UnityEngine;

public class CrashSet : MonoBehaviour
{

    public void InitialPos()
    {
        if (transform.childCount == 0)
        {
            return;
        }

        GameObject crashGroup = transform.GetChild(0).gameObject;

        for (int i = 0; i < crashGroup.transform.childCount; i++)
        {
            GameObject crash = crashGroup.transform.GetChild(i).gameObject;

            Vector3 pos = crash.transform.position;

            // Subtracting the offset keeps objects at the same place relative to the view, e.g. a
            // 0.83 offset lowers each by 0.83.
            pos.y -= (PrefabInfo._comparisonDifference );
            crash.transform.position = pos;
        }

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



}
