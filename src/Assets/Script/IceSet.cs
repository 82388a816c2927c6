/*
 * Re-aligns the ice pieces under the first child to the current camera size by shifting each one
 * by PrefabInfo._comparisonDifference.
 */
using UnityEngine;

public class IceSet : MonoBehaviour {


    public void InitialPos()
    {
        if (transform.childCount == 0)
        {
            return;
        }

        GameObject iceGroup = transform.GetChild(0).gameObject;

        for (int i = 0; i < iceGroup.transform.childCount; i++)
        {
            GameObject ice = iceGroup.transform.GetChild(i).gameObject;

            Vector3 pos = ice.transform.position;

            // A positive offset (camera larger than 6.67) lowers the ice; a negative one raises it
            // by the same amount.
            pos.y -= (PrefabInfo._comparisonDifference );
            ice.transform.position = pos;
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
