/*
 * Sets this fairy Animator's Y to -1 and a random FeeID from 0 to 8, then removes this component.
 */
using UnityEngine;

public class IntroScene2Fees : MonoBehaviour
{

    private void Awake()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetFloat("Y", -1f);
        animator.SetInteger("FeeID", Random.Range(0, 9));
        Destroy(this);
    }
}
