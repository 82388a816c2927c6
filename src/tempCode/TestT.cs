/*
 * Declares an empty component with no fields or behavior of its own.
 */
using UnityEngine;

public class TestT : MonoBehaviour
{
}
