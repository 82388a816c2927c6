/*
 * Exposes R3, which writes 3 to the Unity console log.
 */
using UnityEngine;

public class Test3 : MonoBehaviour
{
    public void R3() {
        Debug.Log(3);
    }
}
