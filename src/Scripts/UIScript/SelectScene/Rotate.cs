/*
 * Spins the object about Vector3.back at speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        transform.Rotate(Vector3.back * speed * Time.deltaTime);
    }
}
