/*
 * Controls one extra in the Intervale12Scene2 crowd. Setting Panique to true starts a coroutine
 * that picks a new random target every 0.25 to 0.5 s, while FixedUpdate walks toward the current
 * target at 6.5 units per second and picks another on arrival. Setting it false stops both and
 * turns the sprite to face Derriere. TelephoneTendu and TelephonePris only raise the matching
 * flags on the linked scene.
 */
using System.Collections;
using UnityEngine;

public class Intervale12Scene2Surplus : MonoBehaviour
{
    private bool panique;
    private Vector3 destination, positionOrigine;
    private Animator animator;
    [SerializeField] private Intervale12Scene2 intervale12Scene2;

    // Gestion PANIQUE
    public IEnumerator MoussTiquePanique()
    {
        while (panique)
        {
            yield return new WaitForSeconds(Random.Range(0.25f, 0.5f));

            if (panique)
            {
                destination = new(Random.Range(-7, 6), transform.position.y, Random.Range(0f, -6.5f));
            }
        }
    }

    public IEnumerator ReplacementOrigine()
    {
        // Home is the position recorded in Start; the extra turns to face Derriere once it gets
        // there.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6.5f, positionOrigine, transform));

        while (!ProjectDreamGeneral.DistanceCinematique(transform, positionOrigine, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, animator);
    }

    public void TelephoneTendu()
    {
        intervale12Scene2.TelephoneTendu = true;
    }

    public void TelephonePris()
    {
        intervale12Scene2.TelephonePris = true;
    }

    // Object INITIALISATION
    public bool Panique
    {
        get
        {
            return panique;
        }
        set
        {
            // Random.Range with int bounds excludes the maximum, so x is a whole number from -7 to
            // 5; z is a float between -6.5 and 0; y stays at the current height.
            destination = new(Random.Range(-7, 6), transform.position.y, Random.Range(0f, -6.5f));
            panique = value;
            animator.SetBool("Panique", panique);

            if (panique)
            {
                StartCoroutine(MoussTiquePanique());
            }
            else
            {
                ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, animator);
            }
        }
    }

    private void Start()
    {
        TryGetComponent<Animator>(out animator);
        positionOrigine = transform.position;
    }

    private void FixedUpdate()
    {
        if (panique)
        {
            if (!ProjectDreamGeneral.DistanceCinematique(transform, destination, 0.1f))
            {
                ProjectDreamGeneral.RegardSpriteCinematique(transform.position, destination, animator);
                // With a 0.02 s fixed step this advances 0.13 units per physics step.
                transform.position = Vector3.MoveTowards(transform.position, destination, 6.5f * Time.fixedDeltaTime);
            }
            else
                destination = new(Random.Range(-7, 6), transform.position.y, Random.Range(0f, -6.5f));
        }
    }
}
