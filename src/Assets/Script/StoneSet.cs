/*
 * Shifts every stone under the first child by PrefabInfo._comparisonDifference, matching the
 * prefab layout to the current camera size.
 */
using UnityEngine;

public class StoneSet : MonoBehaviour
{


    public void InitialPos()
    {
        if (transform.childCount == 0)
        {
            return;
        }

        GameObject stoneGroup = transform.GetChild(0).gameObject;

        for (int i = 0; i < stoneGroup.transform.childCount; i++)
        {
            GameObject stone = stoneGroup.transform.GetChild(i).gameObject;

            Vector3 pos = stone.transform.position;

            // A camera size of 6.67 gives an offset of 0 and leaves the stones exactly where the
            // prefab placed them.
            pos.y -= (PrefabInfo._comparisonDifference );
            stone.transform.position = pos;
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
