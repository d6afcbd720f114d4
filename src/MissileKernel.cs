/*
 * Drives a missile aimed at the player's position read in Start, where its shadow is detached and
 * left to mark the impact point. On the first FixedUpdate, Deroulement sets activeDeplacement
 * before its first yield, so it starts once. It follows a DeplacementCourbe path and, within 0.1
 * units of the target, removes the shadow, hides the sprite and plays the explosion. It destroys
 * itself 0.25 s after the particles stop.
 */
using System.Collections;
using UnityEngine;

public class MissileKernel : MonoBehaviour
{
    private bool activeDeplacement;
    private Vector3 destination;

    [SerializeField]
    private GameObject explosion;

    [SerializeField]
    private GameObject ombre;

    [SerializeField]
    private float vitesse = 3;

    private SpriteRenderer sprite;
    private ParticleSystem effetExplosion;

    private IEnumerator Deroulement()
    {
        activeDeplacement = true;

        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesse, 5, transform.position, destination, 0.5f, true));

        while (ProjectDreamGeneral.Distance(transform, destination, 0.1f) == false)
        {
            yield return null;
        }
        ombre.transform.parent = transform;
        Destroy(ombre);
        sprite.enabled = false;
        explosion.SetActive(true);
        // Polls the ParticleSystem taken from the explosion object in Start.
        while (effetExplosion.isPlaying == true)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
    void Start()
    {
        destination = ProjectDreamGeneral.TransformAlex().position;
        sprite = GetComponent<SpriteRenderer>();
        effetExplosion = explosion.GetComponent<ParticleSystem>();
        ombre.SetActive(true);
        // Unparenting keeps the shadow fixed at the destination while the missile moves.
        ombre.transform.parent = null;
        ombre.transform.position = destination;
    }

    void FixedUpdate()
    {
        if(activeDeplacement == false)
        {
            StartCoroutine(Deroulement());
        }
    }
}
