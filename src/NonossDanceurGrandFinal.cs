using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Classe pour les l'animation des nonoss des premières places spécial dans le grand final du niveau.</summary>
public class NonossDanceurGrandFinal : MonoBehaviour
{
    /// <summary>Vérifier que le grand final a commencé.</summary> 
    bool sautEntamme;
    /// <summary>Le point que le nonoss doit fair le saut vers la platform finale.</summary>
    Vector3 destination;
    /// <summary>L'animator pour le nonoss.</summary>    
    Animator animator;
    /// <summary>Scrip du comportement du nonoss.</summary>
    NonossDanseur nonossDanseur;
    /// <summary>Scrip du niveau.</summary>
    DaveDanceFloor daveDanceFloor;

    /// <summary>Coroutine pour l'animation du style de Dave sur les nonoss et le lancement du saut final.</summary>
    private IEnumerator SautFinal()
    {
        animator.SetBool("IsMove", false);

        animator.SetFloat("PosesSpeciales", 0f);

        // The pose goes through 0 for one frame before the 0.6 pose is set.
        yield return new WaitForSeconds(Time.deltaTime);

        animator.SetFloat("PosesSpeciales", 0.6f);

        yield return new WaitForSeconds(3);

        animator.SetFloat("PosesSpeciales", 0.5f);

        ProjectDreamGeneral.RegardSpriteCinematique(transform.position, destination, animator);

        StartCoroutine(ProjectDreamGeneral.Saut(80, destination, gameObject));

        // The 0.2 pose below is set only once the skeleton has landed within 0.1 of its
        // destination.
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destination, 0.1f))
        {
            yield return null;
        }

        animator.SetFloat("PosesSpeciales", 0.2f);
    }

    /// <summary>Démarrage du programme de cette classe pour les animations des nonoss importants.</summary>
    private void Awake()
    {
        daveDanceFloor = FindObjectOfType<DaveDanceFloor>();

        animator = GetComponent<Animator>();
        nonossDanseur = GetComponent<NonossDanseur>();

        // The destination is read here because Update destroys the NonossDanseur once the jump
        // starts.
        destination = nonossDanseur.DestinationSPC;
    }

    /// <summary>Chaque frame vérifier quand les nonoss spécials peuvent lancer leurs saut finale.</summary>
    private void Update()
    {
        // NonossRestantSautent is never cleared, so sautEntamme keeps the jump from starting more
        // than once.
        if (daveDanceFloor.NonossRestantSautent && !sautEntamme)
        {
            sautEntamme = true;

            StartCoroutine(SautFinal());

            // With its NonossDanseur destroyed, that component's behaviour no longer runs while
            // SautFinal moves the skeleton.
            Destroy(nonossDanseur);
        }       
    }
}
