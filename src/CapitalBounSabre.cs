/*
 * Saber projectile. Start stores the player's position at spawn and destroys the saber after one
 * second unless it has been launched. Setting Lancer, as CapitalBoun.SabreLance does, makes
 * FixedUpdate start Action once: the saber arcs to the stored point, flips and turns on its mask,
 * plays the charge animation, spawns lightning, then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class CapitalBounSabre : MonoBehaviour
{
    [SerializeField]
    private bool lancer;

    /// <summary>
    /// Set when Action starts, so Action runs only once and Start's timeout spares a launched
    /// saber.
    /// </summary>
    private bool deplacement;
    [SerializeField]
    private float vitesse = 1f;
    private float deltaBezier = 1, tangenteBezier = 1.5f;

    private Vector3 destination;

    [SerializeField]
    private GameObject foudre;

    private SpriteRenderer sprite;
    private SpriteMask masque;
    private Animation anim;

    [SerializeField]
    private AudioClip chargementElectrique;

    /// <summary>
    /// Envoi dans un projectile courbé vers Alex et déclenche le mouvement de chargement du sabre avec l'animation possible par la suite en un masque
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator Action()
    {
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesse, deltaBezier, transform.position, destination, tangenteBezier, true));
        while (!ProjectDreamGeneral.Distance(transform, destination, 0.15f))
        {
            yield return null;
        }
        // Once landed, the sprite is flipped on both axes and the child SpriteMask is turned on
        // before the charge plays.
        sprite.flipX = true;
        sprite.flipY = true;
        masque.enabled = true;
        yield return new WaitForSeconds(1f);
        anim.Play("Sabre_Chargement");
        // The lightning spawns only after Sabre_Chargement finishes playing.
        while (anim.isPlaying)
        {
            yield return null;
        }
        Instantiate(foudre, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    public bool Lancer { get => lancer; set => lancer = value; }

    public void ChargementElectrique()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, chargementElectrique);
    }

    #region Unity Specific

    IEnumerator Start()
    {
        anim = GetComponent<Animation>();
        masque = GetComponentInChildren<SpriteMask>(true);
        sprite = GetComponent<SpriteRenderer>();
        // The target is fixed at spawn and does not follow the player afterwards.
        destination = ProjectDreamGeneral.TransformAlex().position;
        yield return new WaitForSeconds(1f);
        // A saber not launched within one second is removed.
        if (!deplacement) { Destroy(gameObject); }
    }

    private void FixedUpdate()
    {
        // Polled each physics step, because Lancer is a plain setter that starts nothing itself.
        if (lancer && !deplacement)
        {
            deplacement = true;
            StartCoroutine(Action());
        }
    }
    #endregion
}
