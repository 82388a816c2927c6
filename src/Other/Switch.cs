/*
 * Eases the object toward a target set by SetPos, moving 30% of the remaining distance each frame.
 * Within 0.2 units it snaps to the target and disables itself until the next SetPos call
 * re-enables it.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    private bool start;
    private Vector3 tar;
    public void SetPos(Vector3 pos) {
        Debug.LogError(1111);
        tar = pos;
        enabled = true;
        start = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (start) {
            transform.position = Vector3.Lerp(transform.position , tar , 0.3f);
            if (Vector3.Distance(transform.position , tar) <=0.2f) {
                transform.position =tar;
                start = false;
                enabled = false;
            }
        }
    }
}
