/*
 * Shifts every cloud under the first child by PrefabInfo._comparisonDifference, so layouts built
 * for the standard camera size line up on the current screen.
 */
using UnityEngine;

public class CloudSet : MonoBehaviour {

    public void InitialPos()
    {
        if (transform.childCount == 0)
        {

            return;
        }

        GameObject cloudGroup = transform.GetChild(0).gameObject;

        for (int i = 0; i < cloudGroup.transform.childCount; i++)
        {
            GameObject cloud = cloudGroup.transform.GetChild(i).gameObject;

            Vector3 pos = cloud.transform.position;

            // A camera size of 7.5 gives a difference of 0.83, so each cloud moves 0.83 units
            // lower; a size below 6.67 moves them up.
            pos.y -=( PrefabInfo._comparisonDifference );
            cloud.transform.position = pos;
        }

    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		


	}
}
