/*
 * Distance helpers for points in the XY plane; the z component is ignored.
 */
using UnityEngine;

public static class Llibrary
{
    public static float CalculateInterval(Vector3 A, Vector3 B) {
        return Mathf.Sqrt(Mathf.Pow((A.x - B.x), 2) + Mathf.Pow((A.y - B.y), 2));
    }

    /// <summary>
    /// The comparison is strict, so a distance exactly equal to targetDis returns false.
    /// </summary>
    public static bool CompareDis(Vector3 A, Vector3 B , float targetDis) {
        if (CalculateInterval(A , B) < targetDis) {
            return true;
        }
        return false;
    }
}
