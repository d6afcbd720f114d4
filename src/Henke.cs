/*
 * Runs a character's local-collectables quest. Execution locks control and picks a branch from
 * world flags in order. If the quest is finished it runs MissionTerminee; if it is not started,
 * DebutMission; below CollectablesLocauxMax, the in-progress dialogue; otherwise, DialogueFini.
 * DialogueFini and MissionTerminee both run SceneBisous and wait on blocageBisous, which that
 * coroutine clears at its start and sets at its end. Finishing the quest moves the fairy to
 * positionFee with an effect and jingle and saves. Start removes the character until
 * MiniBoss1Vaincu is set and, after the quest, puts back a fairy not yet recorded.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class Henke : ConstructeurPNJ
{
    /// <summary>
    /// False while SceneBisous runs and true once it ends; the callers poll it to wait for the
    /// scene.
    /// </summary>
    private bool blocageBisous;
    /// <summary>
    /// Set by any SceneBisous run; MissionTerminee then picks the second finished dialogue. As a
    /// plain private field it is not saved and starts false on each load.
    /// </summary>
    private bool remetLeCouvert;
    private Vector3 positionFee = new Vector3(-2.5f, 2.5f, 0);
    /// <summary>
    /// Player spots for the kiss, indexed by facing direction Devant, Gauche, Droite, Derriere in that order.
    /// </summary>
    private Vector3[] positionBisou = new Vector3[] { new Vector3(0.6f, 5.7f, 0), new Vector3(1, 5.2f, 0), new Vector3(0.24f, 5.2f, 0), new Vector3(0.6f, 4.7f, 0) };
    [SerializeField] private GameObject fee;
    [SerializeField] private GameObject apparitionFee;
    [SerializeField] private GameObject interlude;
    /// <summary>
    /// Switched off together with ColliderPrincipal for the length of the kiss scene and switched
    /// back on at its end.
    /// </summary>
    [SerializeField] private BoxCollider2D forcageCollider;
    [SerializeField] private AudioClip jingleFee;
    [SerializeField] private AudioClip bisou;
    [SerializeField] private TMP_Text texteInterlude;
    [SerializeField] private ProjectDreamDialogues dialogueDebutMission;
    [SerializeField] private ProjectDreamDialogues dialogueEnCours;
    [SerializeField] private ProjectDreamDialogues[] dialogueTousFruit;
    [SerializeField] private ProjectDreamDialogues[] dialogueTermine;

    private IEnumerator DebutMission()
    {
        StartCoroutine(ExecutionDialogue(dialogueDebutMission, true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        // The quest start is saved at once, so the next talk goes on to the collectable count
        // checks.
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocaux = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        ProcedureDeblocage();
    }

    private IEnumerator DialogueFini()
    {
        // dialogueTousFruit is used by index: 0 before the kiss, 1 as the interlude text inside
        // SceneBisous, and 2 after it, so it needs at least three entries.
        StartCoroutine(ExecutionDialogue(dialogueTousFruit[0], true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        // SceneBisous runs up to its first yield inside this call and clears blocageBisous before
        // that yield, so the wait below cannot pass early on a stale true.
        StartCoroutine(SceneBisous());
        while (!blocageBisous) yield return null;

        StartCoroutine(ExecutionDialogue(dialogueTousFruit[2], true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;
        ProcedureDeblocage();

        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocauxFinie = true;
        // The fairy is placed only after the completion flag is set, which matches what Start
        // restores on load.
        fee.transform.position = positionFee;
        Instantiate(apparitionFee, fee.transform);
        ProjectDreamGeneral.Jingle(jingleFee, false);
        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator MissionTerminee()
    {
        // dialogueTermine[0] plays until a kiss scene has run in this session, and
        // dialogueTermine[1] afterwards.
        if (!remetLeCouvert)
        {
            StartCoroutine(ExecutionDialogue(dialogueTermine[0], true));
        }
        else
        {
            StartCoroutine(ExecutionDialogue(dialogueTermine[1], true));
        }
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        StartCoroutine(SceneBisous());
        while (!blocageBisous) yield return null;

        ProcedureDeblocage();
    }

    private IEnumerator SceneBisous()
    {
        remetLeCouvert = true;
        // The direction is corrected and the scene animator swapped in before the one-frame wait,
        // and only then is the direction read by the switch.
        ProjectDreamGeneral.Alex().CorrectionDirection();
        ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.Cle);
        blocageBisous = false;

        ColliderPrincipal.enabled = false;
        forcageCollider.enabled = false;

        yield return new WaitForSeconds(Time.deltaTime);

        // Example: facing Gauche puts Alex at (1, 5.2); a direction outside these four cases
        // leaves the position unchanged.
        switch (ProjectDreamGeneral.Alex().RetourneDirection)
        {
            case (int)Orientations.Devant:
                ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());
                ProjectDreamGeneral.TransformAlex().position = positionBisou[0];
                break;
            case (int)Orientations.Gauche:
                ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, ProjectDreamGeneral.AnimatorAlex());
                ProjectDreamGeneral.TransformAlex().position = positionBisou[1];
                break;
            case (int)Orientations.Droite:
                ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, ProjectDreamGeneral.AnimatorAlex());
                ProjectDreamGeneral.TransformAlex().position = positionBisou[2];
                break;
            case (int)Orientations.Derriere:
                ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
                ProjectDreamGeneral.TransformAlex().position = positionBisou[3];
                break;
        }

        yield return new WaitForSeconds(0.75f);
        // The pose values 0.4 and 1.3 are set together for the kiss; both go back to 0 at the end
        // of the scene.
        Animator.SetFloat("PosesSpeciales", 0.4f);
        ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 1.3f);
        ProjectDreamGeneral.Alex().Donnees.PointsCoeur = ProjectDreamGeneral.Alex().Donnees.PointsCoeurMax;
        ProjectDreamGeneral.EffetSonore(0.3f, bisou);

        yield return new WaitForSeconds(1);
        interlude.SetActive(true);
        ProjectDreamGeneral.HudVisible(false);
        // The text comes from the table and first key of dialogueTousFruit[1], so this array is
        // needed even when the scene is reached from MissionTerminee.
        texteInterlude.text = LocalizationSettings.StringDatabase.GetLocalizedString(dialogueTousFruit[1].table, dialogueTousFruit[1].cle[0]);

        // After 2.5 s every change made for the scene is undone, and blocageBisous is set last, so
        // callers resume only once that state is back.
        yield return new WaitForSeconds(2.5f);
        ColliderPrincipal.enabled = true;
        forcageCollider.enabled = true;
        Animator.SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.defaut);
        interlude.SetActive(false);
        ProjectDreamGeneral.HudVisible(true);

        blocageBisous = true;
    }

    public override void Execution()
    {
        ProcedureBlocage();
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocauxFinie)
        {
            StartCoroutine(MissionTerminee());
            return;
        }
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocaux)
        {
            StartCoroutine(DebutMission());
            return;
        }
        // Collected count below the world maximum gives the in-progress dialogue; at or above it,
        // the completion scene.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocaux && ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbCollectablesLocaux < ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(DialogueSimple(dialogueEnCours));
            return;
        }
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocaux && ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().NbCollectablesLocaux >= ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(DialogueFini());
            return;
        }
    }

    public override void Start()
    {
        ConfigurationPreremplie();
        ConfigurationDialoguePossible();

        // Destroy takes effect after the current frame, so the fairy check below still runs on
        // this call.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MiniBoss1Vaincu)
        {
            Destroy(transform.parent.gameObject);
        }

        if (fee != null && ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().QueteCollectablesLocauxFinie)
        {
            int idFee = fee.GetComponent<Fee>().RetourneID;

            // The fairy is moved back only when VerificationFee returns false for its ID.
            if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerificationFee(idFee))
            {
                fee.transform.position = positionFee;
            }
        }
    }

    void Update()
    {
        // Follows Alex with its facing except while an interaction is running.
        if (!Interaction) ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, Animator);
    }

    public override void OnAction()
    {
        // Ignored while an interaction runs or Alex is locked.
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
}
