/*
 * Plays a three-stage scripted cutscene as a chain of coroutines. Start launches Etape1, each
 * stage starts the next one as its last step, and Etape3 ends by starting ProchaineScene. Each
 * stage cuts the main camera between inspector-set positions and rotations, places or walks
 * actors, and runs dialogues one after another through GestionDialogues. Longer moves are handed
 * to the IntroScene2Surplus component, whose Fini flag the stages poll; actor moves use
 * ProjectDreamGeneral.DeplacementCinematique, checked with DistanceCinematique. Preconfiguration
 * must run before the stages, because it caches the surplus, sprite, video player and secondary
 * audio source that they all use.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Metadata;
using UnityEngine.Localization.Settings;

public class IntroScene2 : ConstructeurCinematique
{
    /// <summary>
    /// Raised in Etape3 just before surplus.FeesEffetCamera starts and lowered after the sixth
    /// third-stage dialogue. Outside this class it is readable only through FeeEffetCamera.
    /// </summary>
    private bool feesEffetCamera;

    /// <summary>
    /// Camera positions used by index 0 to 15 across the stages, so the array needs at least 16
    /// entries. Preconfiguration applies entry 0, and the stages cut to the others directly or
    /// travel to them.
    /// </summary>
    [SerializeField]
    private Vector3[] destinationCamera;
    /// <summary>
    /// Euler angles passed to RotationCamera, used by index 0 to 5. Entry 0 is reapplied whenever a
    /// rotated shot returns to the default view.
    /// </summary>
    [SerializeField]
    private Vector3[] rotationCamera;
    /// <summary>
    /// Shown for 2.5 seconds at the start of Etape2 with the localized text in textTransition,
    /// while the actor groups and the camera are switched behind it.
    /// </summary>
    [SerializeField]
    private GameObject transition;
    /// <summary>
    /// Activated near the end of Etape2 to play the clip. videoPlayer is looked up among its
    /// children including inactive ones, so this object can stay inactive until it is needed.
    /// </summary>
    [SerializeField]
    private GameObject video;
    /// <summary>
    /// Actor groups toggled by index 0 to 5. Groups 0 and 1 swap at the start of Etape2 and Etape3,
    /// group 2 is shown for one shot, groups 3 and 4 appear late in Etape3, and group 5 is handed
    /// to surplus.MecQuiSortDeLaDouche.
    /// </summary>
    [SerializeField]
    private GameObject[] groupeActeur;
    /// <summary>
    /// Sprite on this same object. It is hidden when Etape2 begins and shown again near the end of
    /// Etape3.
    /// </summary>
    private SpriteRenderer spriteAlex;
    /// <summary>
    /// Played while feesEffetCamera is raised and stopped when the flag is lowered.
    /// </summary>
    [SerializeField]
    private ParticleSystem feesValdinguent;
    [SerializeField]
    private TMP_Text textTransition;

    /// <summary>
    /// AudioSource on this object, used for effects alongside the scene music. Stages change its
    /// clip, loop and volume, and put loop and volume back after each looped use, so the next clip
    /// starts with loop off at full volume.
    /// </summary>
    private AudioSource audioSourceSecondaire;
    /// <summary>
    /// Used by index 0 to 3, so it needs at least four clips.
    /// </summary>
    [SerializeField]
    private AudioClip[] musiqueFond;
    /// <summary>
    /// Used by index 0 to 2. Index 1 is always played with a null follow-up.
    /// </summary>
    [SerializeField]
    private AudioClip[] jingles;
    /// <summary>
    /// Used by index 0 to 3. Index 2 is played both on the secondary source and through
    /// EffetSonore.
    /// </summary>
    [SerializeField]
    private AudioClip[] effetSonore;

    /// <summary>
    /// Cached in Preconfiguration. Etape2 assigns its clip at its start and later polls isPlaying
    /// to know when the video has ended.
    /// </summary>
    private VideoPlayer videoPlayer;
    /// <summary>
    /// Its Fini flag is shared by every surplus routine the stages wait on. Each wait loop assumes
    /// that only the routine just started is being tracked.
    /// </summary>
    private IntroScene2Surplus surplus;
    /// <summary>
    /// Fetched from Acteur(8) only after that actor is activated in Etape3. Its Fini flag ends the
    /// wait on the Bouffe animation.
    /// </summary>
    private IntroScene2TrydomsAnimation trydomsAnim;

    /// <summary>
    /// Dialogues for Etape2, used by index 0 to 5. Etape1 uses the inherited dialogues array
    /// instead.
    /// </summary>
    [SerializeField]
    public ProjectDreamDialogues[] dialoguesDeuxiemeEtape;
    /// <summary>
    /// Dialogues for Etape3, used by index 0 up to 15.
    /// </summary>
    [SerializeField]
    public ProjectDreamDialogues[] dialoguesTroisiemeEtape;

    /// <summary>
    /// First stage. Actor 0 runs in and speaks, then actor 1 appears in several shots and dialogues
    /// follow. The stage ends with a camera travel, two surplus-driven moves and a music cut before
    /// Etape2 starts.
    /// </summary>
    private IEnumerator Etape1()
    {
        yield return new WaitForSeconds(0.5f);
        ProjectDreamGeneral.EffetSonore(0.35f, effetSonore[0]);
        yield return new WaitForSeconds(0.5f);
        // Actor 10 is used only for this trigger, fired one second before actor 0 starts moving.
        AnimatorActeur(10).SetTrigger("Ouverture");
        yield return new WaitForSeconds(1f);
        // Le sac court un moment
        Vector3 destinationTempo = new Vector3(24.5f, 0.55f, 43);
        // DeplacementCinematique runs on its own, so the loop polls DistanceCinematique until
        // actor 0 is within 0.1 units. Each pass waits Time.deltaTime seconds, so checks happen
        // about once per frame.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, Acteur(0).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // One more frame passes after arrival before the facing is set.
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(0));
        // The usual dialogue pattern: start the interface opening, wait TEMPSOUVERTUREINTERFACE,
        // start the dialogue, then yield each frame while RetourneLecture reports it is still
        // being read.
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.1f);
        destinationTempo = new Vector3(24.5f, 0.55f, 35);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, Acteur(0).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }


        yield return new WaitForSeconds(0.5f);
        // On reviens sur la caméra
        CameraPrincipale.transform.position = destinationCamera[1];
        // Actor 0 is moved in the same frame as the camera cut, so the jump happens out of the
        // previous shot.
        Acteur(0).transform.position = new Vector3(-4.5f, 0.55f, 4.55f);

        yield return new WaitForSeconds(0.5f);
        // Actor 0 is handed to the surplus routine, and the loop below waits for its Fini flag.
        StartCoroutine(surplus.DeplacementHopDrop1(Acteur(0)));
        while (!surplus.Fini)
        {
            yield return null;
        }
        StopCoroutine(surplus.DeplacementHopDrop1(Acteur(0)));

        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.3f);

        yield return new WaitForSeconds(0.5f);
        CameraPrincipale.transform.position = destinationCamera[2];
        // Actor 0 is hidden once the camera cuts away. Actor 1 carries the remaining shots of this
        // stage, being moved to a new spot with each camera position.
        Acteur(0).SetActive(false);

        Acteur(1).transform.position = new Vector3(10.5f, 0.55f, -4);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        CameraPrincipale.transform.position = destinationCamera[3];
        Acteur(1).transform.position = new Vector3(0.5f, 0.55f, 34);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.2f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        CameraPrincipale.transform.position = destinationCamera[4];
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.3f);
        Acteur(1).transform.position = new Vector3(-17.3f, 0.55f, -4.5f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        CameraPrincipale.transform.position = destinationCamera[5];
        Acteur(1).transform.position = new Vector3(19.15f, 0.55f, 40.5f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.4f);
        Acteur(1).transform.position = new Vector3(-14.5f, 0.55f, 0f);
        CameraPrincipale.transform.position = destinationCamera[6];
        // This shot uses rotationCamera[1]. Rotation 0 is restored only after the travel to
        // destinationCamera[7] completes.
        RotationCamera(rotationCamera[1]);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        // The zoom-out and dialogue 6 run together. The stage waits on Fini first and then on
        // reading; whichever finished first makes its loop pass at once, so both must be done
        // before continuing.
        StartCoroutine(surplus.DezoomCamera(CameraPrincipale));
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while (!surplus.Fini)
        {
            yield return null;
        }
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(1).SetFloat("PosesSpeciales", 0);
        yield return new WaitForSeconds(0.5f);

        // The camera travel and the camera's Animation clip start together. Only arrival within
        // 0.1 units of destinationCamera[7] ends the wait.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationCamera[7], CameraPrincipale.transform));
        CameraPrincipale.GetComponent<Animation>().Play();
        while (!ProjectDreamGeneral.DistanceCinematique(CameraPrincipale.transform, destinationCamera[7], 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        RotationCamera(rotationCamera[0]);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Actors 2 and 1 move while dialogue 8 plays. Only the dialogue is waited on here, not
        // surplus.Fini.
        StartCoroutine(surplus.DeplacementReineDesFees(Acteur(2), Acteur(1)));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[8]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Unlike the previous move, this one is waited on through Fini together with dialogue 9.
        StartCoroutine(surplus.DeplacementHopDrop2(Acteur(1)));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[9]);
        while (!surplus.Fini)
        {
            yield return null;
        }
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // The background music is cut at once before Etape2, which sets its own jingle and music.
        ProjectDreamGeneral.FermetureSansDelaisBGM();
        // Etape2 runs as a new coroutine, and Etape1 has nothing left to run after this call.
        StartCoroutine(Etape2());
    }


    /// <summary>
    /// Second stage. A transition screen covers the group swap, then actors 3 to 7 are moved
    /// through several shots. The stage ends with a video whose end is detected by polling the
    /// player, followed by the reset of actor 7.
    /// </summary>
    private IEnumerator Etape2()
    {
        // On lance direct la vidéo
        videoPlayer.clip = LocalizationSettings.AssetDatabase.GetLocalizedAsset<VideoClip>("Assets", "documentaireAnimalier1");
        // The sprite on this object stays hidden until the end of Etape3.
        spriteAlex.enabled = false;

        // The transition screen, the group swap and the camera cut happen in the same frame, so
        // the swap is not seen.
        transition.SetActive(true);
        textTransition.text = LocalizationSettings.StringDatabase.GetLocalizedString("cinematiqueIntroduction", "transition1");

        groupeActeur[0].SetActive(false);
        groupeActeur[1].SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[8];

        yield return new WaitForSeconds(2.5f);

        transition.SetActive(false);
        // The scene source is set back to full volume before the jingle starts.
        ProjectDreamGeneral.SceneActive.AudioSource().volume = 1f;
        ProjectDreamGeneral.Jingle(jingles[0], false, musiqueFond[1]);

        // The looping effect fades while actor 3 travels. Volume drops by Time.deltaTime on each
        // pass, so from 1 it reaches 0 after about one second of frames. It is then stopped, loop
        // is switched off and volume is reset to 1 so that Etape3 can reuse the source at full
        // volume.
        audioSourceSecondaire.clip = effetSonore[1];
        audioSourceSecondaire.loop = true;
        audioSourceSecondaire.Play();
        Vector3 destinationTempo = new Vector3(-30f, 2.4f, -30f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(25f, destinationTempo, Acteur(3).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(3).transform, destinationTempo, 0.1f))
        {
            if (audioSourceSecondaire.volume > 0)
            {
                audioSourceSecondaire.volume -= Time.deltaTime;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
        audioSourceSecondaire.Stop();
        audioSourceSecondaire.loop = false;
        audioSourceSecondaire.volume = 1f;

        destinationTempo = new Vector3(-14.5f, 0.85f, -27);
        Vector3 destinationTempo2 = new Vector3(-16f, 0.5f, -27);
        // Actors 4 and 5 move together, but only actor 4's arrival ends the wait.
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo, Acteur(4).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo2, Acteur(5).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(4));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(5));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Changer la caméra
        CameraPrincipale.transform.position = destinationCamera[9];
        // Both actors are placed before the 0.5 second pause, so they are already in frame when
        // the new shot starts moving them.
        Acteur(4).transform.position = new Vector3(-14.5f, 0.85f, -11f);
        Acteur(5).transform.position = new Vector3(-14, 0.5f, -12.5f);
        destinationTempo = new Vector3(-14.5f, 0.85f, -3);
        destinationTempo2 = new Vector3(-14f, 0.5f, -4.5f);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo, Acteur(4).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo2, Acteur(5).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(4));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(5));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(7).SetFloat("PosesSpeciales", 0.5f);
        CameraPrincipale.transform.position = destinationCamera[10];
        // The music switch comes before the 0.2 second pause, and actor 7's facing is set after
        // it.
        ProjectDreamGeneral.NouvelleMusique(musiqueFond[0], 1f);

        yield return new WaitForSeconds(0.2f);

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(7));

        Acteur(4).transform.position = new Vector3(-11, 0.85f, 3);
        Acteur(5).transform.position = new Vector3(-12.5f, 0.5f, 3f);
        // The surplus move runs during dialogue 2. The stage waits on Fini and then on reading.
        StartCoroutine(surplus.DeplacementTrydomsRainwoy());

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[2]);
        while (!surplus.Fini)
        {
            yield return null;
        }
        
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(7));
        CameraPrincipale.transform.position = destinationCamera[11];
        RotationCamera(rotationCamera[2]);

        yield return new WaitForSeconds(1.5f);
        // HopDrop arrive oklm
        Acteur(6).transform.position = new Vector3(4.5f, 0.85f, -5);
        destinationTempo = new Vector3(4.5f, 0.85f, -3);
        // The music fade starts alongside actor 6's walk, which moves it 2 units along z.
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(2f, destinationTempo, Acteur(6).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(6).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        AnimatorActeur(7).SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(7));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        // Préparer la scène du centrifugeur
        ProjectDreamGeneral.Jingle(jingles[0], false, musiqueFond[1]);

        // The setup below places actors 6, 7 and 4 for the next shot. Actor 7's sprite is tinted
        // grey here, and the tint is removed only after the video.
        Acteur(6).transform.position = new Vector3(-7, 0.85f, -3.5f);
        Acteur(7).transform.position = new Vector3(4.5f, -0.05f, -2f);
        SpriteRenderer hopdropSprite = Acteur(7).GetComponent<SpriteRenderer>();
        hopdropSprite.color = new Color(0.5f, 0.5f, 0.5f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(7));

        Acteur(4).transform.position = new Vector3(4.5f, 0.85f, -1.2f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(4));

        CameraPrincipale.transform.position = destinationCamera[12];
        RotationCamera(rotationCamera[3]);
        // The handle is kept so that this camera travel can be stopped before the video starts.
        Coroutine travelingCamera = StartCoroutine(surplus.TravelingCamera());

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[4]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // The camera shake and a jingle with no follow-up music mark this reaction. The same pair
        // is repeated in Etape3.
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.Jingle(jingles[1], false, null);
        AnimatorActeur(4).SetFloat("PosesSpeciales", 0.4f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[5]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // The traveling is stopped after dialogue 5, and one more frame passes before the video is
        // shown.
        if (travelingCamera != null)
        {
            StopCoroutine(travelingCamera);
        }
        yield return new WaitForSeconds(Time.deltaTime);

        // The music is cut at once while the video object becomes active.
        video.SetActive(true);
        ProjectDreamGeneral.FermetureSansDelaisBGM();
        // The fixed 10 second wait comes before polling. Without it, the loop could see isPlaying
        // as false before playback has begun and end at once.
        yield return new WaitForSeconds(10f);
        while (videoPlayer.isPlaying)
        {
            yield return null;
        }

        // Actor 7 is reset while the video still covers the view: white tint, a new pose value,
        // tilted 80 degrees about x and lowered. The video is hidden 0.1 seconds later.
        hopdropSprite.color = new Color(1f, 1f, 1f);
        AnimatorActeur(7).SetFloat("PosesSpeciales", 0.6f);
        Acteur(7).transform.Rotate(80, 0, 0);
        Acteur(7).transform.position = new Vector3(4.5f, -0.75f, -1.75f);
        yield return new WaitForSeconds(0.1f);

        video.SetActive(false);
        StartCoroutine(Etape3());
    }

    /// <summary>
    /// Third stage. Actors 4, 5, 6, 8 and 9 are moved through a series of shots, the flag read by
    /// FeeEffetCamera is raised for one part, and this object itself is walked into view. The stage
    /// ends with the last dialogues and a call to ProchaineScene.
    /// </summary>
    private IEnumerator Etape3()
    {
        // Etape2 left the secondary source with loop off and volume 1, so this effect plays once
        // at full volume.
        audioSourceSecondaire.clip = effetSonore[2];
        audioSourceSecondaire.Play();
        ProjectDreamGeneral.NouvelleMusique(musiqueFond[2], 1f);

        // The same group layout as Etape2 is applied, so this stage starts from known groups.
        groupeActeur[0].SetActive(false);
        groupeActeur[1].SetActive(true);
        Acteur(4).transform.position = new Vector3(4.5f, 0.85f, 0.9f);
        AnimatorActeur(4).SetFloat("PosesSpeciales", 0f);
        Acteur(5).transform.position = new Vector3(3f, 0.55f, 2f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(4));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(5));
        CameraPrincipale.transform.position = destinationCamera[13];
        RotationCamera(rotationCamera[4]);

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[0]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        Acteur(4).SetActive(false);
        // Actor 8 stands in for actor 4 during the Bouffe animation. The two are swapped back once
        // trydomsAnim reports Fini.
        Acteur(8).SetActive(true);
        trydomsAnim = Acteur(8).GetComponent<IntroScene2TrydomsAnimation>();
        AnimatorActeur(8).SetBool("Bouffe", true);
        ProjectDreamGeneral.Jingle(jingles[2], false, musiqueFond[3]);

        // Half a second passes before Fini is polled.
        yield return new WaitForSeconds(0.5f);

        while (!trydomsAnim.Fini)
        {
            yield return null;
        }

        Acteur(4).SetActive(true);
        Acteur(8).SetActive(false);
        AnimatorActeur(4).SetFloat("PosesSpeciales", 0.6f);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[1]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.Jingle(jingles[1], false, null);
        AnimatorActeur(4).SetFloat("PosesSpeciales", 0.4f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[2]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        // Group 2 is shown only for this shot and hidden again when the effect starts.
        groupeActeur[2].SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[14];
        RotationCamera(rotationCamera[1]);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[3]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Actor 6 is tilted 70 degrees about x and then moves 4 units along z, from -8.5 to -4.5.
        Acteur(6).transform.position = new Vector3(30, 1f, -8.5f);
        Acteur(6).transform.rotation = Quaternion.Euler(70, 0, 0);
        Vector3 destinationTempo = new Vector3(30f, 1f, -4.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(2f, destinationTempo, Acteur(6).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(6).transform, destinationTempo, 0.1f))
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[4]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // The flag is raised before surplus.FeesEffetCamera starts.
        feesEffetCamera = true;
        StartCoroutine(surplus.FeesEffetCamera());
        audioSourceSecondaire.clip = effetSonore[3];
        audioSourceSecondaire.Play();
        audioSourceSecondaire.loop = true;
        RotationCamera(rotationCamera[0]);
        // The camera returns to position 9 with rotation 0. Group 2 is hidden in the same frame,
        // and the particles start.
        CameraPrincipale.transform.position = destinationCamera[9];
        groupeActeur[2].SetActive(false);
        feesValdinguent.Play();

        yield return new WaitForSeconds(2);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[5]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);
        // Actor 5 is moved by hand, 30 units per second along x, while spinning 500 degrees per
        // second. From -5.15 to -23 it covers 17.85 units in about 0.6 seconds, turning roughly
        // 300 degrees. The loop stops on the first frame x is at or past -23, so it can end
        // slightly beyond that point.
        Acteur(5).transform.position = new Vector3(-5.15f, 1.5f, 4.5f);
        destinationTempo = new Vector3(-23f, 1.5f, 4.5f);
        while (Acteur(5).transform.position.x > destinationTempo.x)
        {
            Acteur(5).transform.position = new Vector3(Acteur(5).transform.position.x - 30*Time.deltaTime, 1.5f, 4.5f);
            Acteur(5).transform.Rotate(0, 0, 500 * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        groupeActeur[4].SetActive(true);
        // Group 5 is given to the surplus routine while dialogue 6 plays. Only the dialogue is
        // waited on.
        StartCoroutine(surplus.MecQuiSortDeLaDouche(groupeActeur[5]));

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[6]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // The flag is lowered in the same step that stops the particles and the looped effect.
        // Loop is switched off so that the later one-shot use of the source does not repeat.
        feesEffetCamera = false;
        feesValdinguent.Stop();
        audioSourceSecondaire.Stop();
        audioSourceSecondaire.loop = false;
        AnimatorActeur(4).SetFloat("PosesSpeciales", 0f);
        Acteur(4).transform.position = new Vector3(-4.5f, 0.85f, 4.55f);
        destinationTempo = new Vector3(-14.5f, 0.85f, 0.8f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(6f, destinationTempo, Acteur(4).transform));
        // This wait yields null rather than Time.deltaTime; both check about once per frame.
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(4).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        // The move runs with dialogue 7 and is waited on through Fini, then reading.
        StartCoroutine(surplus.TrydomsPart());
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[7]);
        while (!surplus.Fini)
        {
            yield return null;
        }
        
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        // Actor 9 is walked by hand at 4 units per second along z, from -13 to within 0.1 of 0.8:
        // 13.8 units, about 3.45 seconds. Its facing is set again on every frame.
        groupeActeur[3].SetActive(true);
        Acteur(9).transform.position = new Vector3(-14.5f, 0.55f, -13f);
        destinationTempo = new Vector3(-14.5f, 0.55f, 0.8f);
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(9));
            Acteur(9).transform.position = new Vector3(-14.5f, 0.55f, Acteur(9).transform.position.z+4*Time.deltaTime);
            yield return null;
        }
        // The surplus routine and dialogue 8 run together, and both are waited on.
        StartCoroutine(surplus.RetourReineDesFees());
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[8]);
        while (!surplus.Fini)
        {
            yield return null;
        }

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        // Actor 7 is hidden for the rest of the stage.
        Acteur(7).SetActive(false);
        CameraPrincipale.transform.position = destinationCamera[13];
        RotationCamera(rotationCamera[5]);
        // Actor 9 walks 12.5 units along x at 4 units per second, about 3.1 seconds. It then walks
        // 3 units toward the camera at 8 units per second, about 0.4 seconds, with its facing
        // updated on every frame.
        Acteur(9).transform.position = new Vector3(-8f, 0.55f, 3);
        destinationTempo = new Vector3(4.5f, 0.55f, 3);
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(9));
            Acteur(9).transform.position = new Vector3(Acteur(9).transform.position.x+4 * Time.deltaTime, 0.55f, 3);
            yield return null;
        }
        destinationTempo = new Vector3(4.5f, 0.55f, 0);
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(9));
            Acteur(9).transform.position = new Vector3(4.5f, 0.55f, Acteur(9).transform.position.z -  8 * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(9));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[10]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        // The sprite on this object becomes visible again in the same frame as the cut to position
        // 15.
        spriteAlex.enabled = true;
        CameraPrincipale.transform.position = destinationCamera[15];
        RotationCamera(rotationCamera[0]);
        Acteur(9).transform.position = new Vector3(24.5f, 0.55f, 37);
        yield return new WaitForSeconds(1f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[11]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Actor 9 walks 6 units along z, then 3 units along x, both at 8 units per second: about
        // 0.75 and 0.4 seconds.
        destinationTempo = new Vector3(24.5f, 0.55f, 43);
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(9));
            Acteur(9).transform.position = new Vector3(24.5f, 0.55f, Acteur(9).transform.position.z+8*Time.deltaTime);
            yield return null;
        }
        destinationTempo = new Vector3(21.5f, 0.55f, 43);
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f))
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(9));
            Acteur(9).transform.position = new Vector3(Acteur(9).transform.position.x - 8 * Time.deltaTime, 0.55f, 43);
            yield return null;
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[12]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // A cut to position 13 with rotation 5 frames dialogue 13. The camera then returns to
        // position 15 with rotation 0.
        CameraPrincipale.transform.position = destinationCamera[13];
        RotationCamera(rotationCamera[5]);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[13]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        CameraPrincipale.transform.position = destinationCamera[15];
        RotationCamera(rotationCamera[0]);
        // No Ouverture call or wait comes before this one, so it begins as soon as the previous
        // dialogue stops reading. The same holds for dialogues 15 and Dialogues(11).
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[14]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.EffetSonore(0.5f, effetSonore[2]);
        // The pose set on this object's animator is cleared 1.5 seconds after the cut to position
        // 9.
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0.3f);
        GestionDialogues.instance.DemarreDialogue(dialoguesTroisiemeEtape[15]);
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        CameraPrincipale.transform.position = destinationCamera[9];
        yield return new WaitForSeconds(1.5f);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0);

        // This object itself is moved to its start point, then moved with the same helper. The
        // wait polls its own transform until it is within 0.1 units of x -10.
        transform.position = new Vector3(-4.2f, 0.8f, 4.5f);
        destinationTempo = new Vector3(-10, 0.8f, 4.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(12f, destinationTempo, transform));
        while (!ProjectDreamGeneral.DistanceCinematique(transform, destinationTempo, 0.1f))

        {
            yield return null;
        }
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorPrincipal);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        // The last two dialogues come from the inherited Dialogues accessor rather than the stage
        // arrays.
        GestionDialogues.instance.DemarreDialogue(Dialogues(10));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // surplus.DeplacementAlex runs during dialogue 11 and is not waited on.
        StartCoroutine(surplus.DeplacementAlex());
        GestionDialogues.instance.DemarreDialogue(Dialogues(11));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        // The music fade starts, and 1.25 seconds later ProchaineScene is started with a zero
        // vector.
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));

        yield return new WaitForSeconds(1.25f);

        StartCoroutine(ProchaineScene(new Vector3(0, 0, 0)));
    }

    /// <summary>
    /// Caches the components the stages use and sets the opening layout: actor 0's start position,
    /// the groups, the hidden transition and camera view 0. It must run before Etape1 starts,
    /// because later code dereferences surplus, videoPlayer, spriteAlex and audioSourceSecondaire
    /// without checks.
    /// </summary>
    public override void Preconfiguration()
    {
        surplus = GetComponent<IntroScene2Surplus>();
        spriteAlex = GetComponent<SpriteRenderer>();
        // Passing true includes inactive children, so the video object may stay inactive until
        // Etape2 shows it.
        videoPlayer = video.GetComponentInChildren<VideoPlayer>(true);
        // Actor 0 starts 2.5 units beyond the first destination at z 43.
        Acteur(0).transform.position = new Vector3(24.5f, 0.55f, 45.5f);
        AnimatorPrincipal.SetFloat("PosesSpeciales", 0.2f);
        groupeActeur[0].SetActive(true);
        groupeActeur[1].SetActive(false);
        transition.SetActive(false);
        CameraPrincipale.transform.position = destinationCamera[0];
        RotationCamera(rotationCamera[0]);
        // The secondary source is taken from this object, the same one that holds spriteAlex and
        // surplus.
        audioSourceSecondaire = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Read-only view of feesEffetCamera.
    /// </summary>
    public bool FeeEffetCamera { get { return feesEffetCamera; } }

    /// <summary>
    /// Launches Etape1 as its own coroutine and yields once. From there the stages chain themselves
    /// without returning here.
    /// </summary>
    public override IEnumerator Start()
    {
        StartCoroutine(Etape1());
        yield return null;
    }
}
