/*
 * Runs a boss fight as a phase machine built on ConstructeurBoss. Rencontre plays the intro
 * cutscene and sets CombatEngage; from then on, Update reads the inherited Phase counter each
 * frame and starts the next coroutine once a minion count or hit count reaches its threshold. Each
 * phase coroutine raises Phase before its first yield, so Update launches it only once. Minion
 * waves alternate with Baron patterns, then InterBaronKaiser swaps the Baron for the Kaiser, and
 * FinCombat closes the fight. Crowd animators react through Effervescance when Alex's
 * RetourneDegat reports true or when CompteNonoss is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaronVonBlacktruveGeneral : ConstructeurBoss
{
    /// <summary>
    /// True during the one-second Effervescance window; Update checks it so that continuing damage
    /// does not restart the crowd reaction every frame.
    /// </summary>
    bool publicEnEffervescance;
    /// <summary>
    /// compteNonoss is cumulative over all three waves, since Update compares it with running sums
    /// of wave sizes. For example, waves of 4, 4 and 4 unlock BaronPhase2 at 8 and InterBaronKaiser
    /// at 12.
    /// </summary>
    int compteNonoss, coupsPourDeuxiemeVagueNonoss, coupsPourTroisiemeVagueNonoss;

    [SerializeField] Transform centrageCamera;
    [SerializeField] GameObject baronVonBlacktruve, kaiserVonDisko, ambianceBase, ambianceDisco, publicDisco, apparitionInterrupteur, dialogueFin;
    [SerializeField] GameObject[] nonossVague1, nonossVague2, nonossVague3, nonossVague1Ombre, nonossVague2Ombre, nonossVague3Ombre, interrupteurs;
    /// <summary>
    /// Holds one rally point per minion slot, so a wave can have at most four minions. The x values
    /// pair up around x = 37.5 (29 + 46 = 33 + 42 = 75), the x at which Rencontre places Alex, the
    /// Baron and the camera.
    /// </summary>
    private Vector3[] rassemblementNonossVague = new[]
    {
        new Vector3(29, 58, 0), new Vector3(33, 58, 0), new Vector3(42, 58, 0), new Vector3(46, 58, 0)
    };

    Animator baronAnimator, kaiserAnimator;
    List<Animator> animPublic;

    [SerializeField] AudioClip interrupteur, saut, atterissage, effervescance, sautNonoss, musiqueKaiserVonDisko;

    /// <summary>
    /// Used at indices 0 to 6: 0 to 2 in Rencontre, 3 in BaronPhase2, 4 in InterBaronKaiser, and 5
    /// and 6 in FinCombat.
    /// </summary>
    [SerializeField] ProjectDreamDialogues[] dialogues;

    BaronVonBlacktruve baronComportement;
    KaiserVonDisko kaiserComportement;

    /// <summary>
    /// Each dialogue step follows the same order: open the interface, wait TEMPSOUVERTUREINTERFACE,
    /// start the dialogue, then poll RetourneLecture until reading ends. Camera moves are awaited
    /// by polling Distance with a 0.1 tolerance.
    /// </summary>
    public override IEnumerator Rencontre()
    {
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));

        ProjectDreamGeneral.CameraChangerCible(10, centrageCamera);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, centrageCamera, 0.1f))
            yield return null;
        ProjectDreamGeneral.CameraVitesseInitiale();

        yield return new WaitForSeconds(1.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, baronAnimator);

        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        yield return new WaitForSeconds(0.25f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, interrupteur);

        // The disco switch happens while the screen is faded out: the Baron's Disko state, the
        // ambience swap and the teleports below stay hidden until FonduOuvrant.
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1);

        baronAnimator.SetBool("Disko", true);

        ambianceBase.SetActive(false);
        ambianceDisco.SetActive(true);

        // Alex stands at y 62 and the Baron 3.5 units higher at 65.5. The camera centre at 63.75
        // is their midpoint.
        ProjectDreamGeneral.TransformAlex().position = new Vector3(37.5f, 71 - 9, 0);
        baronVonBlacktruve.transform.position = new Vector3(37.5f, 71 - 5.5f, 0);
        centrageCamera.position = new Vector3(37.5f, 71 - 7.25f, 0);

        yield return new WaitForSeconds(2);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, interrupteur);

        ProjectDreamGeneral.FonduOuvrant();
        yield return new WaitForSeconds(1);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        StartCoroutine(AffichageNomExecution(true));

        // Waits about one frame after starting the name display, then polls AffichageNom until it
        // clears.
        yield return new WaitForSeconds(Time.deltaTime);

        while (AffichageNom)
            yield return null;

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());

        // Enabling the Baron and setting CombatEngage lets Update begin at Phase 0, which launches
        // the first minion wave.
        baronComportement.enabled = true;

        CombatEngage = true;

        BlocageIndetermineBool = false;
    }

    public override IEnumerator FinCombat()
    {
        StartCoroutine(BlocageIndetermine());

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, kaiserVonDisko.transform.position, ProjectDreamGeneral.AnimatorAlex());

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), kaiserVonDisko.transform);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, kaiserVonDisko.transform, 0.1f))
            yield return null;

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));

        kaiserAnimator.SetFloat("PosesSpeciales", 0.3f);

        yield return new WaitForSeconds(2);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        // The Kaiser jumps to (37.5, 62.5). Its collider is off from take-off until landing.
        Vector3 desti = new Vector3(37.5f, 62.5f, 0);

        ProjectDreamGeneral.RegardSprite(kaiserVonDisko.transform.position, desti, kaiserAnimator);

        kaiserComportement.Collider.enabled = false;

        kaiserAnimator.SetFloat("PosesSpeciales", 0);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, saut);

        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(kaiserVonDisko.transform, 1.25f, 0.9f, kaiserVonDisko.transform.position, desti, 1.25f, false));
        while (!ProjectDreamGeneral.Distance(kaiserVonDisko.transform, desti, 0.1f))
            yield return null;

        ProjectDreamGeneral.NouvelleMusique(MusiqueApres, 1f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, atterissage);
        kaiserAnimator.SetFloat("PosesSpeciales", 0.1f);
        kaiserComportement.Collider.enabled = true;

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, kaiserVonDisko.transform.position, ProjectDreamGeneral.AnimatorAlex());

        StartCoroutine(Effervescance());

        yield return new WaitForSeconds(2);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        StartCoroutine(Effervescance());

        // PlacementCle starts from where the Kaiser landed. The ending dialogue object is
        // activated only after PlacementCleFini turns true.
        PositionClePremierPlacement = kaiserVonDisko.transform.position;

        StartCoroutine(PlacementCle());

        while (!PlacementCleFini)
            yield return null;

        dialogueFin.SetActive(true);

        ProcedureFin();
    }

    IEnumerator NonossVague(GameObject[] nonoss, GameObject[] ombre)
    {
        // Phase is raised in the same frame that Update starts this coroutine, so Update's Phase
        // == 0, 2 or 4 test fails from then on and the wave is not launched twice.
        Phase++;

        yield return new WaitForSeconds(0.75f);

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sautNonoss);

        yield return new WaitForSeconds(Time.deltaTime);

        for (int i = 0; i < nonoss.Length; i++)
        {
            // The shadow marks the rally point before the minion appears and jumps there. Every
            // minion's curve uses the same duration and height.
            ombre[i].transform.position = rassemblementNonossVague[i];

            nonoss[i].GetComponent<NonossBoss>().Apparait();
            StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(nonoss[i].transform, 1.25f, 1f, nonoss[i].transform.position, rassemblementNonossVague[i], 1.5f, false));
        }

        yield return new WaitForSeconds(Time.deltaTime);

        // Only the last minion is waited on, at its own rally point; all jumps start in the same
        // frame with the same duration, so the others are expected to have landed by then.
        while (!ProjectDreamGeneral.Distance(nonoss.Last().transform, rassemblementNonossVague[nonoss.Length - 1], 0.1f))
            yield return null;

        // The loop bound is ombre.Length but it also indexes nonoss, so each wave needs exactly as
        // many shadows as minions. Each landed minion loses its shadow and becomes active.
        for (int i = 0; i < ombre.Length; i++)
        {
            Destroy(ombre[i]);
            StartCoroutine(nonoss[i].GetComponent<NonossBoss>().DevientActif());
        }
    }

    IEnumerator BaronPhase1()
    {
        Phase++;

        // Waits for the Baron's jump to the dance floor to finish, plus about one frame, before
        // starting the first spinning pattern.
        StartCoroutine(baronComportement.SauteDanceFloor());

        while (!baronComportement.SautFini)
            yield return null;

        yield return new WaitForSeconds(Time.deltaTime);

        StartCoroutine(baronComportement.TournoiePhase1());
    }

    IEnumerator BaronPhase2()
    {
        Phase++;

        StartCoroutine(BlocageIndetermine());

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, baronVonBlacktruve.transform.position, ProjectDreamGeneral.AnimatorAlex());

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), baronVonBlacktruve.transform);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, baronVonBlacktruve.transform, 0.1f))
            yield return new WaitForSeconds(Time.deltaTime);

        yield return new WaitForSeconds(1);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        // The camera visits each switch in array order. At each one it spawns the
        // apparitionInterrupteur effect and activates the switch.
        for (int i = 0; i < interrupteurs.Length; i++)
        {
            ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), interrupteurs[i].transform);
            while (!ProjectDreamGeneral.Distance(Camera.main.transform, interrupteurs[i].transform, 0.1f))
                yield return new WaitForSeconds(Time.deltaTime);

            yield return new WaitForSeconds(0.25f);

            GameObject instance = Instantiate(apparitionInterrupteur, interrupteurs[i].transform.position, Quaternion.identity);
            interrupteurs[i].SetActive(true);

            // Unity's overloaded == treats a destroyed object as null, so this waits until the
            // spawned effect has been destroyed before moving to the next switch.
            while (!(instance == null))
                yield return null;

            yield return new WaitForSeconds(0.25f);
        }

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex().position, 0.1f))
            yield return new WaitForSeconds(Time.deltaTime);

        BlocageIndetermineBool = false;

        // Vitesse drops by one before the Baron jumps back and starts the second spinning pattern.
        --baronComportement.Vitesse;

        StartCoroutine(baronComportement.SauteDanceFloor());

        while (!baronComportement.SautFini)
            yield return null;

        yield return new WaitForSeconds(Time.deltaTime);

        StartCoroutine(baronComportement.TournoiePhase2());
    }

    IEnumerator InterBaronKaiser()
    {
        Phase++;

        StartCoroutine(BlocageIndetermine());

        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, baronVonBlacktruve.transform.position, ProjectDreamGeneral.AnimatorAlex());

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), baronVonBlacktruve.transform);
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, baronVonBlacktruve.transform, 0.1f))
            yield return new WaitForSeconds(Time.deltaTime);

        yield return new WaitForSeconds(1);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, interrupteur);

        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), kaiserVonDisko.transform);

        // The Baron is swapped for the Kaiser while the screen is faded out, and the camera is
        // already retargeted on the Kaiser.
        baronVonBlacktruve.SetActive(false);
        kaiserVonDisko.SetActive(true);

        yield return new WaitForSeconds(2);
        ProjectDreamGeneral.FonduOuvrant();
        ProjectDreamGeneral.NouvelleMusique(musiqueKaiserVonDisko, 1.05f);

        yield return new WaitForSeconds(1.5f);

        kaiserAnimator.SetTrigger("Apparition");

        // The Kaiser's behaviour is enabled only after ApparitionFinie turns true and the camera
        // is back on Alex.
        while (!kaiserComportement.ApparitionFinie)
            yield return null;

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        while (!ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex().position, 0.1f))
            yield return new WaitForSeconds(Time.deltaTime);

        BlocageIndetermineBool = false;

        kaiserComportement.enabled = true;
        StartCoroutine(kaiserComportement.SequencePrincipale());
    }

    /// <summary>
    /// Triggers every crowd animator and plays the cheer sound. publicEnEffervescance stays true
    /// for one second. Only Update checks the flag; CompteNonoss and FinCombat start this coroutine
    /// regardless of it.
    /// </summary>
    public IEnumerator Effervescance()
    {
        publicEnEffervescance = true;

        for (int i = 0; i < animPublic.Count; i++)
            animPublic[i].SetTrigger("Effervescance");

        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effervescance);

        yield return new WaitForSeconds(1);

        publicEnEffervescance = false;
    }


    /// <summary>
    /// Unity will not start a coroutine on an inactive or disabled behaviour, so the crowd reaction
    /// is skipped then. The new count is stored either way.
    /// </summary>
    public int CompteNonoss { get => compteNonoss; set { if (isActiveAndEnabled) StartCoroutine(Effervescance()); compteNonoss = value; } }
    public int CoupPourPhase2
    {
        get
        {
            return coupsPourDeuxiemeVagueNonoss;
        }
    }
    public int CoupPourVagueNonoss3
    {
        get
        {
            return coupsPourTroisiemeVagueNonoss;
        }
    }

    IEnumerator Start()
    {
        // Integer division: with CoupsNecessaires = 11 the thresholds are 11 / 3 = 3 and 3 * 2 =
        // 6, not 22 / 3 = 7. The second threshold is always exactly twice the first.
        coupsPourDeuxiemeVagueNonoss = CoupsNecessaires / 3;
        coupsPourTroisiemeVagueNonoss = (CoupsNecessaires / 3) * 2;


        animPublic = publicDisco.GetComponentsInChildren<Animator>().ToList();

        // Random.Range with int arguments excludes its upper bound, so each crowd member gets
        // appearance 0, 1 or 2.
        for (int i = 0; i < animPublic.Count; i++)
            animPublic[i].SetInteger("Apparence", UnityEngine.Random.Range(0, 3));

        // The behaviours and animators below are assigned only after this 0.2 s delay.
        yield return new WaitForSeconds(0.2f);


        baronComportement = baronVonBlacktruve.GetComponent<BaronVonBlacktruve>();

        baronAnimator = baronVonBlacktruve.GetComponent<Animator>();
        // includeInactive finds the Kaiser behaviour even while its object is inactive. The Kaiser
        // object is then hidden until InterBaronKaiser.
        kaiserComportement = GetComponentInChildren<KaiserVonDisko>(true);
        kaiserAnimator = kaiserVonDisko.GetComponent<Animator>();

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, baronAnimator);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, kaiserAnimator);

        kaiserVonDisko.SetActive(false);

        Preconfiguration();
    }

    void Update()
    {
        // Every damage frame outside the one-second window restarts the crowd reaction.
        if (ProjectDreamGeneral.Alex().RetourneDegat() && !publicEnEffervescance)
            StartCoroutine(Effervescance());

        if (CombatEngage)
        {
            if (Phase == 0)
                StartCoroutine(NonossVague(nonossVague1, nonossVague1Ombre));

            // Each kill threshold adds up the lengths of the waves launched so far.
            if (Phase == 1 && compteNonoss == nonossVague1.Length)
                StartCoroutine(BaronPhase1());

            if (Phase == 2 && CoupsRecus >= coupsPourDeuxiemeVagueNonoss)
            {
                // The Baron's platform jump and the next wave start in the same frame.
                // NonossVague's Phase++ keeps this block from repeating.
                StartCoroutine(baronComportement.SautePlateforme());
                StartCoroutine(NonossVague(nonossVague2, nonossVague2Ombre));
            }

            if (Phase == 3 && compteNonoss == nonossVague1.Length + nonossVague2.Length)
                StartCoroutine(BaronPhase2());

            if (Phase == 4 && CoupsRecus >= coupsPourTroisiemeVagueNonoss)
            {
                StartCoroutine(baronComportement.SautePlateforme());
                StartCoroutine(NonossVague(nonossVague3, nonossVague3Ombre));
            }

            if (Phase == 5 && compteNonoss == nonossVague1.Length + nonossVague2.Length + nonossVague3.Length)
                StartCoroutine(InterBaronKaiser());
        }
    }
}
