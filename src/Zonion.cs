using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
---------------------------------------------------
    Projet ProjectDream


    Script qui gère les zonions environement du zeppelin

 ---------------------------------------------------  
 */
public class Zonion : ConstructeurEnnemi
{

    [SerializeField] GameObject vaincuEffet; // L'animation d'explotion des zonions

    // Fonction de vaincu
    public override IEnumerator EstVaincu()
    {
        // Disabling the collider and sprite first means the enemy cannot be hit again during the
        // frame before Destroy.
        Collider2D collider = GetComponent<Collider2D>();
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        collider.enabled = false;  // On désactive le collider
        spriteRenderer.enabled = false; // On n'affiche pas le zonion
        Instantiate(vaincuEffet, transform.position, Quaternion.identity); // On instancie l'explosion
        yield return null;
        Destroy(gameObject); // On détruit le zonion

    }

    public override void Deplacement()
    {

        if (!Vaincu) // Si le zonion n'est pas vaincu il peut bouger
        {
            // Movement uses fixedDeltaTime, so Deplacement is expected to run from FixedUpdate.
            if (Poursuite) { Animator.SetBool("IsMove", true); transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime); }
            else Animator.SetBool("IsMove", false);
        }
    }

    public override void OnTriggerEnter2D(Collider2D collision)// A la collision avec les attaques d'Alex
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // A hit counts only while no hit effect instance exists, so a second blow cannot
            // restart the defeat.
            if(InstanceFrappe == null)
            {
            EffetFrappe();
            Vaincu = true;
            }
        }
    }
    
    


}
