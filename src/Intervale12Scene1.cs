/*
 * Runs a multi-shot cutscene. Actors are moved with DeplacementCinematique coroutines, and each
 * move is awaited by polling DistanceCinematique until the actor is within 0.1 units of its
 * target. The camera jumps between the four destinationsCamera points and the two decors sets are
 * swapped as alternatives, with decors[0] visible at start and end. Actors 4, 8, 9, 10, 11 and 12
 * are addressed by index, dialogues 0 to 7 play in order, and a roof-break effect fires once when
 * actor 12 passes near cassureToit. The sequence ends by calling ProchaineScene with Vector3.zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intervale12Scene1 : ConstructeurCinematique
{
    #region Attributs

    [SerializeField] private Vector3[] destinationsCamera;
    [SerializeField] private GameObject[] decors;
    [SerializeField] private ParticleSystem cassureToit;
    [SerializeField] private SpriteRenderer spriteTrou;
    [SerializeField] private Sprite trouApparence;
    [SerializeField] private AudioClip introTrydoms, themeTrydoms, trydomsEnerve, effetCassure;

    #endregion
    #region Méthodes

    public override void Preconfiguration()
    {
        // Sets up the opening shot: camera tilted 20 degrees on x, at the first camera point, with
        // decor 0 shown and decor 1 hidden.
        RotationCamera(new Vector3(20, 0, 0));
        decors[0].SetActive(true);
        decors[1].SetActive(false);
        CameraPrincipale.transform.position = destinationsCamera[0];

        AlignementGardeTrydoms();
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(8));
        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.7f);
        AnimatorActeur(9).SetBool("Blesse", true);
    }

    public override IEnumerator Start()
    {
        ProjectDreamGeneral.Jingle(introTrydoms, false, themeTrydoms);
        yield return new WaitForSeconds(1.5f);

        Vector3 destinationTempo = new Vector3(0.25f, 0.88f, 0);
        // The move runs as a separate coroutine; the loop below holds the cutscene until actor 4
        // is within 0.1 units of the target, so an unreachable target keeps the scene waiting.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(4).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
            yield return null;

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        // Same x and y as before, so actor 4 walks 5.5 units along negative z from z 0 to z -5.5.
        destinationTempo = new Vector3(0.25f, 0.88f, -5.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(4).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
            yield return null;

        yield return new WaitForSeconds(0.5f);

        // Cut to the second camera point. Actor 4 is teleported to z -8 and then walks 11.5 units
        // to z 3.5.
        CameraPrincipale.transform.position = destinationsCamera[1];
        Acteur(4).transform.position = new Vector3(33.5f, 0.88f, -8);
        destinationTempo = new Vector3(33.5f, 0.88f, 3.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(4).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
            yield return null;

        // Waits one frame's duration before turning actor 4 to the right and reopening the
        // interface.
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(4));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        destinationTempo = new Vector3(33.5f, 0.88f, -8f);
        Vector3 destinationTempo2 = new Vector3(34.5f, 0.56f, 3.5f);
        // Both moves start together, but only actor 9's arrival is awaited, so actor 4 may still
        // be walking back to z -8 when the next step begins.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(4).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo2, Acteur(9).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo2, 0.1f))
            yield return null;

        yield return new WaitForSeconds(Time.deltaTime);
        // Actor 9 then walks back from z 3.5 to z -2 before dialogue 2.
        destinationTempo2 = new Vector3(34.5f, 0.56f, -2f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo2, Acteur(9).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo2, 0.1f))
            yield return null;

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        destinationTempo = new Vector3(34.5f, 0.56f, -8f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(9).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
            yield return null;

        // Cut back to the first camera point. Actor 4 is placed at x 2 facing left, and actor 9 is
        // placed at z -5.5 and walks 6.5 units to z 1.
        yield return new WaitForSeconds(0.5f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(4));
        Acteur(4).transform.position = new Vector3(2f, .85f, 0f);
        CameraPrincipale.transform.position = destinationsCamera[0];
        Acteur(9).transform.position = new Vector3(0.25f, 0.56f, -5.5f);
        destinationTempo = new Vector3(0.25f, 0.56f, 1);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(9).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
            yield return null;

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(9));
        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.8f);

        // Unlike the intro call, no follow-up theme is passed, and CameraEnerveCinematique runs
        // alongside the dialogue without being awaited.
        ProjectDreamGeneral.Jingle(trydomsEnerve, false);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        // Third shot: the camera moves to point 2 and tilts to 30 degrees, with a one-second pause
        // before actor 10 moves.
        AnimatorActeur(11).SetFloat("PosesSpeciales", 0.2f);
        CameraPrincipale.transform.position = destinationsCamera[2];
        RotationCamera(new Vector3(30, 0, 0));
        yield return new WaitForSeconds(1f);

        destinationTempo = new Vector3(68f, 1.25f, 1.75f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(10).transform));
        // Same arrival polling as elsewhere, but it yields WaitForSeconds(Time.deltaTime) instead
        // of null.
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(10).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        yield return new WaitForSeconds(0.5f);

        // Swaps to decor 1 and hides actor 11 for the roof shot at camera point 3, with the tilt
        // back at 20 degrees.
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        Acteur(11).SetActive(false);

        RotationCamera(new Vector3(20, 0, 0));
        CameraPrincipale.transform.position = destinationsCamera[3];
        yield return new WaitForSeconds(1.5f);

        AnimatorActeur(12).SetFloat("PosesSpeciales", 0.3f);
        destinationTempo = new Vector3(0f, 120f, 120f);
        // Actor 12 is sent toward a distant point at (0, 120, 120), with 35 as the first argument
        // instead of 3.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(35, destinationTempo, Acteur(12).transform));
        // Guards the roof-break effect so the sprite swap, sound and particles fire once, even
        // though actor 12 stays within 1 unit of cassureToit for several frames.
        bool trou = false;
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(12).transform, destinationTempo, 0.1f))
        {
            if (ProjectDreamGeneral.DistanceCinematique(Acteur(12).transform, cassureToit.transform, 1f) && !trou)
            {
                spriteTrou.sprite = trouApparence;
                ProjectDreamGeneral.EffetSonore(0.15f, effetCassure);
                cassureToit.Play();
                trou = true;
            }

            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(2f);

        // Restores decor 0 and repositions actors 8, 9 and 4 and the camera for the closing
        // dialogues at the first camera point.
        decors[1].SetActive(false);
        decors[0].SetActive(true);

        AnimatorActeur(8).SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(8));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(9));

        Acteur(8).transform.position = new Vector3(-0.5f, 0.85f, 0f);
        Acteur(9).transform.position = new Vector3(-2.5f, 0.56f, 3.5f);
        Acteur(4).transform.position = new Vector3(0.25f, 0.88f, -5.5f);
        CameraPrincipale.transform.position = destinationsCamera[0];
        yield return new WaitForSeconds(1f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        // Dialogues 5, 6 and 7 run back to back without reopening the interface; only actor 8's
        // facing and pose change between them.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(8));
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        AnimatorActeur(8).SetFloat("PosesSpeciales", 0.3f);
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;

        StartCoroutine(ProchaineScene(Vector3.zero));
    }

    #endregion
}
