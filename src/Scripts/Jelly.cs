/*
 * Fires the child Animator's Bounce trigger when a body with a Rigidbody2D hits this object with a
 * velocity component of about 0.5 or more on either axis.
 */
using UnityEngine;

public class Jelly : MonoBehaviour
{
    public Target target;
    Animator animator;
    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Rigidbody2D target = collision.gameObject.GetComponent<Rigidbody2D>();
        if (target != null)
        {
            if (Mathf.Abs(target.velocity.x) > 0.5f || Mathf.Abs(target.velocity.y) >= 0.5f)
            {
                animator.SetTrigger("Bounce");
            }
        }
    }
}
