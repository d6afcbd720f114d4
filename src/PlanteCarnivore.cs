using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carnivorous plant whose stem sways while idle and which bites when the Alex enters its trigger.
/// </summary>
public class PlanteCarnivore : MonoBehaviour
{
    // Variables
    #region

    [SerializeField] private float amplitudeTige = 3f;
    [SerializeField] private GameObject gueule;

    private bool morsure;
    #endregion

    #region
    private Animator animator;
    private ParticleSystem particulesMorsure;
    #endregion

    // Tige de la plante
    [SerializeField] private LineRenderer tige;

    // Effets sonores
    #region
    [SerializeField] private AudioClip audioEtirement;
    [SerializeField] private AudioClip audioMorsure;
    #endregion

    // Liste des énumérateurs
    #region
    // Visuel de la plante où sa feuilles et sa tige bouge en rond
    IEnumerator AnimationTige()
    {
        // Offsets for the wobble: even interior points move one way and odd points the other,
        // giving a zigzag.
        Vector3[] postionFinale = new Vector3[2] { new Vector3(-0.1f, 0, 0), new Vector3(0.1f, 0, 0) };

        // morsure pauses the loop once it is checked, at the end of a sway; DesactiveMorsure clears
        // it at the end of the bite and the stem sways again.
        while (true)
        {
            while (morsure)
            {
                yield return null;
            }

            // Déformation de la tige dans un sens 
            float temps = 0;
            while (temps < 0.25f)
            {
                // The first and last points are skipped so both stem ends stay fixed.
                for (int i = 1; i < tige.positionCount - 1; i++)
                {
                    if (i % 2 == 0)
                    {
                        // Each step adds offset × deltaTime × amplitudeTige, for example 0.1 ×
                        // 0.016 × 3 ≈ 0.005 units a frame. The sweeps run as +, −, −, + phases, so
                        // drift cancels only if each phase gets similar frame times.
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[0] * (Time.deltaTime * amplitudeTige));
                    }
                    else
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[1] * (Time.deltaTime * amplitudeTige));
                    }

                    // Yields once per point, so one pass over the stem takes several frames, while
                    // temps grows only once per pass.
                    yield return null;
                }

                temps += Time.deltaTime;
                yield return null;
            }

            // Déformation dans l'autre sens
            temps = 0;
            while (temps < 0.25f)
            {
                for (int i = 1; i < tige.positionCount - 1; i++)
                {
                    if (i % 2 == 0)
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[1] * (Time.deltaTime * amplitudeTige));
                    }
                    else
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[0] * (Time.deltaTime * amplitudeTige));
                    }

                    yield return null;
                }

                temps += Time.deltaTime;
                yield return null;
            }

            // Deuxième partie : allez-retour puis fin du premier effet de rotation
            temps = 0;

            while (temps < 0.25f)
            {
                for (int i = 1; i < tige.positionCount - 1; i++)
                {
                    if (i % 2 == 0)
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[1] * (Time.deltaTime * amplitudeTige));
                    }
                    else
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[0] * (Time.deltaTime * amplitudeTige));
                    }

                    yield return null;
                }

                temps += Time.deltaTime;
                yield return null;
            }

            temps = 0;

            while (temps < 0.25f)
            {
                for (int i = 1; i < tige.positionCount - 1; i++)
                {
                    if (i % 2 == 0)
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[0] * (Time.deltaTime * amplitudeTige));
                    }
                    else
                    {
                        tige.SetPosition(i, tige.GetPosition(i) + postionFinale[1] * (Time.deltaTime * amplitudeTige));
                    }

                    yield return null;
                }

                temps += Time.deltaTime;
                yield return null;
            }

            yield return null;
        }
    }
    #endregion

    #region Mécanisme
    // Via collision avec la mâchoire morsure actif
    private void ActiveMorsure()
    {
        // Active l animation de morsure
        animator.SetTrigger("Mord");

        // Arrêt de l'animation de la tige pendant la morsure
        morsure = true;

        // Changement du tag de la gueule pour l'activer
        gueule.tag = "Piege2";
    }
    #endregion

    // Listes des fonctions
    #region Son
    // Par évènement de l'animation
    private void Etirement()
    {
        // Effet sonore de début de l'étirement
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, audioEtirement);
    }

    private void MorsureAudioParticules()
    {
        // Lance les particules au même moment que l'effet audio
        particulesMorsure.Play();
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, audioMorsure);
    }
    #endregion

    // Procédure appelée à la fin de l'animation
    public void DesactiveMorsure()
    {
        morsure = false;
        gueule.tag = "Untagged";
    }

    #region Unity
    void Awake()
    {
        // Référence à l'animator et systèmes de particules
        animator = GetComponent<Animator>();
        particulesMorsure = GetComponentInChildren<ParticleSystem>();

        // Démarrage de la tige
        StartCoroutine(AnimationTige());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == ProjectDreamGeneral.Alex().gameObject)
        {
            // Active le comportement de mâchoire
            ActiveMorsure();
        }
    }
    #endregion
}
