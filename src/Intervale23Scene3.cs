/*
 * Drives a scripted cutscene as a chain of four coroutines. Start waits 1.25 seconds and launches
 * Etape1, and each stage starts the next with StartCoroutine as its last step; Etape4 saves the
 * game and calls ProchaineScene. Preconfiguration sets the opening poses, positions, camera
 * framing and scenery, and fetches the Intervale23Scene3Surplus component that Etape2 and Etape4
 * use, so it must have run before those stages. Each stage moves actors with
 * DeplacementCinematique and swaps camera positions and scenery between fades. It then polls
 * DistanceCinematique, a dialogue or an animation each frame to know when to continue. Actors are
 * addressed by fixed indices 0 to 17 through Acteur and AnimatorActeur, and dialogues by indices 0
 * to 12.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intervale23Scene3 : ConstructeurCinematique
{
    /// <summary>
    /// Camera world positions by step: 0 for the opening and Etape4 framing, 1 the hall walk, 2 the
    /// disco corridor, 3 the third corridor, 4 the crushed-manor view, 5 the wardrobe approach and
    /// 6 the close shot after the wardrobe fade, so at least seven entries are needed.
    /// </summary>
    [SerializeField] private Vector3[] destinationCamera;
    /// <summary>
    /// Rotations passed to RotationCamera: 0 for the opening and wardrobe framing, 1 for the disco
    /// corridor, 2 for the third corridor; the other shots use Vector3.zero instead.
    /// </summary>
    [SerializeField] private Vector3[] rotationCamera;
    [SerializeField] private GameObject discoEffet;
    [SerializeField] private GameObject brumeEffet;
    /// <summary>
    /// Two alternating scenery roots: Preconfiguration shows 0 and hides 1, the crushed-manor
    /// moments in Etape2 and Etape4 swap them, and Etape3 swaps them back.
    /// </summary>
    [SerializeField] private GameObject[] decors;
    [SerializeField] private GameObject baronFlippant;
    [SerializeField] private Animation animationManoir;
    [SerializeField] private Animation animationArmoire;
    [SerializeField] private AudioClip fuite;
    [SerializeField] private AudioClip disco;
    [SerializeField] private AudioClip sceneComique;
    [SerializeField] private AudioClip armoireFermee;
    [SerializeField] private AudioClip armoireFracas;
    [SerializeField] private AudioClip lumiereAllume;
    [SerializeField] private AudioClip cris;
    /// <summary>
    /// Starting positions read only by Preconfiguration; Etape1's first walk keeps their x and y
    /// and changes only z.
    /// </summary>
    private Vector3 origineRainwoy = new Vector3(-0.3f, 1.2f, 0);
    private Vector3 origineMichel = new Vector3(1.15f, 1.52f, 0);
    /// <summary>
    /// Assigned only in Preconfiguration through GetComponent; Etape2 and Etape4 call into it, so
    /// they rely on the component sitting on the same GameObject.
    /// </summary>
    private Intervale23Scene3Surplus surplus;

    /// <summary>
    /// Walks the players forward, then into the hall with the camera riding on Acteur(1), then into
    /// the disco corridor where servants 2 to 7 join a sideways dance, with dialogues 0 to 4
    /// between the moves, and finally hands over to Etape2.
    /// </summary>
    private IEnumerator Etape1()
    {
        // Avancée des joueurs
        Vector3 destiRainwoy = new Vector3(-0.3f, 1.2f, -5f);
        Vector3 destiMichel = new Vector3(1.15f, 1.52f, -5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destiMichel, Acteur(1).transform));
        // The loop keeps going only while neither player is within 0.1 of its target, so it ends
        // as soon as either one arrives, not both; one more frame passes before the sprites are
        // turned.
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        yield return null;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(0));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(1));
        // Premier dialogue
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[0]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        yield return new WaitForSeconds(0.5f);
        // Second leg continues along z from -5 to -12 on the same x and y, with the same
        // first-come exit condition as above.
        destiRainwoy = new Vector3(-0.3f, 1.2f, -12f);
        destiMichel = new Vector3(1.15f, 1.52f, -12f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        // Rainwoy et Michel à l'entrée du hall
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1f);
        CameraPrincipale.transform.position = destinationCamera[1];
        Acteur(0).transform.position = new Vector3(65, 1.2f, -3);
        Acteur(1).transform.position = new Vector3(67, 1.52f, -3);
        // Assigning transform.parent keeps the camera's world position, so the camera placed at
        // destinationCamera[1] keeps its offset from Acteur(1) and travels with it until it is
        // detached below.
        CameraPrincipale.transform.parent = Acteur(1).transform;
        destiRainwoy = new Vector3(43f, 1.2f, -3f);
        destiMichel = new Vector3(51f, 1.52f, -3f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5f, destiMichel, Acteur(1).transform));
        yield return new WaitForSeconds(1f);
        ProjectDreamGeneral.FonduOuvrant();
        // Only Acteur(1), which carries the camera, is watched before detaching; Acteur(0) was
        // sent to x 43, 8 units short of Acteur(1)'s x 51.
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        CameraPrincipale.transform.parent = null;
        yield return null;
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Derriere, AnimatorActeur(1));
        // Deuxième dialogue et Michel s'enfuit
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[1]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        yield return new WaitForSeconds(1f);
        ProjectDreamGeneral.EffetSonore(0.3f, fuite);
        // Acteur(1) is now sent to x 43, the spot Acteur(0) was sent to; the move is not awaited,
        // so dialogue 2 opens while it runs.
        destiMichel = new Vector3(43f, 1.52f, -3);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20f, destiMichel, Acteur(1).transform));
        // Troisième dialogue et Michel saisit pas Rainwoy
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[2]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        yield return new WaitForSeconds(0.5f);
        // Couloir disco sans Réginald + les 7 serviteurs
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(2.5f);
        CameraPrincipale.transform.position = destinationCamera[2];
        RotationCamera(rotationCamera[1]);
        ProjectDreamGeneral.NouvelleMusique(disco, 1f);
        discoEffet.SetActive(true);
        ProjectDreamGeneral.FonduOuvrant();
        yield return new WaitForSeconds(1.25f);
        // The players are placed 1.25 seconds after FonduOuvrant and walk 6 units toward -x, from
        // 117 to 111 and from 118.5 to 112.5.
        Acteur(0).transform.position = new Vector3(117, 1.2f, -11);
        Acteur(1).transform.position = new Vector3(118.5f, 1.52f, -11);
        destiRainwoy = new Vector3(111, 1.2f, -11);
        destiMichel = new Vector3(112.5f, 1.52f, -11);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        for (int i = 0; i < 2; i++)
            ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(i));
        // Servants 2 to 7 go from the 0.1 pose set in Preconfiguration to pose 0, and each is
        // oriented from its own position toward Acteur(0)'s position.
        for (int i = 2; i < 8; i++)
        {
            AnimatorActeur(i).SetFloat("PosesSpeciales", 0);
            ProjectDreamGeneral.RegardSpriteCinematique(Acteur(i).transform.position, Acteur(0).transform.position, AnimatorActeur(i));
        }
        // Quatrième dialogue, puis tout le monde se déplace latéralement en dansant
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.3f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.6f);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[3]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        ProjectDreamGeneral.EffetSonore(0.3f, fuite);
        ProjectDreamGeneral.NouvelleMusique(sceneComique, 1f);
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.4f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.7f);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        // All eight actors 0 to 7 head to x 120, keeping their own height, at z -11; Acteur(0) at
        // 111 has 9 units to go, and nothing waits for any of them, so dialogue 4 plays over the
        // movement.
        for (int i = 0; i < 8; i++)
        {
            Vector3 destination = new Vector3(120, Acteur(i).transform.position.y, -11);
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(20f, destination, Acteur(i).transform));
        }
        // Cinquième dialogue
        GestionDialogues.instance.DemarreDialogue(dialogues[4]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        // Pause, transition vers la prochain étape
        yield return new WaitForSeconds(1f);
        // Each stage ends by starting the next one as a separate coroutine, and this coroutine
        // then finishes.
        StartCoroutine(Etape2());
    }

    /// <summary>
    /// Shows the third corridor and waits for the surplus component's corridor sequence. It then
    /// runs the players and servants 8 to 14 through timed moves and shows the crushed manor with
    /// camera shake before starting Etape3.
    /// </summary>
    private IEnumerator Etape2()
    {
        // Couloir 3, Serviteur 8 à 14 apparaissent
        CameraPrincipale.transform.position = destinationCamera[3];
        RotationCamera(rotationCamera[2]);
        discoEffet.SetActive(false);
        yield return new WaitForSeconds(1f);
        // The sequence runs on the surplus component; this stage waits on its CouloirFini flag, so
        // if the flag never becomes true the cutscene stays here.
        StartCoroutine(surplus.DemarreCouloirsMultiples());
        while (!surplus.CouloirFini)
            { yield return null; }
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.4f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.7f);
        // WaitForSeconds(Time.deltaTime) pauses for about one frame's duration; the poses are
        // applied before the players are placed at x 147.5 and 149.
        yield return new WaitForSeconds(Time.deltaTime);
        Acteur(0).transform.position = new Vector3(147.5f, 1.2f, 11);
        Acteur(1).transform.position = new Vector3(149, 1.52f, 11);
        Vector3 destiRainwoy = new Vector3(155f, 1.2f, 11f);
        Vector3 destiMichel = new Vector3(156.5f, 1.52f, 11f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        yield return new WaitForSeconds(Time.deltaTime);
        // Les joueurs remontent le couloir où tout le monde a commencé à danser
        destiRainwoy = new Vector3(155f, 1.2f, -15.5f);
        destiMichel = new Vector3(156.5f, 1.52f, -15.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        // Le Baron se met à danser, un par un, chacun se met à réagir
        AnimatorActeur(14).SetBool("Disko", true);
        yield return new WaitForSeconds(Time.deltaTime);
        AnimatorActeur(14).SetFloat("PosesSpeciales", 0.4f);
        yield return new WaitForSeconds(Time.deltaTime);
        Vector3 destination = Vector3.zero;
        Vector3 destinationDerniere = Vector3.zero;
        // Each servant 8 to 14 moves 10 units toward +x from where it stands, e.g. one at x 150
        // goes to 160; the wait below checks only Acteur(14) against the last stored destination,
        // and the others are not checked.
        for (int i = 8; i < 15; i++)
        {
            destination = new Vector3(Acteur(i).transform.position.x + 10f, Acteur(i).transform.position.y, Acteur(i).transform.position.z);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(14).transform, destinationDerniere, 0.1f))
            { yield return null; }
        yield return new WaitForSeconds(Time.deltaTime);
        // Les serviteurs entrent dans le couloir à l'avant jusqu'à pas être visible (le couloir se dissipe)
        for (int i = 8; i < 15; i++)
        {
            // Same pattern as the previous loop, now 28 units toward -z, with only Acteur(14)
            // watched.
            destination = new Vector3(Acteur(i).transform.position.x, Acteur(i).transform.position.y, Acteur(i).transform.position.z - 28);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(14).transform, destinationDerniere, 0.1f))
            { yield return null; }
        // Manoir écrasé
        yield return new WaitForSeconds(0.5f);
        // The scenery and brumeEffet are swapped one frame before the shake starts and the camera
        // jumps to destinationCamera[4] with zero rotation.
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        brumeEffet.SetActive(true);
        yield return null;
        StartCoroutine(EffetCameraEnerve(new Vector2(1f, 3f)));
        CameraPrincipale.transform.position = destinationCamera[4];
        RotationCamera(Vector3.zero);
        animationManoir.Play("ManoirDeBlacktruve_Grabuge");
        yield return new WaitForSeconds(7f);
        // After the 7-second wait covering the ManoirDeBlacktruve_Grabuge clip, EffetCamera is set
        // to false, then Etape3 starts.
        EffetCamera = false;
        StartCoroutine(Etape3());
    }

    /// <summary>
    /// Restores the normal scenery and walks the players to a wardrobe, then plays its door clip
    /// and brings servants 8 to 13 toward it. After a fade it plays dialogues 5 to 7 around the eye
    /// states of Acteur(15) and Acteur(16), followed by the baronFlippant reveal and their move,
    /// before starting Etape4.
    /// </summary>
    private IEnumerator Etape3()
    {
        Vector3 destination = Vector3.zero;
        Vector3 destinationDerniere = Vector3.zero;
        // Joueurs se dirigent jusqu'à l'armoire
        decors[1].SetActive(false);
        brumeEffet.SetActive(false);
        decors[0].SetActive(true);
        RotationCamera(rotationCamera[0]);
        CameraPrincipale.transform.position = destinationCamera[5];
        Acteur(0).transform.position = new Vector3(22.5f, 1.2f, -3.1f);
        Acteur(1).transform.position = new Vector3(23.5f, 1.52f, -3.1f);
        yield return new WaitForSeconds(0.5f);
        // The players move 11.5 units toward +x, from 22.5 to 34 and from 23.5 to 35, then to z
        // -0.5; each wait checks only Acteur(1).
        for (int i = 0; i < 2; i++)
        {
            destination = new Vector3(Acteur(i).transform.position.x + 11.5f, Acteur(i).transform.position.y, Acteur(i).transform.position.z);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destinationDerniere, 0.1f))
            { yield return null; }
        yield return new WaitForSeconds(Time.deltaTime);
        for (int i = 0; i < 2; i++)
        {
            destination = new Vector3(Acteur(i).transform.position.x, Acteur(i).transform.position.y, -0.5f);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destinationDerniere, 0.1f))
            { yield return null; }
        yield return new WaitForSeconds(0.1f);
        // porte coulissante fun
        animationArmoire.Play("Intervale23Scene3ArmoireFermee");
        yield return new WaitForSeconds(Time.deltaTime);
        while (animationArmoire.isPlaying)
            { yield return null; }
        // Son porte coulissante
        ProjectDreamGeneral.EffetSonore(0.3f, armoireFermee);
        yield return new WaitForSeconds(0.2f);
        // Les serviteurs apparaissent et se dirigent vers l'armoire
        Acteur(8).transform.position = new Vector3(17.5f, 0, -4.85f);
        Acteur(9).transform.position = new Vector3(18f, 0, -3.35f);
        Acteur(10).transform.position = new Vector3(22f, 0, -2.85f);
        Acteur(11).transform.position = new Vector3(20.5f, 0, -3.85f);
        Acteur(12).transform.position = new Vector3(17f, 0, -4.35f);
        Acteur(13).transform.position = new Vector3(21f, 0, -5.35f);
        for (int i = 8; i < 14; i++)
        {
            destination = new Vector3(Acteur(i).transform.position.x + 23.5f, 0, Acteur(i).transform.position.z);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(13).transform, destinationDerniere, 0.1f))
            { yield return null; }
        yield return new WaitForSeconds(0.75f);
        // Fondu suivit des deux bloups qui apparaissent en même temps que les joueurs
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1f);
        CameraPrincipale.transform.position = destinationCamera[6];
        RotationCamera(Vector3.zero);
        ProjectDreamGeneral.FonduOuvrant();
        yield return new WaitForSeconds(2f);
        // Début dialogue, toute la scène se concentre bien sur les bloups
        AnimatorActeur(15).Play("YeuxCinematique_Droite", 0);
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[5]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        AnimatorActeur(15).Play("YeuxCinematique_Gauche", 0);
        AnimatorActeur(16).Play("YeuxCinematique_Droite", 0);
        GestionDialogues.instance.DemarreDialogue(dialogues[6]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        AnimatorActeur(15).Play("YeuxCinematique_Inquiet", 0);
        AnimatorActeur(16).Play("YeuxCinematique_Inquiet", 0);
        GestionDialogues.instance.DemarreDialogue(dialogues[7]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        // Several cues fire together: baronFlippant shown, both eye sets on Hurle, the
        // lumiereAllume sound and a shake; then the cris sound plays twice about five frame
        // durations apart, roughly 0.083 seconds at 60 frames per second.
        baronFlippant.SetActive(true);
        AnimatorActeur(15).Play("YeuxCinematique_Hurle", 0);
        AnimatorActeur(16).Play("YeuxCinematique_Hurle", 0);
        ProjectDreamGeneral.EffetSonore(0.3f, lumiereAllume);
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        yield return new WaitForSeconds(Time.deltaTime);
        for (int i = 0; i < 2; i++)
        {
            ProjectDreamGeneral.EffetSonore(0.3f, cris);
            yield return new WaitForSeconds(Time.deltaTime * 5);
        }
        yield return new WaitForSeconds(2f);
        AnimatorActeur(15).Play("YeuxCinematique_Normaux", 0);
        AnimatorActeur(16).Play("YeuxCinematique_Normaux", 0);
        // Acteur(15) and Acteur(16) keep their x and y and move to z -5; once Acteur(16) arrives,
        // a second shake starts and armoireFracas plays at ProjectDreamDonnees.SONOREFRAPPE
        // instead of the usual 0.3.
        for (int i = 0; i < 2; i++)
        {
            destination = new Vector3(Acteur(i + 15).transform.position.x, Acteur(i + 15).transform.position.y, -5);
            destinationDerniere = destination; // Important en cas où l'un des serviteurs part moins tôt que prévu
            StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destination, Acteur(i + 15).transform));
        }
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(16).transform, destinationDerniere, 0.1f))
            { yield return null; }
        StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, armoireFracas);
        yield return new WaitForSeconds(1f);
        // Fondu et actualisation
        ProjectDreamGeneral.FonduFermant();
        StartCoroutine(Etape4());
    }
    
    /// <summary>
    /// Shows Acteur(17) again and resets the camera to the opening framing, then replays the entry
    /// walk in reverse. Dialogues 8 to 12 follow, set around Acteur(17)'s approach, the manor swap,
    /// a constant shake, the camera clip and the players' flight. It ends by saving and loading the
    /// next scene.
    /// </summary>
    private IEnumerator Etape4()
    {
        // Location princ/sec réinitialisée
        yield return new WaitForSeconds(1f);
        Acteur(17).SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[0];
        RotationCamera(rotationCamera[0]);
        ProjectDreamGeneral.FonduOuvrant();
        // Joueurs arrivent dans le manoir
        yield return new WaitForSeconds(1f);
        // The players start at z -12, where Etape1's second leg sent them, and walk back to z -5.
        Acteur(0).transform.position = new Vector3(-0.3f, 1.2f, -12);
        Acteur(1).transform.position = new Vector3(1.15f, 1.52f, -12);
        Vector3 destiRainwoy = new Vector3(-0.3f, 1.2f, -5f);
        Vector3 destiMichel = new Vector3(1.15f, 1.52f, -5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiRainwoy, Acteur(0).transform));
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiMichel, Acteur(1).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(0).transform, destiRainwoy, 0.1f) && !ProjectDreamGeneral.DistanceCinematique(Acteur(1).transform, destiMichel, 0.1f))
            { yield return null; }
        yield return null;
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, AnimatorActeur(0));
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, AnimatorActeur(1));
        // Michel Dialogue
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[8]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        // Joseph vient de l'arrière et se place à l'entrée du couloir
        Vector3 destinationTempo = new Vector3(3.5f, 1.29f, -5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(4f, destinationTempo, Acteur(17).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(17).transform, destinationTempo, 0.1f))
            { yield return null; }
        // Joseph Dialogue
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[9]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        // Passage vers le manoir
        animationManoir.Play("ManoirDeBlacktruve_Base");
        decors[0].SetActive(false);
        decors[1].SetActive(true);
        brumeEffet.SetActive(true);
        CameraPrincipale.transform.position = destinationCamera[4];
        Acteur(0).transform.position = new Vector3(0, 1.2f, -5);
        Acteur(1).transform.position = new Vector3(0, 1.52f, -5);
        Acteur(17).transform.position = new Vector3(0, 1.29f, -5);
        RotationCamera(Vector3.zero);
        for (int i = 0; i < 2; i++)
        {
            ProjectDreamGeneral.EffetSonore(0.3f, cris);
            yield return new WaitForSeconds(Time.deltaTime * 5);
        }
        // rumbling manoir
        StartCoroutine(surplus.CameraEnerveConstant());
        yield return new WaitForSeconds(2f);
        surplus.EffetCameraPersistant = false;
        // Joueurs regardent Jose de face, un peu survolté
        AnimatorActeur(0).SetFloat("PosesSpeciales", 0.4f);
        AnimatorActeur(1).SetFloat("PosesSpeciales", 0.7f);
        // The main camera must carry an Animation component holding this clip; after one frame,
        // isPlaying is polled until the clip ends.
        Animation travelingFinal = CameraPrincipale.GetComponent<Animation>();
        travelingFinal.Play("Intervale23Scene3TravelingFinal");
        yield return null;
        while (travelingFinal.isPlaying)
            { yield return null; }
        // Rainwoy va vers l'avant du manoir
        destiRainwoy = new Vector3(-0.3f, 1.2f, -19f);
        ProjectDreamGeneral.EffetSonore(0.3f, fuite);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiRainwoy, Acteur(0).transform));
        // Dialogue de Rainwoy va demander ce qu'il passe
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[10]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        yield return new WaitForSeconds(0.5f);
        // Michel s'enfuit à son tour
        destiMichel = new Vector3(1.15f, 1.52f, -19f);
        ProjectDreamGeneral.EffetSonore(0.3f, fuite);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(17.5f, destiMichel, Acteur(1).transform));
        // Dialogue de Michel dirigé vers son frère
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[11]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        yield return new WaitForSeconds(0.5f);
        // Joseph saisit pas Rainwoy
        destinationTempo = new Vector3(0f, 1.29f, -10.5f);
        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destinationTempo, Acteur(17).transform));
        while (!ProjectDreamGeneral.DistanceCinematique(Acteur(17).transform, destinationTempo, 0.1f))
            { yield return null; }
        // Dialogue de Joseph
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogues[12]);
        while (GestionDialogues.instance.RetourneLecture())
            { yield return null; }
        // Saving comes before ProchaineScene, which is given the vector (3.5, 85, 0).
        ProjectDreamGeneral.GameManager().Sauvegarde();
        StartCoroutine(ProchaineScene(new Vector3(3.5f, 85f, 0)));
    }

    /// <summary>
    /// Puts the scene in its opening state; Etape4 later returns the camera to the same
    /// destinationCamera[0] and rotationCamera[0] and reactivates Acteur(17).
    /// </summary>
    public override void Preconfiguration()
    {
        for (int i = 2; i < 8; i++)
            AnimatorActeur(i).SetFloat("PosesSpeciales", 0.1f);
        Acteur(0).transform.position = origineRainwoy;
        Acteur(1).transform.position = origineMichel;
        Acteur(17).SetActive(false);
        CameraPrincipale.transform.position = destinationCamera[0];
        RotationCamera(rotationCamera[0]);
        decors[0].SetActive(true);
        decors[1].SetActive(false);
        surplus = GetComponent<Intervale23Scene3Surplus>();
        discoEffet.SetActive(false);
        brumeEffet.SetActive(false);
    }

    /// <summary>
    /// Start returns IEnumerator, so Unity runs it as a coroutine; after 1.25 seconds Etape1 begins
    /// and the rest of the chain follows from it.
    /// </summary>
    public override IEnumerator Start()
    {
        yield return new WaitForSeconds(1.25f);
        StartCoroutine(Etape1());
    }
}
