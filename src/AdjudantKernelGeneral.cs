/*
 * Runs the scripted boss encounter as a chain of coroutines. Rencontre plays the intro through
 * dialogues[0] to [4], then enables the AdjudantKernel behaviour and sets CombatEngage. Update
 * then starts Phase1 once and, when the hit count reaches the halfway threshold, runs
 * DialogueInterPhase, which plays dialogues[5] and starts Phase2. FinCombat plays the defeat
 * sequence through dialoguesFinCombat[0] to [3] and ends with ProcedureFin. Phase,
 * DialogueEntreDeux, CombatEngage and BlocageIndetermineBool are the shared flags that keep each
 * step from running twice, and Start must finish its 0.2 s delay before the combat code can use
 * the behaviour reference.
 */
using System.Collections;
using UnityEngine;

public class AdjudantKernelGeneral : ConstructeurBoss
{
    /// <summary>
    /// Set in Start to CoupsNecessaires / 2 with integer division, so 15 gives 7. Update compares
    /// it to CoupsRecus with ==, so the interphase starts only when the hit count equals this value
    /// exactly.
    /// </summary>
    private int coupsPourPhase2;

    [SerializeField]
    private GameObject caporalCorposticot;

    [SerializeField]
    private GameObject adjudantKernel;

    [SerializeField]
    private GameObject atterissageKernel;

    [SerializeField]
    private GameObject effetExplosion;

    [SerializeField]
    private GameObject priorite1;

    [SerializeField]
    private GameObject priorite2;

    [SerializeField]
    private GameObject sergentBibi;

    [SerializeField]
    private GameObject soldatBeezbi;

    [SerializeField]
    private GameObject dialogueKernel;

    [SerializeField]
    private Transform recentreCamera;

    [SerializeField]
    private Transform groupeSprite;

    [SerializeField]
    private Transform groupeSpriteFin;

    [SerializeField]
    private SpriteRenderer sprite;

    [SerializeField]
    private Animator caporalCorposticotAnimator;

    [SerializeField]
    private Animator adjudantKernelAnimator;

    /// <summary>
    /// Only its length is read, to time the grenade intro in Rencontre.
    /// </summary>
    [SerializeField]
    private AnimationClip referenceDuree;

    [SerializeField]
    private AudioClip vinyle;

    /// <summary>
    /// Read by fixed index: Rencontre uses 0 to 4 and DialogueInterPhase uses 5, so at least six
    /// entries are needed.
    /// </summary>
    [SerializeField]
    private ProjectDreamDialogues[] dialogues;

    /// <summary>
    /// FinCombat reads indexes 0 to 3, so four entries are needed.
    /// </summary>
    [SerializeField]
    private ProjectDreamDialogues[] dialoguesFinCombat;

    /// <summary>
    /// Found in Start after the 0.2 s delay and null before that. Update touches it only once
    /// CombatEngage is true.
    /// </summary>
    private AdjudantKernel adjudantKernelComportement;

    public override IEnumerator Rencontre()
    {
        // Turns the player sprite to face Derriere before the camera pans away to the caporal.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), caporalCorposticot.transform);
        // Each pass waits about one frame until the camera is within 0.1 units of the caporal, and
        // only then restores the normal camera speed.
        while (ProjectDreamGeneral.Distance(Camera.main.transform, caporalCorposticot.transform, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.CameraVitesseInitiale();
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        yield return new WaitForSeconds(2);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, caporalCorposticotAnimator);
        // The same pattern comes before each new dialogue: start Ouverture, wait
        // TEMPSOUVERTUREINTERFACE so the interface is open, start the dialogue, then poll
        // RetourneLecture until reading ends.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, caporalCorposticotAnimator);
        StartCoroutine(ProjectDreamGeneral.Saut(30, new Vector3(-0.5f, 50, 0), adjudantKernel));
        // Waits until the jump to (-0.5, 50) is within 0.1 units before the camera follows and the
        // landing effect spawns there.
        while (ProjectDreamGeneral.Distance(adjudantKernel.transform, new Vector3(-0.5f, 50, 0), 0.1f) == false)
        {
            yield return null;
        }
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), adjudantKernel.transform);
        Instantiate(atterissageKernel, adjudantKernel.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        // Targets 7.5 units below where the boss landed; landing at y 50 gives y 42.5.
        Vector3 destinationKernel = new Vector3(adjudantKernel.transform.position.x, adjudantKernel.transform.position.y - 7.5f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(3, destinationKernel, adjudantKernel.transform));
        while (ProjectDreamGeneral.Distance(adjudantKernel.transform, destinationKernel, 0.1f) == false)
        {
            yield return null;
        }

        StartCoroutine(AffichageNomExecution(true));
        // The one-frame wait lets AffichageNomExecution run before AffichageNom is polled. The
        // loop then holds until the name display clears.
        yield return new WaitForSeconds(Time.deltaTime);
        while (AffichageNom == true)
        {
            yield return null;
        }

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), recentreCamera);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        adjudantKernelAnimator.SetBool("Enerve", true);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION, vinyle);
        // dialogues[2] starts straight after the previous dialogue, without another Ouverture,
        // together with the Enerve animation, camera effect and sound.
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        adjudantKernelAnimator.SetFloat("GrenadeIntro", 1);
        float duree = 0;
        // Adds up frame time until it passes the clip length minus 0.5 s, so a 2 s clip releases
        // the explosion after about 1.5 s.
        while (duree <= referenceDuree.length - 0.5f)
        {
            duree = duree + Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        adjudantKernelAnimator.SetFloat("GrenadeIntro", 0);
        Instantiate(effetExplosion, caporalCorposticot.transform.position, Quaternion.identity);
        caporalCorposticotAnimator.SetTrigger("Valdingue");
        yield return new WaitForSeconds(0.5f);
        // The caporal is destroyed 0.5 s after its Valdingue trigger. No later code in this class
        // refers to it or its animator.
        Destroy(caporalCorposticot);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), adjudantKernel.transform);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        adjudantKernelAnimator.SetBool("Enerve", false);
        // A second descent, 5 units below the current position.
        destinationKernel = new Vector3(adjudantKernel.transform.position.x, adjudantKernel.transform.position.y - 5, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(3, destinationKernel, adjudantKernel.transform));
        while (ProjectDreamGeneral.Distance(adjudantKernel.transform, destinationKernel, 0.1f) == false)
        {
            yield return null;
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Control returns to the player here. Once CombatEngage is true, Update starts Phase1 on
        // its next run.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        CombatEngage = true;
        BlocageIndetermineBool = false;
        adjudantKernelComportement.enabled = true;
        adjudantKernelAnimator.SetBool("CombatEngage", true);
    }

    /// <summary>
    /// Entered once, from Update, when phase 1 reaches coupsPourPhase2 hits.
    /// </summary>
    private IEnumerator DialogueInterPhase()
    {
        // Moving Phase from 1 to 2 keeps Update's phase-1 check from firing again.
        Phase++;
        StartCoroutine(BlocageIndetermine());
        // The collider stays off for the whole cutscene and is re-enabled only after the propeller
        // animation.
        adjudantKernelComportement.ColliderKernel.enabled = false;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), adjudantKernel.transform);
        while (ProjectDreamGeneral.Distance(Camera.main.transform, adjudantKernel.transform, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.CameraVitesseInitiale();
        adjudantKernelAnimator.SetBool("InterPhase", true);
        yield return new WaitForSeconds(0.5f);

        // A fixed arena point that the boss flies to at speed 6 before speaking.
        Vector3 destination = new Vector3(-0.5f, 44.5f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(6, destination, adjudantKernel.transform));
        while (ProjectDreamGeneral.Distance(adjudantKernel.transform, destination, 0.1f) == false)
        {
            yield return null;
        }

        adjudantKernelAnimator.SetTrigger("Ressort");
        adjudantKernelComportement.AudioSourceSecondaire.Stop();
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, adjudantKernel.transform.position, ProjectDreamGeneral.AnimatorAlex());
        // recentreCamera is reused as the camera target, moved to 1 unit above the boss.
        recentreCamera.position = new Vector3(adjudantKernel.transform.position.x, adjudantKernel.transform.position.y + 1, 0);
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), recentreCamera);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Swaps priorite1 for priorite2 and raises the sprite's sortingOrder to 4. FinCombat
        // reverses all three steps.
        priorite1.SetActive(false);
        sprite.sortingOrder = 4;
        priorite2.SetActive(true);
        adjudantKernelAnimator.SetTrigger("HeliceSort");
        yield return new WaitForSeconds(2.5f);
        adjudantKernelComportement.ColliderKernel.enabled = true;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        // DialogueEntreDeux goes back to false, but the check in Update also needs Phase == 1, so
        // the interphase cannot restart.
        BlocageIndetermineBool = false;
        DialogueEntreDeux = false;
        StartCoroutine(adjudantKernelComportement.Phase2());
    }

    public override IEnumerator FinCombat()
    {
        StartCoroutine(BlocageIndetermine());
        adjudantKernelComportement.ColliderKernel.enabled = false;
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        yield return new WaitForSeconds(0.5f);
        Phase++;
        adjudantKernelAnimator.SetBool("Vaincu", true);
        adjudantKernelComportement.CriFinal();
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), groupeSpriteFin);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesFinCombat[0]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        adjudantKernelAnimator.SetTrigger("ReprendVol");
        // The defeated boss rises back to a fixed point at speed 5 before the defeat jingle plays.
        Vector3 destination = new Vector3(-0.5f, 45, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(5, destination, adjudantKernel.transform));
        while (ProjectDreamGeneral.Distance(adjudantKernel.transform, destination, 0.1f) == false)
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, adjudantKernel.transform.position, ProjectDreamGeneral.AnimatorAlex());
        // Plays JingleDefaiteBoss and hands over to MusiqueApres, with false passed through as
        // given.
        ProjectDreamGeneral.Jingle(JingleDefaiteBoss, false, MusiqueApres);
        yield return new WaitForSeconds(0.2f);
        adjudantKernelAnimator.SetTrigger("VaincuTrigger");
        yield return new WaitForSeconds(2);
        priorite2.SetActive(false);
        sprite.sortingOrder = 0;
        priorite1.SetActive(true);

        // Both characters jump at once, but only sergentBibi's arrival is awaited, followed by one
        // extra frame before the camera moves to him.
        StartCoroutine(ProjectDreamGeneral.Saut(30, new Vector3(-0.5f, 40, 0), sergentBibi));
        StartCoroutine(ProjectDreamGeneral.Saut(30, new Vector3(-5, 41, 0), soldatBeezbi));
        while (ProjectDreamGeneral.Distance(sergentBibi.transform, new Vector3(-0.5f, 40, 0), 0.1f) == false)
        {
            yield return null;
        }
        yield return null;

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), sergentBibi.transform);
        // The two characters turn toward each other for dialoguesFinCombat[1].
        ProjectDreamGeneral.RegardSprite(sergentBibi.transform.position, soldatBeezbi.transform.position, sergentBibi.GetComponent<Animator>());
        ProjectDreamGeneral.RegardSprite(soldatBeezbi.transform.position, sergentBibi.transform.position, soldatBeezbi.GetComponent<Animator>());
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesFinCombat[1]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Key placement starts from soldatBeezbi's position, and the sequence holds until
        // PlacementCleFini is set.
        PositionClePremierPlacement = soldatBeezbi.transform.position;
        StartCoroutine(PlacementCle());
        while (PlacementCleFini == false)
        {
            yield return null;
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesFinCombat[2]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, sergentBibi.transform.position, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.RegardSprite(sergentBibi.transform.position, ProjectDreamGeneral.TransformAlex().position, sergentBibi.GetComponent<Animator>());
        ProjectDreamGeneral.RegardSprite(soldatBeezbi.transform.position, ProjectDreamGeneral.TransformAlex().position, soldatBeezbi.GetComponent<Animator>());
        // Starts straight after the previous dialogue without reopening the interface, once the
        // player and both characters face each other.
        GestionDialogues.instance.DemarreDialogue(dialoguesFinCombat[3]);
        while (GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // The true argument lets GetComponentInChildren find SimplePNJ on inactive children. The
        // collider and dialogueKernel are re-enabled before ProcedureFin.
        sergentBibi.GetComponentInChildren<SimplePNJ>(true).enabled = true;
        soldatBeezbi.GetComponentInChildren<SimplePNJ>(true).enabled = true;
        adjudantKernelComportement.ColliderKernel.enabled = true;
        dialogueKernel.SetActive(true);
        ProcedureFin();
    }

    private IEnumerator Start()
    {
        // Everything below runs 0.2 s after Start, including Preconfiguration.
        yield return new WaitForSeconds(0.2f);
        adjudantKernelComportement = GetComponentInChildren<AdjudantKernel>(true);
        coupsPourPhase2 = CoupsNecessaires / 2;
        Preconfiguration();
    }

    private void Update()
    {
        // Phase is moved to 1 in the same frame that Phase1 starts, so Phase1 is started once.
        if (CombatEngage == true)
        {
            if (Phase == 0)
            {
                Phase++;
                StartCoroutine(adjudantKernelComportement.Phase1());
            }
            // All three conditions must hold, and DialogueEntreDeux is set before the coroutine
            // starts, so only one DialogueInterPhase runs.
            if (Phase == 1 && CoupsRecus == coupsPourPhase2 && DialogueEntreDeux == false)
            {
                DialogueEntreDeux = true;
                StartCoroutine(DialogueInterPhase());
            }
        }
    }
}
