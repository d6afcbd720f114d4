/*
 * Drives the boss body through two repeating attack loops. Phase1 hops between three fixed gallows
 * points with the collider off, then opens a timed vulnerable window. A hit in that window speeds
 * up the loop and restarts it until the hit count reaches the phase-2 threshold. Phase2 waits for
 * commenceTournoiement, chases the player from FixedUpdate while the spinning-saber zone is
 * active, then goes stunned; a phase-2 hit sends it to throw sabers from a perch and return. The
 * hit count, Vulnerable flag and phase number belong to the parent CapitalBounGeneral, which this
 * object both reads and writes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class CapitalBoun : MonoBehaviour
{
    // Cette classe gère les comportements de Capital Boun tel que les déplacements ainsi que les attaques spéciales

    private int nombreDeplacements = 3;
    private int nombreSabresParAction = 5;
    private float vitesse = 6;
    private float vitesseSaut = 1.35f;
    private float deltaBezier = 1;
    private float tangenteBezier = 1.5f;
    private float attenteEntreChaqueSauts = 1.25f;
    private float tempsVulnerabilitePhase1 = 5f;
    private float tempsTournoie = 5f;

    /// <summary>
    /// deplacement gates the chase in FixedUpdate. coursVersLaMer and plongeonFini are one-way
    /// flags that CapitalBounGeneral.FinCombat polls.
    /// </summary>
    private bool deplacement,
        coursVersLaMer,
        plongeonFini;

    /// <summary>
    /// Phase2 waits on this flag, which only ActiveTournoiement sets true.
    /// </summary>
    [SerializeField]
    private bool commenceTournoiement;

    /// <summary>
    /// Index 0 is also the perch that AvantRetourPhase2 throws sabers from.
    /// </summary>
    private Vector3[] positionsPotence =
    {
        new Vector3(3.5f, 101, 0f),
        new Vector3(-10f, 90.7f, 0f),
        new Vector3(17.0f, 90.7f, 0f)
    };

    /// <summary>
    /// destinationPrecedente starts at 0, so the first hop never picks index 0. vulnerabilitePhase2
    /// counts half-second ticks of the phase-2 stun, and nombreSabres counts throws made from the
    /// perch.
    /// </summary>
    private int destinationPrecedente,
        destinationAleatoire,
        vulnerabilitePhase2,
        nombreSabres;

    private const int NOMBRESABLESSUPPLEMENTAIRES = 2;
    private const float DELAISSAUTSOUSTRAIT = 0.25f;
    private const float DELAISVULNERABLESOUSTRAIT = 0.5f;
    private const float DELAISTOURNOIEAJOUT = 1f;

    private Vector3 destination;

    [SerializeField]
    private GameObject sabre,
        changementPriorite,
        zoneSabresTournoient,
        effetPlongeon,
        effetAtterrissage,
        effetFrappe;

    /// <summary>
    /// Besides its visual use, OnTriggerStay2D ignores hits while this spawned hit effect still
    /// exists, so one blow is not counted on every physics step.
    /// </summary>
    private GameObject instanceFrappe, instanceSabre;

    [SerializeField]
    private Transform placementSabre;

    private Collider2D colliderBoun;
    private Animator animator;

    [SerializeField]
    private AudioClip saut,
        sabreLance,
        criBlesse,
        montreSabre,
        sonPlongeon;

    private CapitalBounGeneral capitalBounGeneral;
    #region Coroutines

    /// <summary>
    /// Déplace Capital Boun dans chacune des zones de potence
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator Phase1()
    {
        animator.SetInteger("Phase", 1);
        // The boss cannot be hit while hopping; the collider is only turned back on once all hops
        // are done.
        colliderBoun.enabled = false;
        for (int i = 0; i < nombreDeplacements; i++)
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            // Picks an index from 0 to 2. Each retry waits a frame, and the loop repeats until the
            // index differs from the last hop, so the boss never stays at the same spot.
            destinationAleatoire = Random.Range(0, 3);
            while (destinationAleatoire == destinationPrecedente)
            {
                destinationAleatoire = Random.Range(0, 3);
                yield return null;
            }
            destinationPrecedente = destinationAleatoire;
            destination = positionsPotence[destinationAleatoire];
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            animator.SetTrigger("Saute");
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
            ProjectDreamGeneral.RegardSprite(transform.position, destination, animator);
            // The curve runs as its own coroutine, and this one only polls until the boss is
            // within 0.15 units of the target.
            StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesseSaut, deltaBezier, transform.position, destination, tangenteBezier, false));
            while (!ProjectDreamGeneral.Distance(transform, destination, 0.15f))
            {
                yield return null;
            }
            EffetAtterrissage();
            yield return new WaitForSeconds(DELAISSAUTSOUSTRAIT);
            ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, animator);
            yield return new WaitForSeconds(attenteEntreChaqueSauts);
        }
        colliderBoun.enabled = true;
        // The loop continues by chaining coroutines: VulnerablePhase1 either restarts Phase1 or
        // leaves the restart to PriseDegatPhase1.
        StartCoroutine(VulnerablePhase1());
    }

    /// <summary>
    /// Initie l'attaque spéciale de la phase 2
    /// </summary>
    /// <returns>IEnumerator</returns>
    public IEnumerator Phase2()
    {
        animator.SetTrigger("MontreSabres");
        while (!commenceTournoiement)
        {
            yield return null;
        }
        deplacement = true;
        zoneSabresTournoient.SetActive(true);
        yield return new WaitForSeconds(tempsTournoie);
        deplacement = false;
        StartCoroutine(VulnerablePhase2());
    }

    /// <summary>
    /// Active le dos de Capital Boun pendant que capital Boun lance des sabres 
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator VulnerablePhase1()
    {
        animator.SetBool("LanceSabre", true);
        // One frame passes after the throw animation starts before the boss becomes vulnerable.
        yield return null;
        capitalBounGeneral.Vulnerable = true;
        yield return new WaitForSeconds(tempsVulnerabilitePhase1);
        // A hit during the window sets Vulnerable to false in PriseDegatPhase1, which then decides
        // what follows. Only an untouched window loops back here.
        if (capitalBounGeneral.Vulnerable == true)
        {
            capitalBounGeneral.Vulnerable = false;
            animator.SetBool("LanceSabre", false);
            StartCoroutine(Phase1());
        }
    }

    /// <summary>
    /// Désactive les sabres tournoyants et rend Capital Boun vulnérable pendant un court délai
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator VulnerablePhase2()
    {
        zoneSabresTournoient.SetActive(false);
        animator.SetBool("Etourdi", true);
        // The ticker adds 1 every 0.5 s, so the stun lasts about 2.5 s. PriseDegatPhase2 sets the
        // counter to 11, which also ends this wait.
        vulnerabilitePhase2 = 0;
        StartCoroutine(DesactiveVulnerabilitePhase2());
        capitalBounGeneral.Vulnerable = true;
        while (vulnerabilitePhase2 < 5)
        {
            yield return null;
        }
        // Phase2 resumes only when no hit landed and more hits are still needed. Otherwise
        // PriseDegatPhase2 or the fight's end takes over.
        if (capitalBounGeneral.Vulnerable == true && capitalBounGeneral.CoupsRecus < capitalBounGeneral.CoupsNecessaires)
        {
            capitalBounGeneral.Vulnerable = false;
            animator.SetBool("Etourdi", false);
            StartCoroutine(Phase2());
        }
    }

    /// <summary>
    /// Gère la période de vulnérabilité de la phase 2
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator DesactiveVulnerabilitePhase2()
    {
        vulnerabilitePhase2 = 0;
        while (vulnerabilitePhase2 < 5)
        {
            yield return new WaitForSeconds(DELAISVULNERABLESOUSTRAIT);
            vulnerabilitePhase2 += 1;
        }
    }

    /// <summary>
    /// Gère une réaction au coup reçu pendant la phase 1
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator PriseDegatPhase1()
    {
        instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);
        // Each phase-1 hit shortens the jump wait by 0.25 s and the vulnerable window by 0.5 s,
        // and adds one hop.
        attenteEntreChaqueSauts -= DELAISSAUTSOUSTRAIT;
        tempsVulnerabilitePhase1 -= DELAISVULNERABLESOUSTRAIT;
        nombreDeplacements += 1;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, criBlesse);
        animator.SetBool("Blesse", true);
        yield return null;
        animator.SetBool("LanceSabre", false);
        // Clearing Vulnerable here is what stops VulnerablePhase1 from restarting Phase1 on its
        // own.
        capitalBounGeneral.Vulnerable = false;
        capitalBounGeneral.CoupsRecus += 1;
        yield return new WaitForSeconds(2.5f);
        animator.SetBool("Blesse", false);
        // At the threshold no restart happens. CapitalBounGeneral.FixedUpdate sees CoupsRecus
        // equal CoupsPourPhase2 and plays the interphase dialogue instead.
        if (capitalBounGeneral.CoupsRecus < capitalBounGeneral.CoupsPourPhase2)
        {
            StartCoroutine(Phase1());
        }
    }

    /// <summary>
    /// Gère une réaction au coup reçu pendant la phase 2
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator PriseDegatPhase2()
    {
        instanceFrappe = Instantiate(effetFrappe, transform.position, Quaternion.identity);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, criBlesse);
        animator.SetBool("Blesse", true);
        // Each phase-2 hit makes the spin last 1 s longer and the perch attack throw 2 more
        // sabers.
        tempsTournoie += DELAISTOURNOIEAJOUT;
        nombreSabresParAction += NOMBRESABLESSUPPLEMENTAIRES;
        capitalBounGeneral.Vulnerable = false;
        // 11 is at least 5, so this ends both the stun wait in VulnerablePhase2 and the loop in
        // DesactiveVulnerabilitePhase2.
        vulnerabilitePhase2 = 11;
        capitalBounGeneral.CoupsRecus += 1;
        yield return new WaitForSeconds(1f);
        animator.SetBool("Etourdi", false);
        animator.SetBool("Blesse", false);
        yield return null;
        // Phase 3 is the value FinCombat sets, and in that case the perch attack is skipped.
        if (capitalBounGeneral.Phase != 3)
        {
            StartCoroutine(AvantRetourPhase2());
        }
    }

    /// <summary>
    /// Déplace capital boun pour préparer la phase 2
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator AvantRetourPhase2()
    {
        // The boss jumps to the perch at index 0, throws until nombreSabres reaches
        // nombreSabresParAction, then jumps down. changementPriorite is off for the whole
        // sequence.
        destination = positionsPotence[0];
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        changementPriorite.SetActive(false);
        animator.SetTrigger("Saute");
        colliderBoun.enabled = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        ProjectDreamGeneral.RegardSprite(transform.position, destination, animator);
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesseSaut, deltaBezier, transform.position, destination, tangenteBezier, false));
        while (!ProjectDreamGeneral.Distance(transform, destination, 0.15f))
        {
            yield return null;
        }
        EffetAtterrissage();
        nombreSabres = 0;
        animator.SetBool("LanceSabre", true);
        // nombreSabres only rises in SabreLance, so this wait ends only as throws happen.
        while (nombreSabres < nombreSabresParAction)
        {
            yield return null;
        }
        animator.SetBool("LanceSabre", false);
        // This is the same ground point DialogueInterPhase lands on before phase 2 first starts.
        destination = new Vector3(3.5f, 87.0f, 0);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        animator.SetTrigger("Saute");
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, vitesseSaut, deltaBezier, transform.position, destination, tangenteBezier, false));
        while (!ProjectDreamGeneral.Distance(transform, destination, 0.15f))
        {
            yield return null;
        }
        EffetAtterrissage();
        colliderBoun.enabled = true;
        changementPriorite.SetActive(true);
        StartCoroutine(Phase2());
    }
    #endregion

    #region Getter/Setter
    public bool CoursVersLaMer { get => coursVersLaMer; }
    public bool PlongeonFini { get => plongeonFini; }
    #endregion

    #region Méthodes
    /// <summary>
    /// Active l'animation Tounoiement dans animator
    /// </summary>
    public void ActiveTournoiement()
    {
        // Setting this flag releases the wait at the start of Phase2.
        commenceTournoiement = true;
        animator.SetBool("Tournoiement", commenceTournoiement);
    }

    /// <summary>
    /// Termine l'animation Tournoiement dans animator
    /// </summary>
    public void DesactiveTournoiement()
    {
        commenceTournoiement = false;
        animator.SetBool("Tournoiement", commenceTournoiement);
    }

    /// <summary>
    /// Active la boolean pour aller vers la mer pour la cinématique de fin
    /// </summary>
    public void ActiveCoursVersLaMer()
    {
        coursVersLaMer = true;
    }

    /// <summary>
    /// Active la boolean pour savoir si Capital Boun a fini de plonger dans la mer
    /// </summary>
    public void ActivePlongeonFini()
    {
        plongeonFini = true;
    }

    /// <summary>
    /// Crée le sabre de Capital Boun
    /// </summary>
    public void SabreInstance()
    {
        // Only the latest saber is kept, and SabreLance launches that one, so SabreInstance must
        // run before each SabreLance. A saber that is never launched destroys itself after one
        // second.
        instanceSabre = Instantiate(sabre, placementSabre.position, Quaternion.identity);
    }

    /// <summary>
    /// Crée l'effet du plongeon dans la mer
    /// </summary>
    public void EffetPlongeon()
    {
        // The effect is placed 5 units below the boss; the landing effect in EffetAtterrissage
        // uses 2.
        Instantiate(effetPlongeon, new Vector3(transform.position.x, transform.position.y - 5f, 0f), Quaternion.identity);
    }

    /// <summary>
    /// Crée l'effet de l'atterissage
    /// </summary>
    public void EffetAtterrissage()
    {
        Instantiate(effetAtterrissage, new Vector3(transform.position.x, transform.position.y - 2f, 0f), Quaternion.identity);
    }

    /// <summary>
    /// Active le son de mouvement de montrage de sabre
    /// </summary>
    public void MontreSabre()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, montreSabre);
    }

    /// <summary>
    /// Active l'effet du plongeon
    /// </summary>
    public void SonPlongeon()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonPlongeon);
    }

    /// <summary>
    /// Active la boolean dans le sabre pour se lancer
    /// </summary>
    public void SabreLance()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sabreLance);
        instanceSabre.GetComponent<CapitalBounSabre>().Lancer = true;
        // Each launch counts toward the nombreSabresParAction target in AvantRetourPhase2.
        nombreSabres += 1;
    }
    #endregion
    
    #region Unity Specific
    private void Awake()
    {
        animator = GetComponent<Animator>();
        colliderBoun = GetComponent<Collider2D>();
        capitalBounGeneral = GetComponentInParent<CapitalBounGeneral>();
    }

    private void Update()
    {
        // As soon as the player leaves the Normal state, this component disables itself, and
        // OnDisable then freezes the animator and stops every coroutine it started, curve moves
        // included.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            enabled = false;
        }
    }

    private void OnDisable()
    {
        animator.enabled = false;
        StopAllCoroutines();
    }

    private void FixedUpdate()
    {
        // Chases at vitesse per second; 6 units times a 0.02 s fixed step gives 0.12 units per
        // step. While the player's RetourneDegat is true, the boss heads for the point
        // CalculPositionOpposee returns instead of the player.
        if (deplacement) //Déplace Capital Boun pour suivre le déplacement d'Alex
        {
            if (ProjectDreamGeneral.Alex().RetourneDegat())
            {
                destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
            }
            else
            {
                destination = ProjectDreamGeneral.TransformAlex().position;
            }
            transform.position = Vector3.MoveTowards(transform.position, destination, vitesse * Time.fixedDeltaTime);
        }
    }

    public Collider2D ColliderBoun => colliderBoun;

    /// <summary>
    /// Gère la détection de collisions pour détecter les coups portés par Alex
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerStay2D(Collider2D collision)
    {
        // Player blows are matched by tag or by the ChargeSolTrigger name. A gallows that
        // CapitalBounBoulet briefly tags PlayerBlow also matches.
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // OnTriggerStay2D fires on every physics step of an overlap, so this guard lets one
            // blow count only once.
            if (capitalBounGeneral.Vulnerable && instanceFrappe == null)
            {
                switch (capitalBounGeneral.Phase)
                {
                    case 1:
                        StartCoroutine(PriseDegatPhase1());
                        break;
                    case 2:
                        // When CoupsRecus has already reached CoupsNecessaires, this hit ends the
                        // fight instead of wounding.
                        if (capitalBounGeneral.CoupsRecus == capitalBounGeneral.CoupsNecessaires)
                        {
                            StartCoroutine(capitalBounGeneral.FinCombat());
                        }
                        else
                        {
                            StartCoroutine(PriseDegatPhase2());
                        }
                        break;
                }
            }
        } 
    }
    #endregion
}
