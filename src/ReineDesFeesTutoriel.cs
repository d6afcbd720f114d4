/*
 * Drives a four-stage tutorial character whose current stage is stored in etape. Stage 1 starts on
 * its own from Update, moves the player toward y = -4.9 and asks up to two questions through
 * Choix; refusing ends the tutorial, while accepting relocates the character and sets
 * RetourneTypeDeclenchement to Manuel. Stages 2 and 3 show platform-specific jump and combat
 * dialogues and then relocate the character; stage 3 also spawns three enemies. Stage 4 repeats a
 * reminder until EnnemisVaincus reaches nombreEnnemis, then opens the sanctuary door and sets
 * TutoFini, which Update turns into enabling the scene change and destroying the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReineDesFeesTutoriel : ConstructeurPNJ
{
    #region Variables

    private enum Etape { Etape1, Etape2, Etape3, Etape4 }
    /// <summary>
    /// Serialized, so the starting stage can be chosen in the inspector. Execution dispatches on
    /// it, and stages 1 to 3 advance it.
    /// </summary>
    [SerializeField] private Etape etape;

    /// <summary>
    /// Matches the three enemies spawned in Etape3; Etape4 compares ennemisVaincus against it.
    /// </summary>
    private int nombreEnnemis = 3;
    /// <summary>
    /// Changed only through the EnnemisVaincus property; nothing in this class resets it.
    /// </summary>
    private int ennemisVaincus;
    #endregion

    #region Serialized

    [SerializeField] private GameObject parent;
    [SerializeField] private GameObject disparition, ennemis;
    [SerializeField] private GameObject porteSanctuaire, porteSanctuaireRendu, ouverturePorte;
    [SerializeField] private Collider2D colliderPorte;
    [SerializeField] private ProjectDreamDialogues[] dialogue;
    [SerializeField] private ProjectDreamDialogues dialoguesSautXbox;
    [SerializeField] private ProjectDreamDialogues dialoguesSautPlaystation;
    [SerializeField] private ProjectDreamDialogues dialoguesCombatXbox;
    [SerializeField] private ProjectDreamDialogues dialoguesCombatPlaystation;
    [SerializeField] private ChangeurScene versSanctuaire;
    #endregion

    #region IEnumerators

    IEnumerator Etape1()
    {
        // acceptePremierCoup records a yes to the first question, which skips the second question;
        // accepte holds the final answer.
        bool acceptePremierCoup = false;
        bool accepte;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, Animator);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        yield return new WaitForSeconds(1.25f);
        Vector3 destination = new Vector3(ProjectDreamGeneral.TransformAlex().position.x, -4.9f, 0f);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(3f, destination, ProjectDreamGeneral.TransformAlex()));
        // The loop runs until the player reaches y = -5 and keeps the walking animation on
        // meanwhile. Because the destination is -4.9, it ends just before the move completes. If
        // the player is already at or above -5, the loop is skipped.
        while (ProjectDreamGeneral.TransformAlex().position.y < -5f)
        {
            ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", true);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        StartCoroutine(ExecutionDialogue(dialogue[0], true));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        yield return null;
        // Answer 1 means acceptance and goes straight to dialogue 3; any other answer plays
        // dialogue 1, after which a second answer is read.
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(dialogue[3], true));
            accepte = true;
            acceptePremierCoup = true;
        }
        else
        {
            StartCoroutine(ExecutionDialogue(dialogue[1], true));
            accepte = false;
        }
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        yield return null;
        if(acceptePremierCoup == false)
        {
            // On the second question the meaning flips: answer 1 plays dialogue 2 and counts as a
            // refusal, and any other answer plays dialogue 3 and counts as acceptance. For
            // example, answering 2 then 2 ends with accepte true.
            if (Choix.instance.RetourneResultat() == 1)
            {
                StartCoroutine(ExecutionDialogue(dialogue[2], true));
                accepte = false;
            }
            else
            {
                StartCoroutine(ExecutionDialogue(dialogue[3], true));
                accepte = true;
            }
            while (GestionDialogues.instance.RetourneLecture())
                yield return null;
        }
        yield return null;
        Instantiate(disparition, parent.transform.position, Quaternion.identity);
        StartCoroutine(EffacerEnFondu());
        while (ClampFondu)
            yield return null;
        // Restores opaque white after the fade, so the character shows normally at its next
        // position.
        SpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        if (accepte == false)
        {
            ProcedureDeblocage();
            // Refusal sets TutoFini without saving here; Update sees the flag on its next run,
            // then saves and destroys the parent.
            ProjectDreamGeneral.GameManager().RetourneMondes.TutoFini = true;
        }
        else
        {
            etape = Etape.Etape2;
            // The character is moved through its parent transform; each stage has a fixed spot,
            // here (20, 11).
            transform.parent.position = new Vector3(20f, 11f, 0f);
            RetourneTypeDeclenchement = TypeDeclenchement.Manuel;
            ProcedureDeblocage();
        }
    }

    IEnumerator Etape2()
    {
        // Desktop platforms and Android share generic dialogue index 4, while the PlayStation and
        // Xbox families get controller-specific dialogues. On any other platform no dialogue is
        // started here.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor ||
            Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ExecutionDialogue(dialogue[4], true));
        }
        else
        {
            switch (Application.platform)
            {
                case RuntimePlatform.PS4:
                case RuntimePlatform.PS5:
                    StartCoroutine(ExecutionDialogue(dialoguesSautPlaystation, true));
                    break;
                case RuntimePlatform.XboxOne:
                case RuntimePlatform.GameCoreXboxOne:
                case RuntimePlatform.GameCoreXboxSeries:
                case RuntimePlatform.WSAPlayerX64:
                    StartCoroutine(ExecutionDialogue(dialoguesSautXbox, true));
                    break;
                default:
                    break;
            }
        }
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        yield return null;
        Instantiate(disparition, parent.transform.position, Quaternion.identity);
        StartCoroutine(EffacerEnFondu());
        while (ClampFondu)
            yield return null;
        // The stage is advanced before the move, so the next OnAction dispatches to Etape3 at
        // (-9.5, 23).
        etape = Etape.Etape3;
        transform.parent.position = new Vector3(-9.5f, 23f, 0f);
        SpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        ProcedureDeblocage();
    }

    IEnumerator Etape3()
    {
        // Same platform split as Etape2, using dialogue index 5 and the combat variants.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor ||
            Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(ExecutionDialogue(dialogue[5], true));
        }
        else
        {
            switch (Application.platform)
            {
                case RuntimePlatform.PS4:
                case RuntimePlatform.PS5:
                    StartCoroutine(ExecutionDialogue(dialoguesCombatPlaystation, true));
                    break;
                case RuntimePlatform.XboxOne:
                case RuntimePlatform.GameCoreXboxOne:
                case RuntimePlatform.GameCoreXboxSeries:
                case RuntimePlatform.WSAPlayerX64:
                    StartCoroutine(ExecutionDialogue(dialoguesCombatXbox, true));
                    break;
                default:
                    break;
            }
        }
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        yield return null;
        Instantiate(disparition, parent.transform.position, Quaternion.identity);
        StartCoroutine(EffacerEnFondu());
        while (ClampFondu)
            yield return null;
        etape = Etape.Etape4;
        transform.parent.position = new Vector3(1.5f, 4f, 0f);
        // Three enemies spawn at fixed points to match nombreEnnemis; Etape4 finishes only once
        // EnnemisVaincus reaches 3.
        Instantiate(ennemis, new Vector3(13f, 13f, 0f), Quaternion.identity);
        Instantiate(ennemis, new Vector3(11f, -2f, 0f), Quaternion.identity);
        Instantiate(ennemis, new Vector3(-11f, 3f, 0f), Quaternion.identity);
        SpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
        ProcedureDeblocage();
    }
    IEnumerator Etape4()
    {
        // For example, with 2 of 3 enemies beaten, dialogue 6 plays and control returns, and etape
        // stays at Etape4 so the next interaction checks again.
        if (ennemisVaincus < nombreEnnemis)
        {
            StartCoroutine(ExecutionDialogue(dialogue[6], true));
            while (GestionDialogues.instance.RetourneLecture())
                yield return null;
            ProcedureDeblocage();
        }
        else
        {
            StartCoroutine(ExecutionDialogue(dialogue[7], true));
            while (GestionDialogues.instance.RetourneLecture())
                yield return null;
            ProcedureBlocage();
            ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), porteSanctuaire.transform);
            while (ProjectDreamGeneral.Distance(Camera.main.transform, porteSanctuaire.transform, 0.1f) == false)
                yield return null;
            yield return new WaitForSeconds(.5f);
            // The door collider is turned off before the visual starts sliding, so the passage is
            // open as soon as the animation begins.
            colliderPorte.enabled = false;
            Vector3 destination = new Vector3(0f, 2.55f, 0f);
            Instantiate(ouverturePorte, new Vector3(1.5f, 23f, 0f), Quaternion.identity);
            // The rendered door slides in local space at 5 units per second toward (0, 2.55, 0).
            // MoveTowards stops exactly on the target, so the loop ends there; starting from (0,
            // 0, 0), the slide takes about 0.51 s.
            while (porteSanctuaireRendu.transform.localPosition.y < 2.55f)
            {
                porteSanctuaireRendu.transform.localPosition = Vector3.MoveTowards(porteSanctuaireRendu.transform.localPosition, destination, 5f * Time.deltaTime);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(.5f);
            ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
            yield return new WaitForSeconds(1f);
            Instantiate(disparition, parent.transform.position, Quaternion.identity);
            StartCoroutine(EffacerEnFondu());
            ProcedureDeblocage();
            // Setting TutoFini here lets Update enable versSanctuaire and destroy both the door
            // visual and the parent.
            ProjectDreamGeneral.GameManager().RetourneMondes.TutoFini = true;
            ProjectDreamGeneral.GameManager().Sauvegarde();
        }
    }
    #endregion

    #region Fonctions
    public int EnnemisVaincus { get => ennemisVaincus; set => ennemisVaincus = value; }

    /// <summary>
    /// Resets blocking state on destruction, so Alex.Blocage ends up false even when a stage
    /// coroutine was cut short.
    /// </summary>
    void OnDestroy()
    {
        ProcedureDeblocage();
        RetourneBlocageIndetermine = false;
        ProjectDreamGeneral.Alex().Blocage = false;
    }
    #endregion

    #region Fonctions MonoBehaviour
    void Update()
    {
        // Stage 1 starts without input whenever Interaction is false; later stages wait for
        // OnAction.
        if (etape == Etape.Etape1 && Interaction == false)
            Execution();
        // Checked every frame, so a TutoFini flag loaded from a save removes the tutorial at once
        // and enables the scene change.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.TutoFini == true)
        {
            versSanctuaire.enabled = true;
            ProjectDreamGeneral.GameManager().Sauvegarde();
            Destroy(porteSanctuaireRendu);
            Destroy(parent);
        }
    }
    #endregion

    #region FonctionsConstructeur

    public override void Execution()
    {
        // Blocking is applied before dispatch for every stage, and each stage coroutine calls
        // ProcedureDeblocage on each of its ending paths.
        ProcedureBlocage();
        switch (etape)
        {
            case Etape.Etape1:
                StartCoroutine(Etape1());
                break;
            case Etape.Etape2:
                StartCoroutine(Etape2());
                break;
            case Etape.Etape3:
                StartCoroutine(Etape3());
                break;
            case Etape.Etape4:
                StartCoroutine(Etape4());
                break;
            default:
                break;
        }
    }

    public override void OnAction()
    {
        // Etape1 is excluded because Update already starts that stage by itself.
        if (AlexProche == true && Interaction == false && etape != Etape.Etape1 && ProjectDreamGeneral.Alex().Blocage == false)
        {
            Execution();
        }
    }
    #endregion
}
