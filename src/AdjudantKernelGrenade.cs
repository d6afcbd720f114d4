/*
 * Drives a thrown grenade. On Start it reads the player's position once, waits 0.5 s, then moves
 * in a straight line toward that point until the Animator's GrenadeExplose bool turns true through
 * ActiveExplosion. It then turns on the explosion object, waits for the child particle system to
 * stop plus 0.5 s, and destroys itself.
 */
using System.Collections;
using UnityEngine;

public class AdjudantKernelGrenade : MonoBehaviour
{
    private float miChemin;
    private float hauteurGrenade;
    private Vector3 destinationAtterissage;

    [SerializeField]
    private GameObject explosion;

    /// <summary>
    /// Units per second. MoveTowards never overshoots, so the grenade stops at the landing point if
    /// it arrives before exploding.
    /// </summary>
    [SerializeField]
    private float vitesse = 180.5f;


    private Animator animator;

    [SerializeField]
    private AnimationClip reference;

    private ParticleSystem effetExplosion;

    //Calcul pour lancer la grenade de Kernel sur le joueur, sans que ça soit de l'homing.
    //Elle touchera à l'endroit où Alex était.
    private IEnumerator GrenadeJettee()
    {
        animator.SetTrigger("GrenadeJette");
        // Only ActiveExplosion sets this bool, so the grenade keeps flying or resting until it is
        // called.
        while (animator.GetBool("GrenadeExplose") == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, destinationAtterissage, vitesse * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        StartCoroutine(GrenadeExplose());
    }
    private IEnumerator GrenadeExplose()
    {
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(vitesse, transform.position, transform));
        explosion.SetActive(true);
        // Polls the first ParticleSystem found in children in Start, including inactive ones.
        while (effetExplosion.isPlaying == true)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
    public void ActiveExplosion()
    {
        animator.SetBool("GrenadeExplose", true);
    }
    private IEnumerator Start()
    {
        effetExplosion = GetComponentInChildren<ParticleSystem>(true);
        animator = GetComponent<Animator>();
        // The target is read before the 0.5 s delay, so later player movement does not change it.
        destinationAtterissage = ProjectDreamGeneral.TransformAlex().position;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GrenadeJettee());
    }
}
