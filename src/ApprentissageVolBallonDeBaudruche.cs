/*
 * Runs a one-time scripted scene that sets the SuperSautAppris flag. On interaction it fades the
 * character in with an effect, plays one dialogue, fades it out, sets and saves the flag, and then
 * destroys the parent object. Awake destroys the parent at once when the saved data already has
 * the flag set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApprentissageVolBallonDeBaudruche : ConstructeurPNJ
{
    #region Variables Serialized    
    [SerializeField] private GameObject parent, effetRdF, ombre;
    [SerializeField] private ProjectDreamDialogues dialogue;
    #endregion

    #region IEnumerators
    
    IEnumerator Etape()
    {
        ProcedureBlocage();
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, Animator);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        Instantiate(effetRdF, parent.transform);
        StartCoroutine(AfficherEnFondu());
        // Each fade is awaited by polling ClampFondu every frame, so the shadow appears only after
        // the fade-in has finished.
        while (ClampFondu)
            yield return null;
        ombre.SetActive(true);
        StartCoroutine(ExecutionDialogue(dialogue, false));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        Instantiate(effetRdF, parent.transform);
        StartCoroutine(EffacerEnFondu());
        while (ClampFondu)
            yield return null;
        ombre.SetActive(false);
        ProcedureDeblocage();
        // The flag is set only after the dialogue and the fade-out have both completed, so a scene
        // cut short leaves it unset.
        ProjectDreamGeneral.Alex().Donnees.SuperSautAppris = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        yield return null;
        Destroy(parent);
    }
    #endregion

    #region Fonctions Constructeur
    public override void Execution()
    {
        StartCoroutine(Etape());
    }

    void Awake()
    {
        if (ProjectDreamGeneral.Alex().Donnees.SuperSautAppris == true)
        {
            Destroy(parent);
        }
    }

    public override void OnAction()
    {
        // Execution has no guard of its own, so these three checks are all that decide whether
        // Etape is started.
        if (AlexProche == true && Interaction == false && ProjectDreamGeneral.Alex().Blocage == false)
        {
            Execution();
        }
    }
    #endregion
}
