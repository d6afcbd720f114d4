/*
 * Runs the boss encounter. Rencontre plays the intro (camera pans, dialogues, storm, name
 * display), then enables CapitalBoun and marks the combat engaged. FixedUpdate then starts phase
 * 1, and when hits reach half of CoupsNecessaires it runs DialogueInterPhase, which starts phase
 * 2. FinCombat plays the defeat and places the key. Phase, CoupsRecus, Vulnerable and CombatEngage
 * come from ConstructeurBoss and are shared with CapitalBoun.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class CapitalBounGeneral : ConstructeurBoss
{
    #region Initialisation des variables
    /// <summary>
    /// Integer half of CoupsNecessaires; for example, 7 gives 3.
    /// </summary>
    private int coupsPourPhase2;

    [SerializeField]
    private Transform spriteVaincu;

    [SerializeField]
    private GameObject capitalBoun,
        changementPriorite;

    /// <summary>
    /// Found in Rencontre and reactivated in FinCombat, so the fight's end depends on the intro
    /// having run.
    /// </summary>
    private GameObject soleil;

    [SerializeField]
    private Animator capitalBounAnimator;

    [SerializeField]
    private Animation changementAmbiance;

    [SerializeField]
    private AudioClip saut,
        cri;

    /// <summary>
    /// Indices 0 to 3 are read, so at least four dialogues are needed.
    /// </summary>
    [SerializeField]
    private ProjectDreamDialogues[] dialogues;

    [SerializeField]
    private ProjectDreamDialogues[] dialoguesFinCombat;

    /// <summary>
    /// Set in Start after a 0.2 s delay.
    /// </summary>
    private CapitalBoun capitalBounComportement;

    #endregion


    #region Rencontre et Fin Combat
    /// <summary>
    /// Fait toute la séquence de rencontre de Capital Boun (dialogues et animation)
    /// </summary>
    /// <returns>IEnumerator</returns>
    public override IEnumerator Rencontre()
    {
        // The sun is found while it is still active, before it is turned off below.
        soleil = GameObject.Find("Soleil(Clone)");
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), capitalBoun.transform);
        // The loop waits until the camera is within 0.1 units of the boss before the music fades
        // and the first dialogue opens.
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, capitalBoun.transform, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.CameraVitesseInitiale();
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        yield return new WaitForSeconds(3.5f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // After the first dialogue, the boss turns to face front and the sun is hidden for the
        // storm animation.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, capitalBounAnimator);
        soleil.SetActive(false);
        changementAmbiance.Play("PluieOrageCommence");
        while (changementAmbiance.isPlaying)
        {
            yield return null;
        }
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        StartCoroutine(AffichageNomExecution(true));
        yield return new WaitForSeconds(Time.deltaTime);
        // One frame passes before AffichageNom is polled.
        while (AffichageNom)
        {
            yield return null;
        }
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        // Enabling the behaviour and setting CombatEngage lets FixedUpdate start phase 1 on its
        // next step.
        capitalBounComportement.enabled = true;
        CombatEngage = true;
        BlocageIndetermineBool = false;
    }

    /// <summary>
    /// Gère le dialogue entre les deux phases du combat
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator DialogueInterPhase()
    {
        // Phase goes from 1 to 2 first, so hits from now on are routed to the phase-2 logic in
        // CapitalBoun.
        Phase += 1;
        StartCoroutine(BlocageIndetermine());
        ProjectDreamGeneral.RegardSprite(capitalBoun.transform.position, ProjectDreamGeneral.TransformAlex().position, capitalBounAnimator);
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, capitalBoun.transform.position, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), capitalBoun.transform);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, capitalBoun.transform, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        Vector3 destination = new Vector3(3.5f, 87.0f, 0);
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);
        capitalBounAnimator.SetTrigger("Saute");
        // These numbers equal CapitalBoun's vitesseSaut, deltaBezier and tangenteBezier defaults.
        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(capitalBoun.transform, 1.35f, 1f, capitalBoun.transform.position, destination, 1.5f, false));
        while (!ProjectDreamGeneral.Distance(capitalBoun.transform, destination, 0.15f))
        {
            yield return null;
        }
        capitalBounComportement.EffetAtterrissage();
        ProjectDreamGeneral.RegardSprite(capitalBoun.transform.position, ProjectDreamGeneral.TransformAlex().position, capitalBounAnimator);
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, capitalBoun.transform.position, ProjectDreamGeneral.AnimatorAlex());
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        changementPriorite.SetActive(true);
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        BlocageIndetermineBool = false;
        // DialogueEntreDeux is cleared only now that Phase is 2, so the check in FixedUpdate
        // cannot fire again.
        DialogueEntreDeux = false;
        StartCoroutine(capitalBounComportement.Phase2());
    }

    /// <summary>
    /// Gère la fin du combat : déplacement de caméra, fuite de Capital Boun vers la mer et placement de la clé
    /// </summary>
    /// <returns>IEnumerator</returns>
    public override IEnumerator FinCombat()
    {
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), spriteVaincu);
        Vector3 destination;
        if (capitalBoun.transform.position.x <= 3.5f)
        {
            destination = new Vector3(capitalBoun.transform.position.x + 2f, capitalBoun.transform.position.y, 0);
        }
        else
        {
            destination = new Vector3(capitalBoun.transform.position.x - 2f, capitalBoun.transform.position.y, 0);
        }
        StartCoroutine(BlocageIndetermine());
        // Phase becomes 3, which PriseDegatPhase2 checks to skip its perch attack.
        Phase += 1;
        capitalBounComportement.ColliderBoun.enabled = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, cri);
        capitalBounAnimator.SetTrigger("FinCombat");
        // Waits for ActiveCoursVersLaMer, then runs the boss straight down to y = 78.75, keeping
        // its x.
        while (!capitalBounComportement.CoursVersLaMer)
        {
            yield return null;
        }
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(7.5f, destination, ProjectDreamGeneral.TransformAlex()));
        capitalBounAnimator.SetTrigger("CoursVersLaMer");
        destination = new Vector3(capitalBoun.transform.position.x, 78.75f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(10f, destination, capitalBoun.transform));
        while (!ProjectDreamGeneral.Distance(capitalBoun.transform, destination, 0.1f))
        {
            yield return null;
        }
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, capitalBoun.transform.position, ProjectDreamGeneral.AnimatorAlex());
        capitalBounAnimator.SetTrigger("Plonge");
        // Waits for ActivePlongeonFini before the jingle, the storm's end and the closing
        // dialogue.
        while (!capitalBounComportement.PlongeonFini)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        ProjectDreamGeneral.Jingle(JingleDefaiteBoss, false, MusiqueApres);
        yield return new WaitForSeconds(2f);
        soleil.SetActive(true);
        changementAmbiance.Play("PluieOrageFinie");
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesFinCombat[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // The key's first placement is the defeated sprite's position. ProcedureFin waits until
        // PlacementCle reports it is done.
        PositionClePremierPlacement = spriteVaincu.position;
        StartCoroutine(PlacementCle());
        while (!PlacementCleFini)
        {
            yield return null;
        }
        ProcedureFin();
    }
    #endregion

    #region Getter/Setter

    public int CoupsPourPhase2 { get => coupsPourPhase2; }
    #endregion

    #region Unity Specific
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        capitalBounComportement = GetComponentInChildren<CapitalBoun>(true);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, capitalBounAnimator);
        // Uses CoupsNecessaires after the 0.2 s wait above.
        coupsPourPhase2 = CoupsNecessaires / 2;
        Preconfiguration();
    }


    private void FixedUpdate()
    {
        // The first physics step after CombatEngage turns true moves Phase from 0 to 1 and starts
        // phase 1 once.
        if (CombatEngage && Phase == 0)
        {
            Phase += 1;
            StartCoroutine(capitalBounComportement.Phase1());
        }
        // DialogueEntreDeux makes this start the interphase only once, even though the condition
        // holds over several steps.
        if (Phase == 1 && CoupsRecus == coupsPourPhase2 && !DialogueEntreDeux)
        {
            DialogueEntreDeux = true;
            StartCoroutine(DialogueInterPhase());
        }
    }
    #endregion
}
