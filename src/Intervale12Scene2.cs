/*
 * Plays a two-part cutscene as a chain of coroutines: Start caches the scene's music clip and
 * launches Etape1, Etape1 ends by starting Etape2, and Etape2 ends by saving and moving to the
 * next scene. Steps move actors or the camera, set the Animator float "PosesSpeciales" to choose a
 * pose, or run a dialogue and poll until it ends. Etape1 stalls until the TelephonePris flag is
 * raised from outside, through Intervale12Scene2Surplus.TelephonePris. Etape2 drives the extras
 * through their Panique property and ReplacementOrigine coroutine, and swaps textures on the
 * projector.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class Intervale12Scene2 : ConstructeurCinematique
{
    /// <summary>
    /// Raised from outside through the public properties; Etape1 spins on telephonePris, so the
    /// scene cannot go on until something sets it.
    /// </summary>
    private bool telephoneTendu, telephonePris;
    public bool TelephoneTendu { get { return telephoneTendu; } set { telephoneTendu = value; } }
    public bool TelephonePris { get { return telephonePris; } set { telephonePris = value; } }

    /// <summary>
    /// Camera positions: 0 is the start view, also reused later in Etape1; 1 follows the opening
    /// wait of Etape1; 2 is the Etape2 view.
    /// </summary>
    [SerializeField] private Vector3[] destinationsCamera;
    [SerializeField] private GameObject[] groupeActeur;
    [SerializeField] private GameObject transition, vueTroneTrydoms;
    [SerializeField] private TMP_Text texteTransition;
    [SerializeField] private MeshRenderer projecteur;
    /// <summary>
    /// Shown on the projector in order 0, 1, 2 during Etape2, after which the texture is cleared to
    /// null.
    /// </summary>
    [SerializeField] private Texture[] projecteurAffichage;
    [SerializeField] private AudioClip[] bruitages;
    /// <summary>
    /// Captured in Start before any step runs, so Etape2 can put it back on the scene AudioSource.
    /// </summary>
    private AudioClip musiqueBase;

    [SerializeField] private RectTransform telephoneTrydoms;

    // Première section
    private IEnumerator Etape1()
    {
        yield return new WaitForSeconds(2);
        CameraPrincipale.transform.position = destinationsCamera[1];

        // Actor 2 walks three legs along x = 34.5, z 2.5 to -4 to -11, speaking after the second.
        // Each leg starts the move as its own coroutine, and this one polls until the actor is
        // within 0.1 of the target.
        Vector3 destinationTempo = new(34.5f, 1.27f, 2.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4, destinationTempo, Acteur(2).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(2).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // A wait of one frame's length separates each finished move from the next command.
        yield return new WaitForSeconds(Time.deltaTime);
        destinationTempo = new(34.5f, 1.27f, -4);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4, destinationTempo, Acteur(2).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(2).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        AnimatorActeur(2).SetFloat("PosesSpeciales", 0.2f);
        // Pattern used throughout: open the interface, wait TEMPSOUVERTUREINTERFACE, start the
        // dialogue, then yield each frame while RetourneLecture reports it is still playing.
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        destinationTempo = new(34.5f, 1.27f, -11);

        AnimatorActeur(2).SetFloat("PosesSpeciales", 0.1f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4, destinationTempo, Acteur(2).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(2).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        // Cut back to view 0; actor 1 walks to (-3.5, 3), then takes a short 0.3-unit step to x =
        // -3.2.
        CameraPrincipale.transform.position = destinationsCamera[0];
        destinationTempo = new(-3.5f, 1.27f, 3);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4, destinationTempo, Acteur(1).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(Time.deltaTime);
        destinationTempo = new(-3.2f, 1.27f, 3);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4, destinationTempo, Acteur(1).transform));

        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destinationTempo, 0.1f))
        {
            yield return null;
        }

        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.3f);

        yield return new WaitForSeconds(0.5f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.4f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.1f);

        // Blocks until TelephonePris is set externally; nothing in this class sets it.
        while (!telephonePris)
        {
            yield return null;
        }

        // Grows the phone's y scale by 5 per second, x and z held at 0.5. Starting from y = 0 at
        // 60 fps, each step adds about 0.083, reaching 0.5 in about six steps; the last step
        // overshoots, so the next line clamps it to exactly 0.5.
        while (telephoneTrydoms.localScale.y < 0.5f)
        {
            telephoneTrydoms.localScale = new(0.5f, telephoneTrydoms.localScale.y + Time.deltaTime * 5, 0.5f);

            yield return new WaitForSeconds(Time.deltaTime);
        }

        telephoneTrydoms.localScale = new(0.5f, 0.5f, 0.5f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.2f);
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }


        // Follow-up lines start straight after the previous dialogue, with no Ouverture call or
        // opening wait.
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.3f);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.4f);
        // Actor 18's pose, the camera shake and the sound all happen in the frame dialogue 3
        // starts.
        AnimatorActeur(18).SetFloat("PosesSpeciales", 0.8f);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.EffetSonore(0.5f, bruitages[2]);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(18).SetFloat("PosesSpeciales", 0.7f);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.2f);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }


        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.8f);

        yield return new WaitForSeconds(0.5f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0);

        // Reverse of the grow loop; y is not clamped, so it can end slightly below zero before the
        // phone and throne view are deactivated.
        while (telephoneTrydoms.localScale.y > 0)
        {
            telephoneTrydoms.localScale = new(0.5f, telephoneTrydoms.localScale.y - Time.deltaTime * 5, 0.5f);

            yield return new WaitForSeconds(Time.deltaTime);
        }

        telephoneTrydoms.gameObject.SetActive(false);
        vueTroneTrydoms.SetActive(false);

        // The interface is opened again before dialogue 6, once the phone scene is hidden.
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(Etape2());
    }

    // Deuxieme section
    [SerializeField] private Intervale12Scene2Surplus[] intervale12Scene2Surplus;
    /// <summary>
    /// Etape2 dialogues, indexed 0 to 7 in playing order; the inherited dialogues array serves
    /// Etape1. The extras in intervale12Scene2Surplus are driven together in each wave.
    /// </summary>
    [SerializeField] public ProjectDreamDialogues[] dialoguesDeuxiemeEtape;
    private IEnumerator Etape2()
    {
        yield return new WaitForSeconds(1);
        // While the transition overlay shows, group 1 appears, facings reset, the camera moves to
        // view 2, actor 1 is placed and the music clip is restored; it hides 2.5 s later.
        transition.SetActive(true);
        groupeActeur[1].SetActive(true);

        AnimatorActeur(1).SetFloat("PosesSpeciales", 0);
        // Actors 2 to 17 are the extras and are set to face Derriere; actor 1 faces Devant.
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(1));

        for (int i = 2; i < 18; i++)
        {
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(i));
        }
        
        texteTransition.text = LocalizationSettings.StringDatabase.GetLocalizedString("cinematiqueIntervale12", "transition");
        CameraPrincipale.transform.position = destinationsCamera[2];
        Acteur(1).transform.position = new (-3.5f, 1.27f, 4.5f);
        ProjectDreamGeneral.SceneActive.AudioSource().clip = musiqueBase;

        yield return new WaitForSeconds(2.5f);
        transition.SetActive(false);

        yield return new WaitForSeconds(1);
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[0]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Première vague
        for (int i = 1; i < 4; i++)
        {
            StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
            ProjectDreamGeneral.EffetSonore(0.5f, bruitages[0]);
            AnimatorActeur(0).SetFloat("PosesSpeciales", 0.5f);

            for (int y = 0; y < intervale12Scene2Surplus.Length; y++)
            {
                intervale12Scene2Surplus[y].Panique = true;
            }

            yield return new WaitForSeconds(2.25f);

            for (int y = 0; y < intervale12Scene2Surplus.Length; y++)
            {
                intervale12Scene2Surplus[y].Panique = false;
            }

            AnimatorActeur(0).SetFloat("PosesSpeciales", 0);

            if (i < 3)
            {
                StartCoroutine(GestionDialogues.instance.Ouverture());

                yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
                GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[i]);

                while (GestionDialogues.instance.RetourneLecture())
                {
                    yield return null;
                }
            }
        }

        // Deuxième vague
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.EffetSonore(0.5f, bruitages[2]);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.6f);

        // Every extra walks home concurrently; the dialogue below does not wait for them to
        // arrive.
        for (int y = 0; y < intervale12Scene2Surplus.Length; y++)
        {
            StartCoroutine(intervale12Scene2Surplus[y].ReplacementOrigine());
        }

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[3]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0);

        yield return new WaitForSeconds(0.75f);
        // Keeps the projector's current x and z, so the move is purely vertical to y = 1.65.
        Vector3 projecteurDestination = new(projecteur.transform.position.x, 1.65f, projecteur.transform.position.z);

        ProjectDreamGeneral.EffetSonore(0.5f, bruitages[1]);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4.5f, projecteurDestination, projecteur.transform));
        while (!ProjectDreamGeneral.DistanceCinematique(projecteur.transform, projecteurDestination, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        // "_BaseMap" is the URP base texture property; reading .material gives this renderer its
        // own material instance, so the swap touches only this projector.
        projecteur.material.SetTexture("_BaseMap", projecteurAffichage[0]);

        yield return new WaitForSeconds(2);

        ProjectDreamGeneral.EffetSonore(0.5f, bruitages[0]);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());

        // Panic again during dialogue 4; the loop after it calms each extra and sends it home.
        for (int x = 0; x < intervale12Scene2Surplus.Length; x++)       
            intervale12Scene2Surplus[x].Panique = true;               
        
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[4]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        for (int x = 0; x < intervale12Scene2Surplus.Length; x++)
        {
            intervale12Scene2Surplus[x].Panique = false;
            StartCoroutine(intervale12Scene2Surplus[x].ReplacementOrigine());
        }

        projecteur.material.SetTexture("_BaseMap", projecteurAffichage[1]);

        yield return new WaitForSeconds(2.37f);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[5]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        projecteur.material.SetTexture("_BaseMap", projecteurAffichage[2]);

        yield return new WaitForSeconds(1.37f);
        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[6]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // The projector is sent to (-0.5, 7, -1.5) without waiting; dialogue 7 plays during the
        // move.
        projecteurDestination = new(-0.5f, 7, -1.5f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.7f);
        projecteur.material.SetTexture("_BaseMap", null);
        ProjectDreamGeneral.EffetSonore(0.5f, bruitages[1]);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4.5f, projecteurDestination, projecteur.transform));

        GestionDialogues.instance.DemarreDialogue(dialoguesDeuxiemeEtape[7]);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }
        
        ProjectDreamGeneral.GameManager().Sauvegarde();
        StartCoroutine(ProchaineScene(new(-32.5f, 77, 0)));
    }

    /// <summary>
    /// Starting state: camera view 0, group 0 shown and group 1 hidden until Etape2, actors 1 and 2
    /// in pose 0.1, actor 18 in pose 0.7.
    /// </summary>
    public override void Preconfiguration()
    {
        CameraPrincipale.transform.position = destinationsCamera[0];
        groupeActeur[0].SetActive(true);
        groupeActeur[1].SetActive(false);

        for (int y = 1; y < 3; y++)
        {
            AnimatorActeur(y).SetFloat("PosesSpeciales", 0.1f);
        }

        AnimatorActeur(18).SetFloat("PosesSpeciales", 0.7f);
    }


    public override IEnumerator Start()
    {
        // Captured before Etape1 starts; Etape2 assigns it back to the same AudioSource.
        musiqueBase = ProjectDreamGeneral.SceneActive.AudioSource().clip;
        StartCoroutine(Etape1());

        yield return null;
    }
}
