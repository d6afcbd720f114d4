/*
 * Runs the dialogue paths of an NPC who sends the player to a separate dance-floor scene and
 * rewards them on return. Execution picks a path from saved flags: first meeting, repeat after a
 * refusal, or a retry once the mission has been completed. Accepting leads to DaveDanceFloor,
 * which sets the DaveDanceFloor flag and changes scene. When this scene loads again with that flag
 * set, Start runs FinMission, which gives the fairy the first time and a cake on any later run,
 * then clears the flag and saves. Each dialogue step starts ExecutionDialogue and polls
 * GestionDialogues until reading ends before reading the player's choice.
 */
using System.Collections;
using UnityEngine;

public class Dave : ConstructeurPNJ
{
    [SerializeField]
    private GameObject fee;

    [SerializeField]
    private GameObject gateauP1;

    [SerializeField]
    private GameObject apparitionFee;

    [SerializeField]
    private AudioClip jingleFee;

    [SerializeField]
    private AudioClip apparitionGateauP1;

    [SerializeField]
    private ProjectDreamDialogues premiereRencontre;

    [SerializeField]
    private ProjectDreamDialogues premiereRencontreApresRefus;

    [SerializeField]
    private ProjectDreamDialogues siRefus;

    [SerializeField]
    private ProjectDreamDialogues siAccepter;

    [SerializeField]
    private ProjectDreamDialogues retenterMission;

    [SerializeField]
    private ProjectDreamDialogues finDaveDanceFloorFee;

    [SerializeField]
    private ProjectDreamDialogues finDaveDanceFloorGateau;

    /// <summary>
    /// World position where the fairy or the cake reward appears.
    /// </summary>
    private Vector3 positionRecompense = new Vector3(-2.0f, 22.0f, 0.0f);
    /// <summary>
    /// Where Alex is placed just before the scene change.
    /// </summary>
    private Vector3 targetAlex = new Vector3(0.0f, -40.0f, 0.0f);

    private string sceneDaveDanceFloor = "ManoirDeBlacktruveDaveDanceFloor";

    private IEnumerator PremiereRencontre()
    {
        // Set before the dialogue, so the next talk goes to PremierRefus even if the player
        // refuses.
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDejaParle = true;
        StartCoroutine(ExecutionDialogue(premiereRencontre, true));
        
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Choice 2 is refusal; any other result counts as acceptance.
        if (Choix.instance.RetourneResultat() == 2)
        {
            StartCoroutine(ExecutionDialogue(siRefus, true));

            while (GestionDialogues.instance.RetourneLecture())
            {
                yield return null;
            }
        }
        else
        {
            // Not awaited, so the save below runs while the acceptance dialogue is still playing.
            StartCoroutine(AcceptationMission());
        }

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator PremierRefus()
    {
        StartCoroutine(ExecutionDialogue(premiereRencontreApresRefus, true));

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        if (Choix.instance.RetourneResultat() == 2)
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

        // On the first return from the dance floor, DaveDanceFloorAccompli is false and the fairy
        // is given. Every later return finds it true and spawns a cake instead.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloorAccompli == false)
        {
            StartCoroutine(ExecutionDialogue(finDaveDanceFloorFee, true));

            while (GestionDialogues.instance.RetourneLecture())
            {
                yield return null;
            }

            ProcedureDeblocage();

            ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloorAccompli = true;
            
            fee.transform.position = positionRecompense;

            Instantiate(apparitionFee, fee.transform);

            ProjectDreamGeneral.Jingle(jingleFee, false);
        }
        else
        {
            StartCoroutine(ExecutionDialogue(finDaveDanceFloorGateau, true));

            while (GestionDialogues.instance.RetourneLecture())
            {
                yield return null;
            }

            ProcedureDeblocage();
            Instantiate(gateauP1, positionRecompense, Quaternion.identity);
            Instantiate(apparitionFee, positionRecompense, Quaternion.identity);
            ProjectDreamGeneral.EffetSonore(0.3f, apparitionGateauP1);
        }

        ProcedureDeblocage();

        // Clearing the flag stops FinMission from running again on the next load of this scene.
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloor = false;
        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    private IEnumerator AcceptationMission()
    {
        StartCoroutine(ExecutionDialogue(siAccepter, true));

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(DaveDanceFloor());
    }

    private IEnumerator DaveDanceFloor()
    {
        ProjectDreamGeneral.ChangeFormeFondu(3);
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloor = true;
        ProjectDreamGeneral.FonduFermantForme();

        yield return new WaitForSeconds(2.0f);

        // Alex is moved and the scene changed only 2 s after the closing fade has been started.
        ProjectDreamGeneral.TransformAlex().position = targetAlex;
        
        ProjectDreamGeneral.ChangementDeScene(sceneDaveDanceFloor, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
    }

    private IEnumerator RetenterMission()
    {
        StartCoroutine(ExecutionDialogue(retenterMission, true));

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Here only choice 1 restarts the mission; any other result ends the talk with no effect.
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(DaveDanceFloor());
        }
    }

    public override void Execution()
    {
        Interaction = true;

        // A completed mission is checked first, so it takes precedence over the first-meeting and
        // refusal paths.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloorAccompli)
        {
            StartCoroutine(RetenterMission());
        }
        else if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDejaParle == false)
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
        // Turns collisions between layer 7 objects back on; this is a global Physics2D setting,
        // not limited to this NPC.
        Physics2D.IgnoreLayerCollision(7, 7, false);

        ConfigurationPreremplie();

        // After completion, the fairy is moved to the reward spot on load whenever VerificationFee
        // returns false for its id.
        if (fee != null && ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloorAccompli)
        {
            int id = fee.GetComponent<Fee>().RetourneID;

            if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().VerificationFee(id) == false)
            {
                fee.transform.position = positionRecompense;
            }
        }

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloor)
        {
            StartCoroutine(FinMission());
        }
    }

    public override void OnAction()
    {
        // Requires Alex nearby, no interaction already running, and Alex not blocked.
        if (AlexProche && !Interaction && ProjectDreamGeneral.Alex().Blocage == false)
        {
            Execution();
        }
    }
}
