using UnityEngine;

public class UINexrLevel : MonoBehaviour
{
}
