/*
 * Plays a scripted introduction cutscene as a chain of coroutines. Start launches Etape1, which
 * ends by starting Etape2; Etape2 starts Etape3, then FinCinematique, which hands off to
 * ProchaineScene. Each step moves the camera and numbered actors, swaps between two decor sets,
 * plays sounds, particles and music, and blocks on dialogue boxes until reading ends.
 * Preconfiguration sets the opening shot and caches the hole sprite that Etape2 changes.
 * FixedUpdate drives one actor's walk once Etape3 raises deplacementWamobile, and Etape3 polls
 * that actor's position to know when to go on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine.UI;
using TMPro;

public class IntroScene1 : ConstructeurCinematique
{
    #region Variables

    /// <summary>
    /// When true, FixedUpdate slides actor 14 toward negative z; Etape3 sets it to start the walk.
    /// </summary>
    [SerializeField] private bool deplacementWamobile;

    /// <summary>
    /// Indexed 0 to 5 by the steps; index 1 is the view used each time decors[1] is shown.
    /// </summary>
    [SerializeField] private Vector3[] destinationCamera;

    /// <summary>
    /// Indexed 0 to 3: Preconfiguration uses 0 and the steps use 1 to 3.
    /// </summary>
    [SerializeField] private Vector3[] rotationCamera;

    [SerializeField] private GameObject trou;
    [SerializeField] private GameObject trouMural;
    [SerializeField] private GameObject pleurs;
    /// <summary>
    /// Two alternate sets: every toggle in this class turns one off and the other on, so exactly
    /// one is active after each swap.
    /// </summary>
    [SerializeField] private GameObject[] decors;
    /// <summary>
    /// Two actor groups shown and hidden as units; group 0 is re-aligned with
    /// AlignementGardeTrydoms each time it is re-enabled indoors.
    /// </summary>
    [SerializeField] private GameObject[] groupeActeur;

    /// <summary>
    /// Cached in Preconfiguration; Etape2 reads it, so Preconfiguration must have run before that
    /// step.
    /// </summary>
    private SpriteRenderer spriteTrou;
    [SerializeField] private Sprite trouApparence;

    [SerializeField] private ParticleSystem cassureToit;
    [SerializeField] private ParticleSystem cassureMur;
    [SerializeField] private ParticleSystem confettis;

    /// <summary>
    /// Index 1 plays on the first fade, 2 with the confetti and 0 when the roof breaks.
    /// </summary>
    [SerializeField] private AudioClip[] effetSonore;

    [SerializeField] private AudioClip themeTrydoms;
    [SerializeField] private AudioClip panique;
    /// <summary>
    /// Index 0 starts with themeTrydoms after the first dialogue; index 1 plays with each camera
    /// shake.
    /// </summary>
    [SerializeField] private AudioClip[] jinglesTrydoms;


    #endregion Variables

    #region Video 1
    /// <summary>
    /// Moves the camera in, swaps decor under a fade, then stages three short scenes, each ending
    /// in dialogue. The dialogue pattern used throughout is: start GestionDialogues.Ouverture, wait
    /// TEMPSOUVERTUREINTERFACE for the box to open, start a dialogue, then poll RetourneLecture
    /// each frame until it reports false.
    /// </summary>
    private IEnumerator Etape1()
    {
        #region 1B/ Explosion toit et apparition

        //1B/ Explosion toit et apparition
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20, destinationCamera[0], CameraPrincipale.transform));
        // DeplacementCinematique runs as its own coroutine; this loop only watches for the camera
        // to come within 0.1 units.
        while(ProjectDreamGeneral.DistanceCinematique(CameraPrincipale.transform, destinationCamera[0], 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        ProjectDreamGeneral.EffetSonore(0.35f, effetSonore[1]);
        // The decor swap and camera jump fall between the closing and the opening fade, half a
        // second apart on each side, so the cut happens while the screen is faded.
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(0.5f);
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[1];
        yield return new WaitForSeconds(0.5f);
        groupeActeur[0].SetActive(true);
        AlignementGardeTrydoms();
        RotationCamera(rotationCamera[1]);
        ProjectDreamGeneral.FonduOuvrant();

        Vector3 destinationTempo = new Vector3(-0.5f, 0.55f, 0.2f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(8).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(8).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(8));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        #endregion 1B/ Explosion toit et apparition

        ProjectDreamGeneral.Jingle(jinglesTrydoms[0], false, themeTrydoms);
        
        #region 2/ Jeunes brésiliens felicite Wamobile

        CameraPrincipale.transform.position = destinationCamera[2];
        // Actor 8 is placed straight into the next shot instead of walking there.
        Acteur(8).transform.position = new Vector3(-2.5f, 0.55f, 2.8f);
        // Actor 9 gets separate targets: first x = 34.5 at z = 2.8, then along z to -2, and after
        // the dialogue on to -6.1, all at speed 3.
        destinationTempo = new Vector3(34.5f, 0.88f, 2.8f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(9).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(Time.deltaTime);
        destinationTempo = new Vector3(34.5f, 0.88f, -2f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(9).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // Pose 0.2 is held with the confetti and sound through dialogue 1, then reset to 0.
        AnimatorActeur(9).SetFloat("PosesSpeciales", 0.2f);
        confettis.Play();
        ProjectDreamGeneral.EffetSonore(0.35f, effetSonore[2]);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(9));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        AnimatorActeur(9).SetFloat("PosesSpeciales", 0);
        destinationTempo = new Vector3(34.5f, 0.88f, -6.1f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(9).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(9).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        #endregion 2/ Jeunes brésiliens felicite Wamobile

        #region 3/ Wamobile ordonne la prise du lutins

        CameraPrincipale.transform.position = destinationCamera[1];
        destinationTempo = new Vector3(-0.5f, 0.88f, -0.75f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(10).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(10).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(10));
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0.3f);
        // Group 1 appears only once actor 10 has reached its spot and turned forward.
        groupeActeur[1].SetActive(true);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        // Pose 0.4, the camera shake and jingle 1 come together; section 7 repeats the same trio.
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0.4f);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.Jingle(jinglesTrydoms[1], false);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        #endregion 3/ Wamobile ordonne la prise du lutins

        // Started rather than awaited, so Etape1 ends here and Etape2 runs on its own.
        StartCoroutine(Etape2());
    }

    private IEnumerator Etape2()
    {
        AnimatorActeur(11).SetFloat("PosesSpeciales", 0.2f);
        
        #region 4/ Lutins arrivent

        // Jumps to view 3 with rotation 2 and holds one second before actor 12 walks in.
        CameraPrincipale.transform.position = destinationCamera[3]; 
        RotationCamera(rotationCamera[2]);
        yield return new WaitForSeconds(1);
        
        Vector3 destinationTempo = new Vector3(68, 1.25f, 1.75f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3, destinationTempo, Acteur(12).transform));
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(12).transform, destinationTempo, 0.1f) == false)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        #endregion 4/ Lutins arrivent

        yield return new WaitForSeconds(0.5f);

        #region 5/ Brésiliens quittent le premier étage
        
        // Swapping back to decors[0] and hiding actor 11 and group 0 sets up the roof shot.
        decors[1].SetActive(false);
        decors[0].SetActive(true);
        Acteur(11).SetActive(false);
        groupeActeur[0].SetActive(false);
        RotationCamera(rotationCamera[1]);
        CameraPrincipale.transform.position = destinationCamera[4]; 
        yield return new WaitForSeconds(1.5f);
        AnimatorActeur(13).SetFloat("PosesSpeciales", 0.3f);
        // Actor 13 flies to (0, 120, 120) at speed 35, against 3 for the walks. The loop below
        // waits for its arrival and fires the hole once on the way.
        destinationTempo = new Vector3(0f, 120, 120);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(35, destinationTempo, Acteur(13).transform));
        // Makes the hole, sound and particles trigger only once.
        bool trouFait = false;
        while(ProjectDreamGeneral.DistanceCinematique(Acteur(13).transform, destinationTempo, 0.1f) == false)
        {
            // The hole triggers when actor 13 comes within 1 unit of the hole sprite, as it passes
            // through the roof.
            if(ProjectDreamGeneral.DistanceCinematique(Acteur(13).transform, spriteTrou.transform, 1) == true
            && trouFait == false)
            {
                // The broken sprite, sound 0 and roof particles all start in the same frame.
                spriteTrou.sprite = trouApparence;
                ProjectDreamGeneral.EffetSonore(0.35f, effetSonore[0]);
                cassureToit.Play();
                trouFait = true;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
        #endregion 5/ Brésiliens quittent le premier étage

        // Two-second hold after actor 13 arrives, before cutting back indoors.
        yield return new WaitForSeconds(2);

        #region 6/ Marciano trouve les Trydoms
        // Group 0 was disabled in section 5, so it is re-enabled and re-aligned; actor 4 is placed
        // directly.
        groupeActeur[0].SetActive(true);
        AlignementGardeTrydoms();
        Acteur(4).transform.position = new Vector3(2, -3, 0);
        // Actor 10 loses its pose and faces right as the indoor scene reopens.
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0f);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(10));
        groupeActeur[1].SetActive(false);
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[1];
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        #endregion 6/ Marciano trouve les Trydoms

        AnimatorActeur(10).SetFloat("PosesSpeciales", 0.3f);

        #region 7/ Marciano enerve et donne une douche d'eau froide
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0.4f);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.Jingle(jinglesTrydoms[1], false);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        #endregion 7/ Marciano enerve et donne une douche d'eau froide

        // Back to neutral and turned away for dialogue 8; dialogue 9 uses pose 0.5 with the tears
        // object.
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(10));
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[8]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        #region 8/ Lutins pleurent
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0.5f);
        // The tears object is shown only for dialogue 9 and hidden right after it.
        pleurs.SetActive(true);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[9]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }
        AnimatorActeur(10).SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, AnimatorActeur(10));
        pleurs.SetActive(false);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[10]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        #endregion 8/ Lutins pleurent

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(10));
        pleurs.SetActive(false);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[11]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        // Handed off like Etape2, so this coroutine ends here.
        StartCoroutine(Etape3());

    }

    private IEnumerator Etape3()
    {
        #region 10/ Marciano appel à l'aide

        // The music fade and screen fade start together. After one second the decor, actor 14 and
        // camera are set, and another second passes before the fade opens.
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1);
        decors[1].SetActive(false);
        groupeActeur[0].SetActive(false);
        decors[0].SetActive(true);
        Acteur(14).SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[5];
        RotationCamera(rotationCamera[3]);
        yield return new WaitForSeconds(1);
        ProjectDreamGeneral.FonduOuvrant();
        ProjectDreamGeneral.NouvelleMusique(panique, 1);
        yield return new WaitForSeconds(1);
        deplacementWamobile = true;
        // The AudioSource is enabled before Play because a disabled AudioSource does not play.
        AudioSource tempoAudio = Acteur(14).GetComponent<AudioSource>();
        tempoAudio.enabled = true; 
        tempoAudio.Play();

        // Waits each frame until actor 14 passes z = -30. FixedUpdate moves it 30 units per
        // second, so from z = 0 this takes about one second; from z at or below -30 the loop ends
        // at once.
        float destinationTempoZ = -30;
        while(Acteur(14).transform.position.z > destinationTempoZ)
        {
            yield return null;
        }

        StartCoroutine(FinCinematique());        

        #endregion 10/ Marciano appel à l'aide
    }

    /// <summary>
    /// Plays the last dialogue, then a one-second music fade, and only then changes scene.
    /// </summary>
    private IEnumerator FinCinematique()
    {
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[12]);
        while(GestionDialogues.instance.RetourneLecture() == true)
        {
            yield return null;
        }

        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        yield return new WaitForSeconds(1);

        #region 11/ Fin cinématique

        StartCoroutine(ProchaineScene(new Vector3(0, 0, 0))); 

        #endregion 11/ Fin cinématique
    }
    #endregion Video 1

    /// <summary>
    /// Sets the opening shot: camera at (0, -2.6, -70) with rotation 0, both actor groups hidden
    /// and decors[0] shown. It also caches spriteTrou, which Etape2 needs.
    /// </summary>
    public override void Preconfiguration()
    {
        CameraPrincipale.transform.position = new Vector3(0, -2.6f, -70);
        RotationCamera(rotationCamera[0]);
        groupeActeur[0].SetActive(false);
        groupeActeur[1].SetActive(false);
        decors[0].SetActive(true);
        decors[1].SetActive(false);
        spriteTrou = trou.GetComponent<SpriteRenderer>();
    }
    /// <summary>
    /// Starts Etape1 without waiting on it and yields once, so this finishes after one frame while
    /// the cutscene keeps running.
    /// </summary>
    public override IEnumerator Start()
    {
        StartCoroutine(Etape1());
        yield return null;
    }

    /// <summary>
    /// Runs on the physics step. Moving by 30 * fixedDeltaTime per step gives 30 units per second
    /// along -z whatever the frame rate, for example 0.6 units per step at Unity's default 0.02
    /// second step; IsMove is set again on every step while moving.
    /// </summary>
    void FixedUpdate()
    {
        if(deplacementWamobile == true)
        {
            AnimatorActeur(14).SetBool("IsMove", true);
            Acteur(14).transform.position 
            -= new Vector3(0, 0, 30 * Time.fixedDeltaTime);
        }
    }
}
