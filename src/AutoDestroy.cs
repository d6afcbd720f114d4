/*
 * Particle effect that follows Alex's position every physics step and destroys its object one
 * second after the system's main duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    ParticleSystem particules;

    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(particules.main.duration + 1f);
        Destroy(gameObject);
    }
    void Start()
    {
        particules = GetComponent<ParticleSystem>();
        StartCoroutine(Destroy());
    }

    void FixedUpdate()
    {
        transform.position = ProjectDreamGeneral.TransformAlex().position;
    }
}
