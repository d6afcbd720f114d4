/*
 * Cutscene helper coroutines that use the IntroScene2 on the same object for actors, their
 * Animators, dialogues, the main camera and the fairy camera flag. Most of them move an actor with
 * DeplacementCinematique and poll DistanceCinematique until it is within 0.1 of the target. They
 * then raise Fini for a fixed pause and lower it again, so a caller must poll Fini during that
 * window. All of them share one fini flag, so a raised Fini does not tell which step finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroScene2Surplus : MonoBehaviour
{
    private bool fini;
    private IntroScene2 introScene;

    public bool Fini { get { return fini; } }

    private void Awake()
    {
        introScene = GetComponent<IntroScene2>();
    }

    /// <summary>
    /// The first leg snaps hopdrop to the exact target and waits a frame. It then opens the
    /// interface and starts dialogue 1 without waiting for the opening, and starts the second leg.
    /// Fini rises only when that leg has arrived and the dialogue has stopped reading, and it stays
    /// up only 0.25 s.
    /// </summary>
    public IEnumerator DeplacementHopDrop1(GameObject hopdrop)
    {
        Vector3 destinationTempo = new Vector3(-14.5f, 0.55f, 0.8f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo, hopdrop.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(hopdrop.transform, destinationTempo, 0.1f)) { yield return new WaitForSeconds(Time.deltaTime); }
        hopdrop.transform.position = new Vector3(-14.5f, 0.55f, 0.8f);
        yield return new WaitForSeconds(Time.deltaTime);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        GestionDialogues.instance.DemarreDialogue(introScene.Dialogues(1));

        destinationTempo = new Vector3(-14.5f, 0.55f, -15.45f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(12f, destinationTempo, hopdrop.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(hopdrop.transform, destinationTempo, 0.1f) || GestionDialogues.instance.RetourneLecture()) { yield return new WaitForSeconds(Time.deltaTime); }
        fini = true;
        yield return new WaitForSeconds(0.25f);
        fini = false;
    }

    /// <summary>
    /// Moves the given camera object to a fixed wide position with speed argument 3 and raises Fini
    /// for one second on arrival.
    /// </summary>
    public IEnumerator DezoomCamera(GameObject camera)
    {
        Vector3 destinationTempo = new Vector3(-14.5f, 6, -8f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, camera.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(camera.transform, destinationTempo, 0.1f)) { yield return new WaitForSeconds(Time.deltaTime); }
        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }

    /// <summary>
    /// Places the queen at her start. On each wait step while she travels, RegardSprite is called
    /// with hopdrop's and the queen's positions on actor 1's Animator. On arrival actor 1 faces
    /// right and actor 2 faces left, and Fini is never raised.
    /// </summary>
    public IEnumerator DeplacementReineDesFees(GameObject reineDesFees, GameObject hopdrop)
    {
        yield return null;

        reineDesFees.transform.position = new Vector3(-3f, 0.55f, 4f);

        Vector3 destinationTempo = new Vector3(-12.5f, 0.55f, 0f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20f, destinationTempo, reineDesFees.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(reineDesFees.transform, destinationTempo, 0.1f)) 
        {
            ProjectDreamGeneral.RegardSprite(hopdrop.transform.position, reineDesFees.transform.position, introScene.AnimatorActeur(1));
            yield return new WaitForSeconds(Time.deltaTime); 
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, introScene.AnimatorActeur(1));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, introScene.AnimatorActeur(2));
    }

    /// <summary>
    /// Turns actor 2 to face front and sets actor 1's PosesSpeciales to 0.1 before moving hopdrop.
    /// </summary>
    public IEnumerator DeplacementHopDrop2(GameObject hopdrop)
    {
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, introScene.AnimatorActeur(2));
        introScene.AnimatorActeur(1).SetFloat("PosesSpeciales", 0.1f);

        Vector3 destinationTempo = new Vector3(-14.5f, 0.55f, -6f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, hopdrop.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(hopdrop.transform, destinationTempo, 0.1f)) { yield return new WaitForSeconds(Time.deltaTime); }
        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }

    /// <summary>
    /// Actors 4 and 5 start moving together, but only actor 4's arrival is polled before both are
    /// turned to face front.
    /// </summary>
    public IEnumerator DeplacementTrydomsRainwoy()
    {
        Vector3 destinationTempoTrydoms = new Vector3(-3f, 0.85f, 3f);
        Vector3 destinationTempoRainwoy = new Vector3(-4.5f, 0.5f, 3f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempoTrydoms, introScene.Acteur(4).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempoRainwoy, introScene.Acteur(5).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(introScene.Acteur(4).transform, destinationTempoTrydoms, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(Time.deltaTime);

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, introScene.AnimatorActeur(4));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, introScene.AnimatorActeur(5));

        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }

    /// <summary>
    /// Pins x to 4.5 and z to -3.5 and lowers y by 0.001 per wait step until y is 0.2 or below. The
    /// descent rate depends on the frame count: starting from y = 1.2, it takes about 1000 steps.
    /// </summary>
    public IEnumerator TravelingCamera()
    {
        while(introScene.CameraPrincipale.transform.position.y > 0.2f)
        {
            introScene.CameraPrincipale.transform.position = new Vector3(4.5f, introScene.CameraPrincipale.transform.position.y - 0.001f, -3.5f);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public IEnumerator TrydomsPart()
    {
        Vector3 destinationTempo = new Vector3(-14.5f, 0.85f, -13f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(12f, destinationTempo, introScene.Acteur(4).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(introScene.Acteur(4).transform, destinationTempo, 0.1f)) { yield return new WaitForSeconds(Time.deltaTime); }

        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }

    /// <summary>
    /// Moves actor 9 right at 4 units per second with y and z pinned, turning it right every frame,
    /// until it is within 0.1 of x = -4.5.
    /// </summary>
    public IEnumerator RetourReineDesFees()
    {
        Vector3 destinationTempo = new Vector3(-4.5f, 0.55f, 0.8f);

        while (!ProjectDreamGeneral.DistanceCinematique(introScene.Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, introScene.AnimatorActeur(9));
            introScene.Acteur(9).transform.position = new Vector3(introScene.Acteur(9).transform.position.x + (4f * Time.deltaTime), 0.55f, 0.8f);
            yield return null;
        }

        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }

    /// <summary>
    /// After one second, shows the object and slides it right at 15 units per second along fixed y
    /// and z until x reaches -4, then hides it. If it already starts at -4 or beyond, it is hidden
    /// again in the same frame.
    /// </summary>
    public IEnumerator MecQuiSortDeLaDouche(GameObject mec)
    {
        yield return new WaitForSeconds(1f);

        mec.SetActive(true);

        while (mec.transform.position.x < -4f)
        {
            mec.transform.position = new Vector3(mec.transform.position.x + (15f * Time.deltaTime), 0.8f, 2.5f);
            yield return null;
        }

        mec.SetActive(false);
    }

    /// <summary>
    /// Waits 2, 3 or 4 whole seconds, since the integer Random.Range excludes 5. The flag is
    /// checked again after the wait, so no shake starts once it has been cleared.
    /// </summary>
    public IEnumerator FeesEffetCamera()
    {
        while (introScene.FeeEffetCamera)
        {
            yield return new WaitForSeconds(Random.Range(2, 5));
            if (introScene.FeeEffetCamera) { StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique()); }
        }
    }

    /// <summary>
    /// Moves this component's own object rather than an introScene actor.
    /// </summary>
    public IEnumerator DeplacementAlex()
    {
        Vector3 destinationTempo = new Vector3(-4.2f, 0.8f, 4.5f);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo, transform));
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destinationTempo, 0.1f))
        {
            yield return null;
        }
        fini = true;
        yield return new WaitForSeconds(1f);
        fini = false;
    }
}
