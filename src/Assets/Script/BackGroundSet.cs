/*
 * Sizes and places three thin edge colliders (top, left and right children) to fit the camera's
 * visible area. It reads the view width and height from CameraInfo, so
 * CameraSet.CalculateViewScreen must have filled those values first.
 */
using UnityEngine;

public class BackGroundSet : MonoBehaviour
{
    public void SetMarginCollider()
    {

        GameObject _colliderTop = transform.Find("collider_top").gameObject;
        GameObject _colliderLeft = transform.Find("collider_left").gameObject;
        GameObject _ColliderRight = transform.Find("collider_right").gameObject;

        Debug.Log("CameraInfo._viewScreenWidth>>>" + CameraInfo._viewScreenWidth);
        Debug.Log("CameraInfo._viewScreenHeight>>>" + CameraInfo._viewScreenHeight);


        // The horizontal bar spans the full view width and is 0.05 thick.
        Vector3 _scale;
        _scale.x = CameraInfo._viewScreenWidth;
        _scale.y = _scale.z = 0.05f;
        _colliderTop.transform.localScale = _scale;

        Vector3 _pos;
        // The position is half the view height, negated: a height of 13.34 puts this collider at y
        // = -6.67.
        _pos.y = CameraInfo._viewScreenHeight / 2 * -1;
        _pos.x = _pos.z = 0;
        _colliderTop.transform.position = _pos;

        _scale.x = _scale.z = 0.05f;
        _scale.y = CameraInfo._viewScreenHeight;
        _colliderLeft.transform.localScale = _ColliderRight.transform.localScale = _scale;
        _pos.y = _pos.z = 0;
        // The side walls sit at plus and minus half the width, e.g. ±3.75 for a view 7.5 units
        // wide.
        _pos.x = CameraInfo._viewScreenWidth / 2 * -1;
        _colliderLeft.transform.position = _pos;
        _pos.x = CameraInfo._viewScreenWidth / 2;
        _ColliderRight.transform.position = _pos;

    }
}
