/*
 * Holds two private hooks: one hides hopDrop, and the other raises Fini, which nothing here
 * resets.
 */
using UnityEngine;

public class IntroScene2TrydomsAnimation : MonoBehaviour
{
    private bool fini;

    [SerializeField]
    private GameObject hopDrop;

    public bool Fini { get { return fini; } }

    private void DesactiveHopDrop()
    {
        hopDrop.SetActive(false);
    }

    private void AnimationFinie()
    {
        fini = true;
    }
}
