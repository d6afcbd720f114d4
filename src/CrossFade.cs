/*
 * Plays named fade-in and fade-out clips on this object's Animation component.
 */
using UnityEngine;

public class CrossFade : MonoBehaviour
{
    private Animation anim;

    public void FadeIn() => anim.Play("CrossFadeIn");
    public void FadeOut() => anim.Play("CrossFadeOut");

    /// <summary>
    /// Caching here means FadeIn and FadeOut need Awake to run first.
    /// </summary>
    void Awake()
    {
        anim = GetComponent<Animation>();
    }
}
