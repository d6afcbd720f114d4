/*
 * Cutscene subclass of ConstructeurCinematique. Preconfiguration calls AlignementGardeTrydoms and
 * poses actor 8. Start plays a jingle and runs five dialogues in order, changing actor 8's
 * PosesSpeciales between them. Along the way it moves actor 9 in and out and grows then shrinks
 * the telephone panel. It ends by fading the music, saving the game and starting ProchaineScene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class IntroScene3 : ConstructeurCinematique
{
    #region VARIABLES
    [SerializeField]
    private AudioClip[] effetSonore;

    [SerializeField]
    private AudioClip themeTrydoms;

    [SerializeField]
    private AudioClip[] jinglesTrydoms;

    [SerializeField]
    private RectTransform telephoneKernel;
    #endregion

    public override void Preconfiguration()
    {
        AlignementGardeTrydoms();
        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.7f);
    }

    public override IEnumerator Start()
    {
        ProjectDreamGeneral.Jingle(jinglesTrydoms[0], false, themeTrydoms);

        yield return new WaitForSeconds(1f);

        Vector3 destinationTempo = new Vector3(-1f, 0.55f, 0.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, Acteur(9).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f)) { yield return new WaitForSeconds(Time.deltaTime); }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(9));

        // Ouverture is started only before dialogues 0 and 4. Dialogues 1 to 3 start after just
        // the opening delay.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.9f);

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.Jingle(jinglesTrydoms[1], false);

        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.8f);

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        // This move is not awaited, so dialogue 3 starts while actor 9 is still moving.
        destinationTempo = new Vector3(-1f, 0.55f, -6.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, Acteur(9).transform));
        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.7f);

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        AnimatorActeur(8).SetFloat("PosesSpeciales", 1f);

        yield return new WaitForSeconds(1f);
        // Grows the y scale by 5 per second with x and z held at 0.5, which takes about 6 steps at
        // 60 fps. The last step can overshoot, so the scale is set to exactly 0.5 afterwards.
        while (telephoneKernel.localScale.y < 0.5f)
        {
            telephoneKernel.localScale = new Vector3(0.5f, telephoneKernel.localScale.y + Time.deltaTime * 5f, 0.5f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        telephoneKernel.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        // Shrinks at the same rate, then sets y to exactly 0, since the last step can go below it.
        while (telephoneKernel.localScale.y > 0f)
        {
            telephoneKernel.localScale = new Vector3(0.5f, telephoneKernel.localScale.y - Time.deltaTime * 5f, 0.5f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        telephoneKernel.localScale = new Vector3(0.5f, 0f, 0.5f);

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        yield return new WaitForSeconds(1f);

        // The save happens after the dialogues and the one-second wait after FermetureBGM starts,
        // just before ProchaineScene begins.
        ProjectDreamGeneral.GameManager().Sauvegarde();

        StartCoroutine(ProchaineScene(new Vector3(1.5f,-10,0)));
    }
}
