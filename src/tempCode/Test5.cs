/*
 * Exposes R5, which writes 5 to the Unity console log.
 */
using UnityEngine;

public class Test5 : MonoBehaviour
{
    public void R5()
    {
        Debug.Log(5);
    }
}
