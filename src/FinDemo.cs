/*
 * Plays a closing cutscene. Preconfiguration poses the main animator and fills the credits text
 * from the localized "credits" table, and then the Start coroutine runs a fixed sequence. It plays
 * a jingle, opens the dialogue interface, and plays dialogues 0 to 4 in order, each awaited until
 * reading ends, changing pose and facing between them. It then shows the credits animation, waits
 * for it to end, saves, and loads the next scene. The dialogues array needs at least five entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinDemo : ConstructeurCinematique
{
    #region Attributs

    [SerializeField] private Animation credit;
    [SerializeField] private AudioClip introTrydoms, themeTrydoms;
    [SerializeField] private TMPro.TMP_Text creditText;

    #endregion
    #region Méthodes

    public override void Preconfiguration()
    {
        AlignementGardeTrydoms();
        AnimatorPrincipal.SetFloat("Y", -1f);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 1.1f);
        creditText.text = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString("credits", "creditDemo");
    }

    public override IEnumerator Start()
    {
        ProjectDreamGeneral.Jingle(introTrydoms, false, themeTrydoms);
        yield return new WaitForSeconds(1f);

        // Ouverture runs as its own coroutine and is not awaited; the fixed
        // TEMPSOUVERTUREINTERFACE wait stands in for its completion before the first dialogue
        // starts.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);

        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        // Polls once per frame; the scene does not advance while RetourneLecture returns true.
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        AnimatorPrincipal.SetFloat("PosesSpeciales", 1.2f);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        AnimatorPrincipal.SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorPrincipal);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0.5f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorPrincipal);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        
        yield return new WaitForSeconds(1f);

        credit.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        // isPlaying is first checked one second after activation, so if the animation is not
        // playing by then this loop exits at once.
        while (credit.isPlaying)
            yield return null;

        yield return new WaitForSeconds(1.5f);
        // Saving happens before the scene change is started, so it is not skipped by the
        // transition.
        ProjectDreamGeneral.GameManager().Sauvegarde();
        StartCoroutine(ProchaineScene(new Vector3(42.5f, 79.5f, 0)));        
    }

    #endregion
}
