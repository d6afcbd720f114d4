/*
 * Runs a diving treasure quest. Execution sets Interaction and picks a branch: a retry offer after
 * a success, PremiereRencontre on the first talk, and PremierRefus otherwise. Accepting goes
 * through AcceptationMission to PartirEnPlongee, which fades out, moves Alex and loads the
 * undersea scene. When this scene starts with PlongeeSousMarine set, Start runs FinMission. It
 * picks a dialogue from TresorsRecuperes and rewards a first success with the fairy and later ones
 * with gateauP1. It then clears the dive flag and treasure count and saves. Start also puts back a
 * won fairy not yet recorded.
 */
using System.Collections;
using UnityEngine;

public class MonsieurMartin : ConstructeurPNJ
{
    [SerializeField] private GameObject fee;
    [SerializeField] private GameObject gateauP1;
    [SerializeField] private GameObject apparitionFee;
    [SerializeField] private AudioClip jingleFee;
    [SerializeField] private AudioClip apparitionGateauP1;
    /// <summary>
    /// positionRecompense, (39.5, 5, 0), is where the fairy or gateauP1 appears.
    /// </summary>
    private Vector3 positionRecompense = new Vector3(39.5f, 5, 0);
    /// <summary>
    /// Where Alex is placed just before the undersea scene loads.
    /// </summary>
    private Vector3 targetAlex = new Vector3(-40, -15, 0);
    private string sceneFondsMarins = "ArchipelPacifiqueFondsMarins";
    [SerializeField] private ProjectDreamDialogues premiereRencontre;
    [SerializeField] private ProjectDreamDialogues premiereRencontreApresRefus;
    [SerializeField] private ProjectDreamDialogues siRefus;
    [SerializeField] private ProjectDreamDialogues siAccepter;
    [SerializeField] private ProjectDreamDialogues retenterMission;
    [SerializeField] private ProjectDreamDialogues[] finMission;

    private IEnumerator PremiereRencontre()
    {
        // Set first, so every later talk before a success goes to PremierRefus; it is saved at the
        // end of this coroutine.
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinDejaParle = true;

        StartCoroutine(ExecutionDialogue(premiereRencontre, true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;
        // Choice result 1 is the refusal branch; any other result accepts.
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(siRefus, true));
            while (GestionDialogues.instance.RetourneLecture()) yield return null;
        }
        else
        {
            StartCoroutine(AcceptationMission());
        }

        // Saved without waiting for AcceptationMission, which runs as its own coroutine.
        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator PremierRefus()
    {
        StartCoroutine(ExecutionDialogue(premiereRencontreApresRefus, true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(siRefus, true));
        }
        else
        {
            StartCoroutine(AcceptationMission());
        }
    }

    private IEnumerator FinMission()
    {
        ProcedureBlocage();
        // Counts 0 to 4 index finMission directly, so finMission needs indices 0 to 6. Example: 3
        // treasures plays finMission[3]. Five or more counts as a success.
        if(ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes < 5)
        {
            StartCoroutine(ExecutionDialogue(finMission[ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes], true));
            while(GestionDialogues.instance.RetourneLecture()) yield return null;
        }
        else if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinMissionReussie)
        {
            StartCoroutine(ExecutionDialogue(finMission[5], true));
            while (GestionDialogues.instance.RetourneLecture()) yield return null;
            ProcedureDeblocage();
            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinMissionReussie = true;

            // First success: the existing fairy is moved to the reward spot. Once
            // MonsieurMartinMissionReussie is set, later successes take the else branch.
            fee.transform.position = positionRecompense;
            Instantiate(apparitionFee, fee.transform);
            ProjectDreamGeneral.Jingle(jingleFee, false);
        }
        else {
            StartCoroutine(ExecutionDialogue(finMission[6], true));
            while (GestionDialogues.instance.RetourneLecture()) yield return null;
            ProcedureDeblocage();

            // gateauP1 and the apparition effect are spawned as new objects at the reward spot,
            // not moved there.
            Instantiate(gateauP1, positionRecompense, Quaternion.identity);
            Instantiate(apparitionFee, positionRecompense, Quaternion.identity);
            ProjectDreamGeneral.EffetSonore(0.3f, apparitionGateauP1);
        }

        // Reached on every branch, including the one below five treasures, which has no earlier
        // release.
        ProcedureDeblocage();

        // Clearing the dive flag and count before saving keeps the next load from rerunning
        // FinMission and starts each dive at zero treasures.
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlongeeSousMarine = false;
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes = 0;

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator RetenterMission()
    {
        StartCoroutine(ExecutionDialogue(retenterMission, true));
        while(GestionDialogues.instance.RetourneLecture()) yield return null;
        
        // Only result 2 starts a new dive; any other answer ends the talk.
        if(Choix.instance.RetourneResultat() == 2)
        {
            StartCoroutine(PartirEnPlongee());
        }
    }

    private IEnumerator AcceptationMission()
    {
        StartCoroutine(ExecutionDialogue(siAccepter, true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        StartCoroutine(PartirEnPlongee());
    }

    private IEnumerator PartirEnPlongee()
    {
        // Waits 2 s after starting the closing fade before moving Alex and changing to
        // sceneFondsMarins.
        ProjectDreamGeneral.ChangeFormeFondu(3);
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2);
        ProjectDreamGeneral.TransformAlex().position = targetAlex;
        ProjectDreamGeneral.ChangementDeScene(sceneFondsMarins, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
    }
    public override void Execution()
    {
        // Set at once so that OnAction ignores presses while any branch runs.
        Interaction = true;
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinMissionReussie)
        {
            StartCoroutine(RetenterMission());
        }
        else if(!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinDejaParle)
        {
            StartCoroutine(PremiereRencontre());
        }
        else
        {
            StartCoroutine(PremierRefus());
        }
    }

    public override void Start()
    {
        ConfigurationPreremplie();
        if (fee != null && ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MonsieurMartinMissionReussie)
        {
            int idFee = fee.GetComponent<Fee>().RetourneID;

            if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerificationFee(idFee))
            {
                fee.transform.position = positionRecompense;
            }
        }

        // When this flag is set at load, FinMission runs with no interaction from Alex.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlongeeSousMarine)
        {
            StartCoroutine(FinMission());
        }
    }

    public override void OnAction()
    {
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
}
