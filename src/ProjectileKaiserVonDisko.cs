using System.Collections;
using UnityEngine;

/// <summary>
/// Boss projectile that flies in a curve to where the player stood when it was spawned, shows a
/// target marker there, and plays a landing animation.
/// </summary>
public class ProjectileKaiserVonDisko : MonoBehaviour
{
    [SerializeField] float vitesse = 1f;
    float deltaBezier = 1f;
    float tangenteBezier = 1.5f;
    [SerializeField] GameObject visuelDestination;
    bool activeDeplacement;
    Vector3 destination;
    Animation anim;
    [SerializeField] AudioClip sonAtterrissage;

    //Méthodes.
    IEnumerator Deroulement()
    {
        activeDeplacement = true;
        // The target is read once in Start, so the shot does not follow the player after it is
        // thrown.
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesse, deltaBezier, transform.position, destination, tangenteBezier, true));
        while (!ProjectDreamGeneral.Distance(transform, destination, 0.1f))
        {
            yield return null;
        }
        //Rattache le viseur au projectile puis le détruit.
        visuelDestination.transform.parent = transform;
        // The marker is reparented first so that it is destroyed as part of the projectile's own
        // hierarchy.
        Destroy(visuelDestination);
        //Enclenche l'animation d'atterrissement.
        anim.Play("Projectile_Atterri");
        yield return new WaitForSeconds(0.1f);
        //Joue l'effet sonore.
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonAtterrissage);
        //Attend la fin de l'animation.
        while (anim.isPlaying)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.25f);
        //Détruit le projectile.
        Destroy(gameObject);
    }
    void Start()
    {
        //Calcul la position à utiliser.
        destination = ProjectDreamGeneral.TransformAlex().position;
        //Spawn le viseur à la position du calcul précédemment effectué.
        visuelDestination.SetActive(true);
        // Detached from the projectile so the marker stays on the ground while the projectile
        // travels.
        visuelDestination.transform.parent = null;
        visuelDestination.transform.localScale = new Vector3(1f, 0.5f, 1f);
        visuelDestination.transform.position = destination;
        //Enclenche l'animation du projectile.
        anim = GetComponent<Animation>();
        anim.Play("Projectile_Lance");
    }
    void FixedUpdate()
    {
        if (!activeDeplacement)
        {
            // The flag is set on the first line of Deroulement, so it only starts once.
            StartCoroutine(Deroulement());
        }
    }
}
