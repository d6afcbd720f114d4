using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère les zonions de la salle d'explication du tutoriel

 ---------------------------------------------------  
 */

public class ZonionSPC : ConstructeurEnnemi // Script  des zonions qui jouent dans la salle d'éxplication de la salle 2 (voir tutoriel)
{
    [SerializeField] GameObject vaincuEffet; // L'animation d'explotion des zonions
    ReineDesFeesTutoriel tutoriel;
    // Fonction de vaincu
    public override IEnumerator EstVaincu()
    {
        Collider2D collider = GetComponent<Collider2D>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        // Unlike Zonion, the explosion is spawned before the collider and sprite are hidden; the
        // result on screen is the same.
        Instantiate(vaincuEffet, transform.position, Quaternion.identity); // On instancie l'explosion
        collider.enabled = false;  // On désactive le collider
        spriteRenderer.enabled = false; // On n'affiche pas le zonion
        yield return null;
        Destroy(gameObject); // On détruit le zonion

    }

    public override void Deplacement()
    {

        if (!Vaincu) // Si le zonion n'est pas vaincu il peut bouger
        {
            if (Poursuite) { Animator.SetBool("IsMove", true); transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime); }
            else Animator.SetBool("IsMove", false);
        }
    }

    private void Awake()
    {
        // The tutorial object is found once; if there is none in the scene, OnDestroy will fail.
        tutoriel = FindFirstObjectByType<ReineDesFeesTutoriel>();
    }
    private void OnDestroy()
    {
        // The tutorial counts every destroyed zonion, including ones destroyed by a scene unload.
        tutoriel.EnnemisVaincus+= 1;
    }
    public override void OnTriggerEnter2D(Collider2D collision)// A la collision avec les attaques d'Alex
    {
        // Two kinds of trigger defeat it: anything tagged PlayerBlow, or an object named exactly
        // ChargeSolTrigger.
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            if (InstanceFrappe == null)
            {
                EffetFrappe();
                Vaincu = true;
            }
        }
    }
}
