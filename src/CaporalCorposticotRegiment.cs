/*
 * Plays a one-time cutscene as soon as the player comes near. The camera pans to the corporal, two
 * dialogues play with a sound and camera effect between them, the cannons are activated, and the
 * camera returns to the player. The CanonRegiment flag is then saved and the parent destroyed.
 * Update also activates the cannons and destroys the parent whenever that flag is already set, so
 * a saved game skips the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CaporalCorposticotRegiment : ConstructeurPNJ
{
    #region Variables Serialized
    [SerializeField] private GameObject canons;
    [SerializeField] private GameObject parent;
    [SerializeField] private AudioClip vinyle;
    [SerializeField] private ProjectDreamDialogues[] dialogue;
    #endregion

    #region IEnumerators
    IEnumerator ExecutionDialogue()
    {
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.CameraChangerCible(30f, parent.transform);
        // Each camera move is awaited by polling Distance with a 0.1 tolerance, so a dialogue
        // starts only after the camera has reached its target.
        while (ProjectDreamGeneral.Distance(Camera.main.transform, parent.transform, 0.1f) == false)
            yield return null;
        StartCoroutine(ExecutionDialogue(dialogue[0], false));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, Animator);
        ProjectDreamGeneral.EffetSonore(0.35f, vinyle);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
        StartCoroutine(ExecutionDialogue(dialogue[1], false));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, Animator);
        canons.SetActive(true);
        ProjectDreamGeneral.CameraChangerCible(30f, ProjectDreamGeneral.TransformAlex());
        while (ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f) == false)
            yield return null;
        ProcedureDeblocage();
        // The flag is saved last, after the camera is back on the player, so a scene cut short
        // earlier is played again.
        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().CanonRegiment = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        Destroy(parent);
    }
    #endregion

    #region Fonctions    

    public override void Execution()
    {
        StartCoroutine(ExecutionDialogue());
    }
    #endregion

    #region Fonctions MonoBehaviour
    void Update()
    {
        // OnAction is empty, so proximity alone starts the scene; ProcedureBlocage is called here
        // rather than inside Execution.
        if (AlexProche == true && Interaction == false)
        {
            ProcedureBlocage();
            Execution();
        }
        if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().CanonRegiment == true)
        {
            canons.SetActive(true);
            Destroy(parent);
        }
    }
    #endregion

    #region FonctionsConstructeur
    public override void OnAction()
    {

    }
    #endregion
}
