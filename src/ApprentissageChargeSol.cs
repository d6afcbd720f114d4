/*
 * Runs a one-off teaching scene that Alex starts by interacting. Etape locks control and turns the
 * two characters toward each other. It fades in with an effect, plays the dialogue for the current
 * platform, fades out, records ChargeSolApprise, saves and destroys the parent. Awake destroys the
 * parent at load once that flag is set, so the scene is gone after it has been saved as learned.
 * OnAction is the entry point, and Execution only starts the Etape coroutine.
 */
using System.Collections;
using UnityEngine;

public class ApprentissageChargeSol : ConstructeurPNJ
{
    [SerializeField] private GameObject parent;
    [SerializeField] private GameObject effetRdF;
    [SerializeField] private GameObject ombre;
    [SerializeField] private ProjectDreamDialogues dialogue;
    [SerializeField] private ProjectDreamDialogues dialogueXbox;
    [SerializeField] private ProjectDreamDialogues dialoguePlaystation;

    private IEnumerator Etape()
    {
        ProcedureBlocage();

        // Facing is forced here rather than worked out from positions: this character faces Devant
        // and Alex faces Derriere.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, Animator);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());

        Instantiate(effetRdF, parent.transform);
        StartCoroutine(AfficherEnFondu());
        while (ClampFondu) yield return null;
        ombre.SetActive(true);

        // Desktop players, editors and Android all use the generic dialogue; every other platform
        // falls through to the switch.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ExecutionDialogue(dialogue, true));
        }
        else
        {
            // PS4 and PS5 get the PlayStation dialogue, and the Xbox targets and WSAPlayerX64 get
            // the Xbox one. Any platform not listed starts no dialogue here.
            switch (Application.platform)
            {
                case RuntimePlatform.PS4:
                    StartCoroutine(ExecutionDialogue(dialoguePlaystation, true));
                    break;
                case RuntimePlatform.PS5:
                    StartCoroutine(ExecutionDialogue(dialoguePlaystation, true));
                    break;
                case RuntimePlatform.XboxOne:
                    StartCoroutine(ExecutionDialogue(dialogueXbox, true));
                    break;
                case RuntimePlatform.GameCoreXboxOne:
                    StartCoroutine(ExecutionDialogue(dialogueXbox, true));
                    break;
                case RuntimePlatform.GameCoreScarlett:
                    StartCoroutine(ExecutionDialogue(dialogueXbox, true));
                    break;
                case RuntimePlatform.WSAPlayerX64:
                    StartCoroutine(ExecutionDialogue(dialogueXbox, true));
                    break;
            }
        }
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        // A second instance of the effect marks the fade-out, and it is also parented under
        // parent.
        Instantiate(effetRdF, parent.transform);

        StartCoroutine(EffacerEnFondu());
        while (ClampFondu) yield return null;
        ombre.SetActive(false);

        ProcedureDeblocage();

        // This is the flag Awake checks, and it is set before the save below, so the next load
        // removes the scene.
        ProjectDreamGeneral.Alex().Donnees.ChargeSolApprise = true;

        ProjectDreamGeneral.GameManager().Sauvegarde();

        // Waits one frame after saving before parent is destroyed.
        yield return null;

        Destroy(parent);
    }

    public override void Execution()
    {
        StartCoroutine(Etape());
    }

    private void Awake()
    {
        if (ProjectDreamGeneral.Alex().Donnees.ChargeSolApprise) 
        {
            Destroy(parent);        
        }
    }

    public override void OnAction()
    {
        // Ignored while an interaction is running or Alex is locked, so the scene cannot be
        // started twice.
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
}
