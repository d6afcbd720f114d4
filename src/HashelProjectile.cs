/*
 * Throws a randomly chosen potion at Alex and applies its effect where it lands. Start picks a
 * potion type from 0 to 3 and uses it to set the sprite and the tint of the three particle
 * systems. ActiveDeplacement plays the throw sound, detaches the potion and raises deplacement.
 * FixedUpdate then starts Action, which leaves a shadow at Alex's position, moves the potion along
 * a curve to it, breaks it there and calls Effet. Effet either retags the object or spawns a
 * creature, and Action destroys the object once the shards finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HashelProjectile : MonoBehaviour
{
    // Variables
    #region
    [SerializeField] private float vitesse = 1f;
    private float deltaBezier = 1f;
    private float tangenteBezier = 1.5f;

    private bool clamp;
    private bool deplacement;
    /// <summary>
    /// Random.Range(0, 4) excludes its upper bound, so this is 0 to 3. It indexes typePotionSprite
    /// and couleurVapeur and picks the case in Effet.
    /// </summary>
    private int typePotion;
    /// <summary>
    /// Taken once when Action starts, so the landing spot stays fixed even if Alex moves during the
    /// flight.
    /// </summary>
    private Vector3 destination;

    /// <summary>
    /// One tint per potion type, indexed by typePotion. The vapour and both shard systems share it.
    /// </summary>
    private Color[] couleurVapeur = new Color[4] { new Color(1, 0.5f, 0.5f, 1), new Color(0.5f, 1, 0.5f, 1), new Color(0.5f, 0.5f, 1, 1), new Color(1, 1, 0.5f, 1)};

    #region Références
    [SerializeField] private GameObject ombre;
    [SerializeField] private GameObject ghoulin;
    [SerializeField] private GameObject nonoss;

    private SpriteRenderer sprite;

    [SerializeField] private Sprite[] typePotionSprite;

    [SerializeField] private AudioClip sonLancer;
    [SerializeField] private AudioClip sonBrisse;
    [SerializeField] private AudioClip sonInstance;

    private Animation anim;

    [SerializeField] private ParticleSystem vapeur;
    [SerializeField] private ParticleSystem eclat1;
    [SerializeField] private ParticleSystem eclat2;
    private TrailRenderer trail;
    #endregion
    #endregion

    // Listes des énumérateurs
    #region Général
    IEnumerator Action()
    {
        // Position de trajectoire
        destination = ProjectDreamGeneral.TransformAlex().position;

        // Aperçu de trajectoire
        ombre.SetActive(true);
        // Unparented so the shadow stays at the landing spot instead of travelling with the
        // potion.
        ombre.transform.parent = null;
        ombre.transform.position = destination;

        // Set before Action's first yield, so the next FixedUpdate tick does not start a second
        // Action.
        clamp = true;
        anim.Play("Potion");

        // Activation de la traînée
        trail.enabled = true;

        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesse, deltaBezier, transform.position, destination, tangenteBezier, true));
        
        // The tolerance is 0.15, so the potion breaks slightly before reaching the exact point.
        while (ProjectDreamGeneral.Distance(transform, destination, 0.15f) == false)
        {
            yield return null;
        }

        // L'ombre disparaît à l'arrivée
        Destroy(ombre);

        anim.Stop("Potion");

        yield return new WaitForSeconds(Time.deltaTime);

        // Remise à zéro de la rotation à l'arrivée
        transform.rotation = Quaternion.Euler(0, 0, 0);

        // Jolie explosion + effet
        eclat1.Play();
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonBrisse);
        Effet();

        yield return new WaitForSeconds(0.2f);
        // Disparition du sprite
        sprite.enabled = false;

        while (eclat1.isPlaying)
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    private void Effet()
    {
        // Cases 0 and 1 only change this object's tag, which stays in place until the shards
        // finish. Cases 2 and 3 spawn a creature at the landing point.
        switch (typePotion)
        {
            default: return;

            case 0:
                gameObject.tag = "Piege1"; return;
            case 1:
                gameObject.tag = "Piege2"; return;
            case 2:
                // Son apparition
                ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonInstance);
                Instantiate(ghoulin, transform.position, Quaternion.identity); return;
            case 3:
                ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonInstance);
                Instantiate(nonoss, transform.position, Quaternion.identity); return;
        }
    }
    #endregion

    // Listes des fonctions
    #region Général
    public void ActiveDeplacement()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonLancer);

        // Détachement de l'objet
        transform.parent = null;
        // This only arms the throw; FixedUpdate starts Action on the next physics step.
        deplacement = true;
    }
    #endregion

    // Base
    #region Unity
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animation>();

        // Désactivation de l'aperçu de la trajectoire
        ombre.SetActive(false);

        // Choix aléatoire de la potion
        typePotion = Random.Range(0, 4);

        // Affectation du sprite de la potion correspondant
        sprite.sprite = typePotionSprite[typePotion];

        // Désactivation de la traînée
        trail = GetComponent<TrailRenderer>();
        trail.enabled = false;

        // Colorisation variable des effets + traînée
        var vapeurMain = vapeur.main;
        vapeurMain.startColor = couleurVapeur[typePotion];

        var eclat1Main = eclat1.main;
        eclat1Main.startColor = couleurVapeur[typePotion];

        var eclat2Main = eclat2.main;
        eclat2Main.startColor = couleurVapeur[typePotion];
    }

    void FixedUpdate()
    {
        if (deplacement == true && clamp == false)
        {
            StartCoroutine(Action());
        }
    }
    #endregion
}
