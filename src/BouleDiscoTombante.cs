/*
 * Drops a disco ball onto the spot where Alex stood when it spawned. Start fixes that landing
 * point, puts the ball ten units above Alex and leaves its shadow at the landing point.
 * FixedUpdate then launches Deroulement, which moves the ball down, shatters it and removes it
 * once its particle burst has played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouleDiscoTombante : MonoBehaviour
{
    [SerializeField] float vitesse = 3;

    bool activeDeplacement;
    Vector3 destination;

    [SerializeField] AudioClip chuteBoule, eclat;
    [SerializeField] GameObject ombre;
    SpriteRenderer sprite;
    ParticleSystem explosion;

    IEnumerator Deroulement()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, chuteBoule);

        // This is set before the first yield, so FixedUpdate starts Deroulement only once.
        activeDeplacement = true;

        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(vitesse, destination, transform));

        while (!ProjectDreamGeneral.Distance(transform, destination, 0.1f))
            yield return null;

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, eclat);

        ombre.transform.parent = transform;
        Destroy(ombre);

        explosion.Play();
        sprite.enabled = false;

        yield return new WaitForSeconds(Time.deltaTime);

        // The explosion object gets the Piege1 tag one frame after the burst starts and keeps it
        // until the ball is destroyed, 0.25 s after the particles stop.
        explosion.gameObject.tag = "Piege1";

        while (explosion.isPlaying)
            yield return null;

        yield return new WaitForSeconds(0.25f);

        Destroy(gameObject);
    }

    void Start()
    {
        destination = ProjectDreamGeneral.TransformAlex().position;

        sprite = GetComponent<SpriteRenderer>();
        explosion = GetComponentInChildren<ParticleSystem>();

        transform.position = new Vector3(ProjectDreamGeneral.TransformAlex().position.x, ProjectDreamGeneral.TransformAlex().position.y + 10, 0);

        ombre.SetActive(true);
        // Unparenting keeps the shadow at the landing point while the ball moves.
        ombre.transform.parent = null;
        ombre.transform.position = destination;
    }

    void FixedUpdate()
    {
        if (!activeDeplacement)
            StartCoroutine(Deroulement());
    }
}
