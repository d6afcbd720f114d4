/*
 * Asks the diver whether to surface when it comes near. Execution pauses the timer, stops the
 * diver and runs the dialogue. A choice of 1 resumes the dive and the timer. Any other choice
 * hides the HUD and canvas, stops the timer, fades out, moves Alex to targetAlex and loads the
 * houses scene facing back.
 */
using System.Collections;
using UnityEngine;

public class Remonter : ConstructeurPNJ
{
    Animator animatorAlexScaphandre;

    /// <summary>
    /// Demande à ALex s'il souhaite remonter
    /// </summary>
    [SerializeField]
    ProjectDreamDialogues dialogueRemonter;

    JoueurScaphandre alexScaphandre;
    SubstitutHUD substitutHUD;

    /// <summary>
    /// Position given to Alex just before the scene change to sceneMaisons.
    /// </summary>
    Vector3 targetAlex = new Vector3(43.5f, 7f, 0f);

    string sceneMaisons = "ArchipelPacifiqueMaisons";

    IEnumerator DialogueRemonter()
    {
        StartCoroutine(ExecutionDialogue(dialogueRemonter, true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
     
        //si réponse positrive, le scaphandre est libéré et le temps pour la vedette est relancé
        
        if (Choix.instance.RetourneResultat() == 1)
        {
            // Re-enabling JoueurScaphandre brings back its Update and FixedUpdate, so movement and
            // interaction directions resume.
            alexScaphandre.enabled = true;
            ProjectDreamGeneral.ChronoPause(false);
        }
        else
        {
            substitutHUD.gameObject.SetActive(false);
            alexScaphandre.gameObject.GetComponentInChildren<Canvas>().enabled = false;

            ProjectDreamGeneral.ChronoDesactive();
            ProjectDreamGeneral.FonduFermantForme();
            yield return new WaitForSeconds(2f);
            ProjectDreamGeneral.TransformAlex().position = targetAlex;
            ProjectDreamGeneral.ChangementDeScene(this.sceneMaisons, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Derriere);
        }

    }

    public override void Execution()
    {
        Interaction = true;
        ProjectDreamGeneral.ChronoPause(true);
        // IsMove is cleared before the component is disabled, because the disabled FixedUpdate can
        // no longer reset it and the walk animation would keep playing.
        animatorAlexScaphandre.SetBool("IsMove", false);
        alexScaphandre.enabled = false;
        StartCoroutine(DialogueRemonter());
    }


    /// <summary>
    /// References are looked up after 0.5 s, so that the diver and the HUD created in
    /// JoueurScaphandre's delayed Start can be found.
    /// </summary>
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        ColliderPrincipal = GetComponentInParent<BoxCollider2D>();
        alexScaphandre = FindFirstObjectByType<JoueurScaphandre>();
        substitutHUD = FindFirstObjectByType<SubstitutHUD>();
        animatorAlexScaphandre = alexScaphandre.gameObject.GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        if (AlexProche && !Interaction)
        {
            Execution();
        }
    }

    public override void OnAction()
    {
        
    }
}
