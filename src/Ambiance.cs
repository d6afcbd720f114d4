/*
 * Gives the object a Light2D, Volume and AudioSource, and on Awake spawns the optional particle
 * prefab as a child so the particles move with it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Light2D))]
[RequireComponent(typeof(Volume))]
[RequireComponent(typeof(AudioSource))]
public class Ambiance : MonoBehaviour
{
    [SerializeField]
    private GameObject effetParticules;

    private GameObject conteneurParticules;

    private void Awake()
    {
        if (effetParticules != null)
        {
            conteneurParticules = Object.Instantiate(effetParticules);
            conteneurParticules.transform.parent = transform;
        }
    }
}
