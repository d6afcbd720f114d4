using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Boss that alternates between a grounded phase, where it summons disco balls, and a flying phase,
/// where it roams and fires projectiles, before landing for a short window in which it can be hit.
/// </summary>
public class KaiserVonDisko : MonoBehaviour
{
    //Déclaration des variables.
    int nombreBoulesParAction = 6;
    /// <summary>
    /// Seconds between two disco balls; each hit lowers it by 0.25, so 1.75 becomes 1.5, then 1.25,
    /// and so on.
    /// </summary>
    float tempsAttente = 1.75f;
    float velocite = 6f;
    //Paramètres pour le temps que le boss reste dans les airs.
    float tempsAuCiel = 10f;
    /// <summary>
    /// Added to tempsAuCiel on every hit, so the flight lasts 10, then 12, then 14 seconds.
    /// </summary>
    float ajoutTempsAuCiel = 2f;

    bool apparitionFinie;
    bool deplacement;
    bool clamp;
    /// <summary>
    /// Counts half-seconds of the vulnerable window; 5 means it has run out, and 11 is written to
    /// end the wait at once.
    /// </summary>
    int vulnerabilite;
    const int NOMBREBOULESSUPPLEMENTAIRES = 2;
    const float REDUCTIONTEMPSATTENTE = 0.25f;
    Vector3 positionCiel = new Vector3 (0f, 1f, 0f);
    Vector3 positionPlateforme = new Vector3 (37.5f, 76.5f, 0f);
    Vector3[] positionAlea = new Vector3[]
    {
        new Vector3 (27.5f, 68f, 0f),
        new Vector3 (47.5f, 68f, 0f),
        new Vector3 (27.5f, 59f, 0f),
        new Vector3 (47.5f, 59f, 0f)
    };
    Vector3 destination;
    Vector3 positionSpriteParDefaut;

    [SerializeField] Transform spritePrincipal;
    [SerializeField] Transform placementProjectile;
    GameObject instanceFrappe;
    GameObject priorite;
    [SerializeField] GameObject bouleDisco;
    [SerializeField] GameObject projectile;
    [SerializeField] GameObject effetFrappe;

    Collider2D colliderPrincipal;
    SpriteRenderer sprite;
    ParticleSystem particulesProjectiles;
    Animator animator;
    AudioSource audioSource;

    [SerializeField] AudioClip sonParticules;
    [SerializeField] AudioClip tirProjectile;
    [SerializeField] AudioClip sonMagie;
    [SerializeField] AudioClip saut;

    //Référence.
    BaronVonBlacktruveGeneral baronGeneral;

    //Propriétés.
    public bool ApparitionFinie
    {
        get => apparitionFinie;
    }
    public Collider2D Collider
    {
        get => colliderPrincipal;
    }

    //Méthodes publiques.
    public IEnumerator SequencePrincipale()
    {
        //Le boss est de dos.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, animator);
        //Il active sa pose 1.
        animator.SetFloat("PosesSpeciales", 0.1f);
        // Each loop adds two balls per hit: 6 balls at first, 8 after one hit, 10 after two.
        yield return new WaitForSeconds(1f);
        //Instanciation des boules de disco.
        for (int i = 0; i < nombreBoulesParAction; i++) 
        {
            Instantiate(bouleDisco);
            yield return new WaitForSeconds(tempsAttente);
        }
        //Le sprite passe devant le foreground du décor.
        sprite.sortingOrder = 2;
        //Désactive le changement de priorité du sprite.
        priorite.SetActive(false);
        //Désactive le collider.
        colliderPrincipal.enabled = false;
        //Il active sa pose 2.
        animator.SetFloat("PosesSpeciales", 0.2f);
        //Effet sonore.
        audioSource.Play();
        //Enclenche le mouvement vers le ciel.
        while (Vector3.Distance(spritePrincipal.localPosition, positionCiel) > 0.1f)
        {
            // Yielding before moving steps once per frame, and the step of 3 units times the fixed
            // delta keeps the climb speed independent of the frame rate.
            yield return null;
            spritePrincipal.localPosition = Vector3.MoveTowards(spritePrincipal.localPosition, positionCiel, 3f * Time.fixedDeltaTime);
        }
        //Attend 1 seconde.
        yield return new WaitForSeconds(1f);
        //Active le déplacement dans le ciel.
        clamp = false;
        // Deplacement loops only while this flag is true, so it must be set before the coroutine
        // starts or the loop would end at once.
        deplacement = true;
        //Enclenche l'action pour se déplacer dans le ciel.
        StartCoroutine(Deplacement());
        //Attend le temps qu'il doit rester dans le ciel.
        yield return new WaitForSeconds(tempsAuCiel);
        //Stop le mouvement du boss.
        clamp = true;
        // Clearing deplacement ends both Deplacement and EnergieEnvoyee at their next check, while
        // clamp stops FixedUpdate from moving the boss.
        deplacement = false;
        //Attend 1 seconde.
        yield return new WaitForSeconds(1f);
        //Descend du ciel.
        while (Vector3.Distance(spritePrincipal.localPosition, positionSpriteParDefaut) > 0.1f)
        {
            yield return null;
            spritePrincipal.localPosition = Vector3.MoveTowards(spritePrincipal.localPosition, positionSpriteParDefaut, 3f * Time.fixedDeltaTime);
        }
        //Le sprite repasse derrière le foreground du décor.
        sprite.sortingOrder = 1;
        //Réactive le changement de priorité du sprite.
        priorite.SetActive(true);
        //Stop le son du boss.
        audioSource.Stop();
        //Réactive le collider.
        colliderPrincipal.enabled = true;
        //Le boss active sa pose par défaut.
        animator.SetFloat("PosesSpeciales", 0.3f);
        //Enclenche les secondes de vulnérabilité.
        StartCoroutine(Vulnerable());
    }

    //Méthodes privées.
    IEnumerator Deplacement()
    {
        // Firing runs beside the roaming and stops on the same flag, so both end when the flight
        // ends.
        StartCoroutine(EnergieEnvoyee());
        //S'active tant que le boss veut se déplacer.
        while (deplacement)
        {
            //Destination aléatoire dans le tableau de position.
            destination = positionAlea[Random.Range(0, positionAlea.Length)];
            //Attend 2 secondes
            yield return new WaitForSeconds(2f);
            //Sort si le bool du déplacement est faux.
            if (!deplacement)
            {
                // Stops without picking a new destination once the flight is over.
                break;
            }
        }
    }
    /// <summary>
    /// The delay between shots shrinks as hits build up: 1.5 s up to 6 hits, 1.25 s at 7 or 8, and
    /// 1 s from 9 on.
    /// </summary>
    IEnumerator EnergieEnvoyee()
    {
        //S'active tant que le boss veut tirer.
        while (deplacement)
        {
            //Attend un moment (qui se réduit petit à petit) avant de tirer un projectile.
            if (baronGeneral.CoupsRecus <= 6)
            {
                yield return new WaitForSeconds(1.5f);
            }
            else if (baronGeneral.CoupsRecus == 7 || baronGeneral.CoupsRecus == 8)
            {
                yield return new WaitForSeconds(1.25f);
            }
            else if (baronGeneral.CoupsRecus >= 9)
            {
                yield return new WaitForSeconds(1f);
            }
            //Retérifie si le boss se déplace dans le ciel avant de tirer le projectile.
            if (deplacement)
            {
                // The flag is checked again after the wait so that no shot is fired once the boss
                // has started to come down.
                Projectile();
            }
        }
    }
    /// <summary>
    /// Opens a window of about 2.5 seconds (5 ticks of 0.5 s) during which the player can hit the
    /// boss.
    /// </summary>
    IEnumerator Vulnerable()
    {
        //Enclenche le timer.
        StartCoroutine(DesactiveVulnerabilite());
        baronGeneral.Vulnerable = true;
        //Attend 5 secondes.
        while (vulnerabilite < 5)
        {
            // A hit writes 11 to the counter, which ends this wait at once.
            yield return null;
        }
        //Si au bout des 5 secondes ce n'est toujours pas vulnérable, le bool devient false.
        //On vérifie aussi que ce n'est pas parce que le joueur a frappé le boss.
        if (baronGeneral.Vulnerable && baronGeneral.CoupsRecus != baronGeneral.CoupsNecessaires)
        {
            baronGeneral.Vulnerable = false;
            // The window closed without a hit, so the boss goes back up and restarts its cycle
            // without any penalty.
            StartCoroutine(AvantRetour());
        }
    }
    IEnumerator DesactiveVulnerabilite()
    {
        //Compte jusqu'à 5 pour la vulnérabilité.
        vulnerabilite = 0;
        while (vulnerabilite < 5)
        {
            yield return new WaitForSeconds(0.5f);
            vulnerabilite++;
        }
    }
    /// <summary>
    /// After each hit that does not defeat the boss, the next cycle gets harder: more balls, less
    /// time between them, and a longer flight.
    /// </summary>
    IEnumerator PriseDegat()
    {
        //Réduit le temps d'attente entre les boules de disco.
        tempsAttente -= REDUCTIONTEMPSATTENTE;
        //Augmente le temps passé dans le ciel.
        tempsAuCiel += ajoutTempsAuCiel;
        //Augmente le nombre de boules de disco.
        nombreBoulesParAction += NOMBREBOULESSUPPLEMENTAIRES;
        //Un seul coup possible à la fois.
        baronGeneral.Vulnerable = false;
        //Stop la vulnérabilité.
        vulnerabilite = 11;
        //Le boss change de pose.
        animator.SetFloat("PosesSpeciales", 0f);
        yield return new WaitForSeconds(1f);
        StartCoroutine(AvantRetour());
    }
    IEnumerator AvantRetour()
    {
        //Empêche toute collision et effet sonore.
        ProjectDreamGeneral.RegardSprite(transform.position, positionPlateforme, animator);
        colliderPrincipal.enabled = false;
        // The collider stays off during the jump and is only turned on again at the end of
        // SequencePrincipale.
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        //Monte sur la plateforme.
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, 1.25f, 0.9f, transform.position, positionPlateforme, 1.25f, false));
        //Attend avant d'enclencher la séquence principale.
        while (!ProjectDreamGeneral.Distance(transform, positionPlateforme, 0.1f))
        {
            yield return null;
        }
        // Closes the loop: each cycle ends by starting the main sequence again.
        StartCoroutine(SequencePrincipale());
    }
    void Projectile()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, tirProjectile);
        particulesProjectiles.Play();
        Instantiate(projectile, placementProjectile.position, Quaternion.identity);
    }

    //Actions liées aux Animations.
    public void ActiveApparitionFinie()
    {
        apparitionFinie = true;
    }
    public void JoueSonParticules()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonParticules);
    }
    public void JoueSonMagie()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonMagie);
    }

    //Fonctions Unity.
    void Awake()
    {
        //Récolte de composant et assignation de variable.
        positionSpriteParDefaut = spritePrincipal.localPosition;
        particulesProjectiles = placementProjectile.gameObject.GetComponent<ParticleSystem>();
        sprite = spritePrincipal.GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        // Sets the first pose before any sequence begins.
        animator.SetFloat("PosesSpeciales", 0.1f);
        audioSource = GetComponent<AudioSource>();
        //Référence.
        baronGeneral = GetComponentInParent<BaronVonBlacktruveGeneral>();
        colliderPrincipal = GetComponent<Collider2D>();
        // Searches inactive children as well, because this object is turned off and on during the
        // flight.
        priorite = GetComponentInChildren<ChangementPriorite>(true).gameObject;
    }
    void Update()
    {
        //Désactive le script si le joueur est détruit, afin d'éviter les erreurs.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            // Turning the script off fires OnDisable, which stops every coroutine of the boss.
            enabled = false;
        }
    }
    void FixedUpdate()
    {
        //Déplacement.
        if (!clamp && deplacement)
        {
            if (ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination, velocite * Time.fixedDeltaTime);
            }
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        //Si frappé par l'attaque par le joueur et le boss est frappable.
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // An existing hit effect blocks another hit, since OnTriggerStay2D fires on every
            // physics step while the overlap lasts.
            if (baronGeneral.Vulnerable && instanceFrappe == null)
            {
                //Empêche un autre coup de le frapper.
                baronGeneral.Vulnerable = false;
                //Compte le nombre de coup reçu.
                baronGeneral.CoupsRecus++;
                //Enclenche l'effervescence.
                StartCoroutine(baronGeneral.Effervescance());
                //Enclenche l'effet de frappe.
                instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);
                // The last hit ends the fight instead of starting a new harder cycle.
                if (baronGeneral.CoupsRecus == baronGeneral.CoupsNecessaires)
                {
                    //Stop la coroutine de vulnérabilité.
                    vulnerabilite = 11;
                    //Enclenche la défaite du boss.
                    StartCoroutine(baronGeneral.FinCombat());
                    StartCoroutine(baronGeneral.Effervescance());
                }
                else
                {
                    //Punition du joueur.
                    StartCoroutine(PriseDegat());
                }
            }
        }
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
