/*
 * Runs a cutscene mostly from Start's coroutine, in five marked stages: a jingle intro, a punch
 * that throws actor 9 across the set, two angry exchanges after camera cuts, and a soldier fleeing
 * while the last dialogue plays, before the next scene is loaded. Preconfiguration sets the first
 * camera view, guard layout and poses, and starts ChangementVideo, which switches the video player
 * to a looping clip once its first clip stops. The video player's GameObject is destroyed at stage
 * 3. Dialogues use an open, wait, start, poll pattern, and follow-up lines start directly after
 * the previous one ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

public class Intervale23Scene1 : ConstructeurCinematique
{
    [SerializeField] private Vector3[] destinationsCamera;
    [SerializeField] private GameObject impactPoingTrydoms;
    [SerializeField] private ParticleSystem fracas;
    [SerializeField] private AudioClip introTrydoms, themeTrydoms, trydomsEnerve, fracasSon, frappeSon, fuiteSon;
    [SerializeField] private VideoPlayer lecteurVideo;
    [SerializeField] private VideoClip secondePartieJeu;

    /// <summary>
    /// Waits 1 s, then polls each frame until the current clip stops; the replacement clip is set
    /// to loop.
    /// </summary>
    private IEnumerator ChangementVideo()
    {
        yield return new WaitForSeconds(1);

        while (lecteurVideo.isPlaying)
        {
            yield return null;
        }

        lecteurVideo.clip = secondePartieJeu;
        lecteurVideo.isLooping = true;
    }

    /// <summary>
    /// Actor 4 runs at speed 20 in two legs, to (0.5, 0.88, 0) and then 6 units along -z; it is
    /// started without being awaited, so it overlaps dialogue 8.
    /// </summary>
    private IEnumerator FuiteSoldat()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, fuiteSon);
        Vector3 destinationTempo = new(0.5f, 0.88f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20, destinationTempo, Acteur(4).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        destinationTempo = new(0.5f, 0.88f, -6);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20, destinationTempo, Acteur(4).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }
    }

    public override void Preconfiguration()
    {
        CameraPrincipale.transform.position = destinationsCamera[0];
        AlignementGardeTrydoms();
        // Actor 8 starts in pose 1.3; stage 1 switches it to 1.4 for the punch and back to 1.3
        // after dialogue 1.
        AnimatorActeur(8).SetFloat("PosesSpeciales", 1.3f);
        AnimatorActeur(9).SetFloat("PosesSpeciales", 0.1f);
        AnimatorActeur(11).SetBool("Blesse", true);
        StartCoroutine(ChangementVideo());
    }

    // Etape 1
    public override IEnumerator Start()
    {
        // The third argument is the clip passed after the intro; the fixed 11 s wait does not
        // depend on the clip lengths.
        ProjectDreamGeneral.Jingle(introTrydoms, false, themeTrydoms);
        yield return new WaitForSeconds(11);

        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, frappeSon);
        AnimatorActeur(8).SetFloat("PosesSpeciales", 1.4f);

        // The impact effect appears one frame's length after the punch pose, and actor 9 is
        // launched at speed 50 to (6.25, 1.5, 0.8) while the camera shakes; particles and crash
        // sound fire only once it is within 0.1 of that point.
        yield return new WaitForSeconds(Time.deltaTime);
        Instantiate(impactPoingTrydoms, new(0.125f, 0.45f, 0.8f), Quaternion.identity);
        Vector3 destinationTempo = new(6.25f, 1.5f, 0.8f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(50, destinationTempo, Acteur(9).transform));
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        fracas.Play();
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, fracasSon);

        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(8).SetFloat("PosesSpeciales", 1.3f);
        destinationTempo = new(-0.5f, 0.88f, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(4).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // Etape 2
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Each angry reply plays the trydomsEnerve jingle and a camera shake in the frame its
        // dialogue starts.
        ProjectDreamGeneral.Jingle(trydomsEnerve, false);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Etape 3
        CameraPrincipale.transform.position = destinationsCamera[1];
        // After the cut to view 1 the video player is destroyed and the camera is pitched 10
        // degrees about its local x axis; the later cut to view 2 sets only position, so that
        // pitch is kept.
        Destroy(lecteurVideo.gameObject);
        CameraPrincipale.transform.Rotate(new(10, 0, 0));
        yield return new WaitForSeconds(2);

        destinationTempo = new(68, 1.25f, 1.75f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(10).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(10).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.Jingle(trydomsEnerve, false);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Etape 4
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(4));
        // Actors 8 and 9 are hidden for the last cut, while actor 4, now facing Devant, stays for
        // the flight in stage 5.
        Acteur(8).SetActive(false);
        Acteur(9).SetActive(false);
        CameraPrincipale.transform.position = destinationsCamera[2];
        yield return new WaitForSeconds(1);

        // Actor 10 is placed at z = -6 and walks 5 units to z = -1 at speed 3.
        Acteur(10).transform.position = new(-0.5f, 1.25f, -6);
        destinationTempo = new(-0.5f, 1.25f, -1);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(10).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(10).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.Jingle(trydomsEnerve, false);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }


        // Etape 5
        StartCoroutine(FuiteSoldat());
        // Dialogue 8 starts in the same frame as the flight, with no Ouverture; the next scene is
        // requested as soon as it ends, whether or not actor 4 has arrived.
        GestionDialogues.instance.DemarreDialogue(dialogues[8]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(ProchaineScene(Vector3.zero));
    }
}
