/*
 * Plays its sound through EffetSonore with 0.3 on start, then destroys its object once the
 * particle system's main duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroySPC : MonoBehaviour
{
    private ParticleSystem particules;
    [SerializeField]
    private AudioClip effetSonore;

    IEnumerator Start()
    {
        particules = GetComponent<ParticleSystem>();
        ProjectDreamGeneral.EffetSonore(0.3f, effetSonore);
        yield return new WaitForSeconds(particules.main.duration);
        Destroy(gameObject);
    }
}
