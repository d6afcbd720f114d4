/*
 * Plays the ghost's move sound and particles when it appears or vanishes, and holds the finished
 * flag that ActiveAnimationFinie sets and that Punkghost reads and resets between animations.
 */
using UnityEngine;

public class PunkghostAnimation : MonoBehaviour
{
    private bool animationFinie;

    [SerializeField] private ParticleSystem disparition, apparition;
    [SerializeField] private AudioClip audioMouvement;

    public void ActiveAnimationFinie()
    {
        animationFinie = true;
    }

    public bool AnimationFinie { get => animationFinie; set => animationFinie = value; }

    public void Disparition()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, audioMouvement);
        apparition.Play();
        disparition.Play();
    }

    public void Apparition()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, audioMouvement);
        apparition.Play();
    }
}
