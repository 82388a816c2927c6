/*
 * Moves each rope under the first child by the offset between the current and standard camera
 * size, so ropes keep their place relative to the view.
 */
using UnityEngine;

public class LineSet : MonoBehaviour {

    public void InitialPos()
    {
        if (transform.childCount == 0)
        {
            return;
        }

        GameObject lineGroup = transform.GetChild(0).gameObject;

        for (int i = 0; i < lineGroup.transform.childCount; i++)
        {
            GameObject line = lineGroup.transform.GetChild(i).gameObject;

            Vector3 pos = line.transform.position;

            // E.g. an offset of 0.83 from a 7.5 camera size puts each rope 0.83 units lower than
            // in the prefab.
            pos.y -=( PrefabInfo._comparisonDifference ) ;
            line.transform.position = pos;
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
