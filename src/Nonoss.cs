using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horde skeleton enemy: it walks toward Destination while Poursuite is true, and one player hit
/// defeats it.
/// </summary>
public class Nonoss : ConstructeurEnnemi
{
    // Variables
    #region
    // Membre de la fonction 'AnimationFinie' provenant des événements Animation
    private bool animationFinie;

    // Effets sonores
    #region
    [SerializeField] private AudioClip effetSonoreVaincu;
    #endregion
    #endregion

    // Liste des énumérateurs
    #region Général
    public override IEnumerator EstVaincu()
    {
        // Activation de l'animation vaincu et lance la fin de l'animation
        Animator.SetBool("Vaincu", true);

        // AnimationFinie is called by an animation event from the defeat clip; if the clip lacks
        // that event, the object is never destroyed.
        while (animationFinie == false)
        {
            yield return null;
        }

        Destroy(gameObject);
    }
    #region Mouvements
    public override void Deplacement()
    {
        if (Vaincu == false)
        {
            if (Poursuite == true)
            {
                // Active l animation de marche
                Animator.SetBool("IsMove", true);

                // Uses fixedDeltaTime, so Deplacement is expected to run from a fixed-rate update.
                transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
            }
            else
            {
                // Vient arrêter l'animation de marche
                Animator.SetBool("IsMove", false);
            }
        }
    }
    #endregion
    #endregion

    // Liste des fonctions
    #region Animation
    public void AnimationFinie()
    {
        animationFinie = true;
    }
    #endregion

    #region Son

    // Effets sonores
    public void EffetSonoreVaincu()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetSonoreVaincu);
    }
    #endregion

    #region Unity

    /// <summary>
    /// Solid collider only while the AI is enabled; while disabled it becomes a trigger so the
    /// dancing skeleton does not block or hurt on contact.
    /// </summary>
    private void OnEnable()
    {
        ColliderPrincipal.isTrigger = false;
    }

    private void OnDisable()
    {
        ColliderPrincipal.isTrigger = true;
    }

    public override void Start()
    {
        // Récupération de l'animator
        Animator = GetComponent<Animator>();

        Animator.SetBool("Danse", true);

        // Récupération du récepteur de sprite
        Sprite = GetComponent<SpriteRenderer>();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // InstanceFrappe being null keeps a hit from being registered twice while a hit effect
            // is already running; enabled keeps a dancing or hidden Nonoss, whose AI is still off,
            // from being hit.
            if (InstanceFrappe == null && enabled)
            {
                // Effet global de frappe
                EffetFrappe();

                // Le Nonoss est vaincu
                Vaincu = true;
            }
        }
    }
    #endregion
}
