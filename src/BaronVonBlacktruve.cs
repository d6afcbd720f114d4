/*
 * Runs a boss through jumps, a phase-one spin cycle and a switch-driven phase-two spin cycle, all
 * as coroutines that hand control to each other. Shared fight state such as Vulnerable, CoupsRecus
 * and the hit thresholds lives on the parent BaronVonBlacktruveGeneral. Start hides every switch
 * and begins the platform jump. TournoiePhase1 spins, opens a timed vulnerable window, and either
 * loops or takes a hit. TournoiePhase2 waits until all switches are pressed, then registers a hit
 * and re-arms the switches. Callers must set tournoie through ActiveTournoie before either spin
 * phase continues, and call AnimationFinie before a phase-two hit completes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaronVonBlacktruve : MonoBehaviour
{
    /// <summary>
    /// tempsTournoie is how long a phase-one spin lasts, in seconds; it grows by
    /// DELAISTOURNOIEAJOUT after each phase-one hit (6, then 8, then 10). vitesse is the chase
    /// speed in units per second used by FixedUpdate.
    /// </summary>
    private float tempsTournoie = 6,vitesse = 6;
    /// <summary>
    /// tournoie gates both the spin-phase wait loops and the chasing in FixedUpdate. animationFinie
    /// is set by AnimationFinie and cleared once PriseDegatTourniquetPhase2 has consumed it.
    /// </summary>
    private bool sautFini,tournoie,animationFinie;
    /// <summary>
    /// vulnerabilite counts half-second ticks of the vulnerable window. interrupteursCompte counts
    /// pressed switches: BaronInterrupteurs.Effet raises it and phase two resets it to 0.
    /// </summary>
    private int vulnerabilite,interrupteursCompte;
    private const float DELAISTOURNOIEAJOUT = 2;
    private Vector3 destinationPlateforme = new(37.5f,76.5f),destinationDanceFloor = new(37.5f,68),destination;
    [SerializeField]private GameObject effetFrappe;
    /// <summary>
    /// While this spawned hit effect still exists, OnTriggerStay2D accepts no new hit.
    /// </summary>
    private GameObject instanceFrappe;
    private Collider2D colliderBaron;
    private Animator animator;
    [SerializeField]private AudioClip saut,tournoieSon,atterissage,criBlesse,foudroie,cligneYeux,debarraPoussiere;
    private BaronVonBlacktruveGeneral baronGeneral;
    private List<BaronInterrupteurs> baronInterrupteurs;

    public bool SautFini { get => sautFini; }
    public bool TournoieBool { get => tournoie; set => tournoie = value; }
    public int InterrupteursCompte { get => interrupteursCompte; set => interrupteursCompte = value; }
    public float Vitesse { get => vitesse; set => vitesse = value; }

    /// <summary>
    /// Faces the platform and starts a curved move as a separate coroutine. It then polls until it
    /// is within 0.1 units of the target, sets the landing pose 0.5 and restores the collider.
    /// SautFini reads false for the whole flight.
    /// </summary>
    public IEnumerator SautePlateforme()
    {
        ProjectDreamGeneral.RegardSprite(transform.position, destinationPlateforme, animator);
        // With the collider off, OnTriggerStay2D receives no contacts during the jump.
        colliderBaron.enabled = false;
        animator.SetFloat("PosesSpeciales", 0);
        sautFini = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,saut);
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform,1.25f,0.9f,transform.position,destinationPlateforme,1.25f,false));
        while(!ProjectDreamGeneral.Distance(transform,destinationPlateforme,0.1f))
        {
            yield return null;
        }
        sautFini = true;
        animator.SetFloat("PosesSpeciales", 0.5f);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,atterissage);
        colliderBaron.enabled = true;
    }
    /// <summary>
    /// Follows the same sequence as SautePlateforme but targets the dance floor. On landing it
    /// leaves the pose at 0 instead of setting 0.5.
    /// </summary>
    public IEnumerator SauteDanceFloor()
    {
        ProjectDreamGeneral.RegardSprite(transform.position, destinationDanceFloor, animator);
        colliderBaron.enabled = false;
        animator.SetFloat("PosesSpeciales", 0);
        sautFini = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,saut);
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform,1.25f,0.9f,transform.position,destinationDanceFloor,1.25f,false));
        while(!ProjectDreamGeneral.Distance(transform,destinationDanceFloor,0.1f))
        {
            yield return null;
        }
        sautFini = true;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,atterissage);
        colliderBaron.enabled = true;
    }
    /// <summary>
    /// Holds pose 0.6 until ActiveTournoie sets tournoie. It then spins under the EnemyStrong1 tag
    /// for tempsTournoie seconds before opening the vulnerable window.
    /// </summary>
    public IEnumerator TournoiePhase1()
    {
        animator.SetFloat("PosesSpeciales", 0.6f);
        while(!tournoie)
        {
            yield return null;
        }
        gameObject.tag = "EnemyStrong1";
        animator.SetFloat("PosesSpeciales", 0.7f);
        yield return new WaitForSeconds(tempsTournoie);
        StartCoroutine(VulnerableTourniquet());
    }
    private IEnumerator VulnerableTourniquet()
    {
        // Clearing tournoie stops the chase in FixedUpdate, and removing the tag ends the spinning
        // state.
        tournoie = false;
        gameObject.tag = "Untagged";
        animator.SetFloat("PosesSpeciales", 0.8f);
        vulnerabilite = 0;
        // The counter coroutine ticks every 0.5 s, so reaching 5 ends the window after about 2.5
        // s.
        StartCoroutine(DesactiveVulnerabiliteTourniquet());
        baronGeneral.Vulnerable = true;
        while (vulnerabilite < 5)
        {
            yield return null;
        }
        // Vulnerable still being true means no hit landed during the window, so with CoupsRecus at
        // most a third of CoupsNecessaires the spin repeats. A hit clears Vulnerable, and
        // PriseDegatTourniquetPhase1 then decides whether to restart instead.
        if(baronGeneral.Vulnerable && baronGeneral.CoupsRecus <= (baronGeneral.CoupsNecessaires / 3))
        {
            baronGeneral.Vulnerable = false;
            StartCoroutine(TournoiePhase1());
        }   
    }
    private IEnumerator DesactiveVulnerabiliteTourniquet()
    {
        vulnerabilite = 0;
        while (vulnerabilite < 5)
        {
            yield return new WaitForSeconds(0.5f);
            vulnerabilite++;
        }
    }
    private IEnumerator PriseDegatTourniquetPhase1()
    {
        animator.SetFloat("PosesSpeciales", 0);
        instanceFrappe = Instantiate(effetFrappe,transform.position,Quaternion.identity);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,criBlesse);
        StartCoroutine(baronGeneral.Effervescance());
        // Vulnerable is cleared one frame later; the non-null instanceFrappe blocks repeat hits in
        // the meantime.
        yield return null;
        baronGeneral.Vulnerable = false;
        baronGeneral.CoupsRecus++;
        yield return new WaitForSeconds(0.5f);
        // Example with CoupPourPhase2 = 3: hits 1 and 2 restart phase one with 8 s and then 10 s
        // spins, and hit 3 ends this loop.
        if(baronGeneral.CoupsRecus < baronGeneral.CoupPourPhase2)
        {
            tempsTournoie += DELAISTOURNOIEAJOUT;
            StartCoroutine(TournoiePhase1());
        }
    }
    public IEnumerator TournoiePhase2()
    {
       animator.SetFloat("PosesSpeciales", 0.6f);
        while(!tournoie)
        {
            yield return null;
        }
        gameObject.tag = "EnemyStrong1";
        animator.SetFloat("PosesSpeciales", 0.7f);
        // Waits until every switch found in Start has counted; with no switches found, the loop
        // passes at once.
        while (interrupteursCompte < baronInterrupteurs.Count)
        {
            yield return null;
        }
        // Waiting Time.deltaTime seconds amounts to roughly one frame before the pose change.
        yield return new WaitForSeconds(Time.deltaTime);
        animator.SetFloat("PosesSpeciales", 0);
        StartCoroutine(PriseDegatTourniquetPhase2());
    }
    private IEnumerator PriseDegatTourniquetPhase2()
    {
        tournoie = false;
        gameObject.tag = "Untagged";
        yield return new WaitForSeconds(Time.deltaTime);
        StartCoroutine(baronGeneral.Effervescance());
        animator.SetFloat("PosesSpeciales", 0.9f);
        yield return new WaitForSeconds(Time.deltaTime);
        // AnimationFinie sets this flag, and resetting it afterwards makes the next cycle wait
        // again.
        while (!animationFinie)
        {
            yield return null;
        }
        yield return new WaitForSeconds(Time.deltaTime);
        animationFinie = false;
        animator.SetFloat("PosesSpeciales", 0);
        yield return new WaitForSeconds(0.25f);
        baronGeneral.CoupsRecus++;
        // Below CoupPourVagueNonoss3, the switches are sent the Retour trigger, unmarked and
        // recounted from 0 for another phase-two cycle. Otherwise the BaronInterrupteurs
        // components are destroyed.
        if(baronGeneral.CoupsRecus < baronGeneral.CoupPourVagueNonoss3)
        {
            for (int i = 0; i < baronInterrupteurs.Count; i++)
            {
                baronInterrupteurs[i].Animator.SetTrigger("Retour");
                baronInterrupteurs[i].DejaEnfonce = false;
            }
            interrupteursCompte = 0;
            StartCoroutine(TournoiePhase2());
        }else
        {
            for (int i = 0; i < baronInterrupteurs.Count; i++)
            {
                Destroy(baronInterrupteurs[i]);
            }
        }
    }
    public void ActiveTournoie()
    {
        tournoie = true;
    }
    public void AnimationFinie()
    {
        animationFinie = true;
    }
    public void JoueTournoieSon()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,tournoieSon);
    }
    public void JoueFoudroie()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,foudroie);
    }
    public void JoueClineYeux()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,cligneYeux);
    }
    public void JoueDebarraPoussiere()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,debarraPoussiere);
    }
    public void Effervescance()
    {
        // Because the coroutine is started on this component, StopAllCoroutines in OnDisable also
        // stops it.
        StartCoroutine(baronGeneral.Effervescance());
    }
    private void Start()
    {
        baronGeneral = GetComponentInParent<BaronVonBlacktruveGeneral>();
        colliderBaron = GetComponent<Collider2D>();
        animator = GetComponent<Animator>();
        // The true argument includes inactive objects, so switches are found even before they are
        // shown, and they stay hidden here.
        baronInterrupteurs = FindObjectsOfType<BaronInterrupteurs>(true).ToList();
        for(int i = 0; i < baronInterrupteurs.Count; i++)
        {
            baronInterrupteurs[i].gameObject.SetActive(false); 
        }
        StartCoroutine(SautePlateforme());
    }
    private void Update()
    {
        // As soon as the player leaves the Normal state, this component disables itself, and
        // OnDisable freezes the boss.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal) { enabled = false; }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // A player blow counts only during the vulnerable window, while no hit effect is
            // alive, and while the parent reports Phase 2.
            if(baronGeneral.Vulnerable && instanceFrappe == null && baronGeneral.Phase == 2)
            {
                StartCoroutine(PriseDegatTourniquetPhase1());
            }
        }
    }
    private void FixedUpdate()
    {
        if(tournoie)
        {
            if(ProjectDreamGeneral.Alex().RetourneDegat())
            {
                // While RetourneDegat is true the baron heads for the point opposite the player;
                // otherwise it heads straight at the player.
                destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
            }else
            {
                destination = ProjectDreamGeneral.TransformAlex().position;
            }
            // Example: with vitesse 6 and a 0.02 s fixed step, the baron moves at most 0.12 units
            // per step.
            transform.position = Vector3.MoveTowards(transform.position, destination , vitesse * Time.fixedDeltaTime);
        }
    }
    private void OnDisable()
    {
        animator.enabled = false;
        // Stopping every coroutine here halts the jumps, spin loops and effect coroutines started
        // on this component.
        StopAllCoroutines();
    }
}
