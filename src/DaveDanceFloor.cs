using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Classe pour les mécaniques du niveaux Dave La Dance-Floor.</summary>
public class DaveDanceFloor : MonoBehaviour
{
    /// <summary>Enumerations des différentes états du niveaux depuis le début jusqu'à la fin.</summary>
    public enum Etape {Stanby, PremierMouvement, SecondMouvement, TroisiemeMouvement, QuatriemeMouvement, CinquiemeMouvement, SixiemeMouvement, GrandFinal};

    /// <summary>Le numéro correspondant à l'étape du niveaux.</summary>
    [SerializeField]
    private Etape etape;
    /// <summary>Permet de savoir la cinématique d'intro est terminé.</summary>
    private bool presentationFinie;
    /// <summary>Permet de savoir les nonoss doivent sauté pour la dernière étape.</summary>
    private bool nonossRestantSautent;
    /// <summary>Permet de savoir le grand final doit commencer.</summary>
    private bool demarreGrandFinal;
    /// <summary>Le nombre incremente de notes ramassés dans les différents mouvements qui en demande.</summary>
    private int notesRamassees;

    /// <summary>Le nombre de nonoss à faire spawn pour le troisième mouvement.</summary>
    [SerializeField]
    private int nonossTroisiemeMouvement;

    // Les vecteurs pour la suite des grands mouvements.
    /// <summary>Le vecteur utilisé pour limiter le traveling lorsque la finale commence à buter.</summary>
    private Vector3 placementTravelingFinal;

    // Les vecteurs pour les différents comportements des nonoss.
    /// <summary>Le vecteur pour placer les nonoss en position pour la fin.</summary>
    [SerializeField]
    private Vector3[] placementNonossDanceFloor;
    /// <summary>Le vecteur pour placer les nonoss supplémentaires en position pour la fin.</summary>
    [SerializeField]
    private Vector3[] deuxiemePlacementNonossDanceFloor;
    /// <summary>Un vecteur pour les instantiations des nonoss supplémentaires pour le troisième mouvement.</summary>
    [SerializeField]
    private Vector3[] troisiemeMouvementInstantiation1;
    /// <summary>Un vecteur pour les destinations des nonoss supplémentaires pour le troisième mouvement.</summary>
    [SerializeField]
    private Vector3[] troisiemeMouvementDestination1;
    /// <summary>Un vecteur pour les instantiations des autres nonoss supplémentaires pour le troisième mouvement.</summary>
    [SerializeField]
    private Vector3[] troisiemeMouvementInstantiation2;
    /// <summary>Un vecteur pour les destinations des autres nonoss supplémentaires pour le troisième mouvement.</summary>
    [SerializeField]
    private Vector3[] troisiemeMouvementDestination2;
    /// <summary>Un vecteur pour les instantiations des nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementInstantiation1;
    /// <summary>Un vecteur pour les destinations des nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementDestination1;
    /// <summary>Un vecteur pour les instantiations des autres nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementInstantiation2;
    /// <summary>Un vecteur pour les destinations des autres nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementDestination2;
    /// <summary>Un vecteur pour les destination finales des nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementDestinationFinale1;
    /// <summary>Un vecteur pour les destination finales des autres nonoss supplémentaires pour le cinquième mouvement.</summary>
    [SerializeField]
    private Vector3[] cinquiemeMouvementDestinationFinale2;

    // Les différents objets de la scène.
    /// <summary>La partie du CrossFade.</summary>
    [SerializeField]
    private Transform cameraCrossFade;
    /// <summary>La cible du traveling dans le niveaux.</summary>
    [SerializeField]
    private Transform cibleTraveling;
    /// <summary>La plateforme finale du niveaux.</summary>
    [SerializeField]
    private Transform plateformeFinale;
    /// <summary>Les tableaux des notes pour le deuxième mouvement.</summary>
    [SerializeField]
    private GameObject[] notesDeuxiemeMouvement;
    /// <summary>Les tableaux des notes pour le quatrième mouvement.</summary>
    [SerializeField]
    private GameObject[] notesQuatriemeMouvement;
    /// <summary>Les tableaux des notes pour le cinquième mouvement.</summary>
    [SerializeField]
    private GameObject[] notesCinquiemeMouvement;
    /// <summary>Les prefab des Nonoss pour spawn.</summary>
    [SerializeField]
    private GameObject nonoss;
    /// <summary>L'halo avant la fin du niveaux.</summary>
    [SerializeField]
    private GameObject haloFinal;
    /// <summary>L'animator de Dave qui contient les Animations.</summary>
    [SerializeField]
    private Animator animatorDave;

    // Les effets sonores du niveaux.
    /// <summary>Le bruit des applaudissements au début.</summary>
    [SerializeField]
    private AudioClip applaudissements;
    /// <summary>Le bruit de l'explosion lors du dernier mouvement.</summary>
    [SerializeField]
    private AudioClip effervesance;
    /// <summary>Le bruit du transformation de Dave.</summary>
    [SerializeField]
    private AudioClip apparitionDave;
    /// <summary>Le bruit du plateforme final pour faire tourer Alex Vite Fait.</summary>
    [SerializeField]
    private AudioClip alexTournoie;
    /// <summary>Le bruit des sauts des Nonoss.</summary>
    [SerializeField]
    private AudioClip sautNonoss;
    /// <summary>Le bruit de la mécanique de la plateforme lors du grand final.</summary>
    [SerializeField]
    private AudioClip machine;

    /// <summary>La classe JoueurGameplay2D d'Alex.</summary>
    [SerializeField]
    private JoueurGameplay2D alex2D;

    // Les différents dialogues du niveaux.
    /// <summary>Le dialogue entre Dave et Transformée au début.</summary>
    [SerializeField]
    private ProjectDreamDialogues dialogueDebut;
    /// <summary>Le dialogue de la première énigme.</summary>
    [SerializeField]
    private ProjectDreamDialogues dialogueSecondMouvement;
    /// <summary>Le dialogue de la deuxième énigme.</summary>
    [SerializeField]
    private ProjectDreamDialogues dialogueTrosiemeMouvement;
    /// <summary>Le dialogue de la troisième énigme.</summary>
    [SerializeField]
    private ProjectDreamDialogues dialogueSixiemeMouvement;

    /// <summary>La classe CrossFade pour les fondus.</summary>
    [SerializeField]
    private CrossFade crossFade;
    /// <summary>Le chiffre pour le chrono donné avant le deuxième mouvement.</summary>
    int decomptePremierMouvement = 15;
    /// <summary>La vitesse de la cible pour le traveling.</summary>
    float vitesseTraveling = 50f;
    /// <summary>La classe du chrono du niveaux.</summary>
    private SubstitutHUD substitutHUD;
    /// <summary>Le nom de la scène de la chapelle chargée à la fin du niveaux.</summary>    
    private string chapelle = "ManoirDeBlacktruveChapelle";
    /// <summary>Le vecteur où Alex va devoir s'orienter lors de son retour dans l\'hôtel.</summary>                
    Vector3 targetAlex = new Vector3(0,24,0);

    /// <summary>Lancement du premier mouvement du niveaux.</summary>
    IEnumerator PremierMouvement()
    {
        // Démarrage du chrono.
        ProjectDreamGeneral.ChronoActive(decomptePremierMouvement);

        // The player moves freely while the countdown runs. The movement goes on only once the
        // chrono reports that it is no longer active.
        while (ProjectDreamGeneral.ChronoRetourneActivation())
        {
            yield return null;
        }

        // Stanby makes Update take control away from the player during the dialogue and the camera
        // travels that follow.
        etape = Etape.Stanby;

        StartCoroutine(GestionDialogues.instance.Ouverture());
        // Ouverture runs as its own coroutine, so the dialogue is started only after the interface
        // opening time has elapsed.
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogueSecondMouvement);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Changement de cibles pour la camera vers les notes colorés avec un traveling du temps des notes isntancier.
        for (int i = 0; i < notesDeuxiemeMouvement.Length; i++)
        {
            // The arrival point keeps the camera's own z and adds the vertical correction, because
            // the camera settles there rather than on the note itself.
            Vector3 destinationTempo = new Vector3(notesDeuxiemeMouvement[i].transform.position.x, notesDeuxiemeMouvement[i].transform.position.y + ProjectDreamGeneral.CameraRetourneCorrectionY(), Camera.main.transform.position.z);

            ProjectDreamGeneral.CameraChangerCible(vitesseTraveling, notesDeuxiemeMouvement[i].transform);

            while (!ProjectDreamGeneral.DistanceCinematique(Camera.main.transform, destinationTempo, 0.1f))
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);

            // Each note is shown only once the camera has reached it, so the player sees it
            // appear.
            notesDeuxiemeMouvement[i].SetActive(true);

            ParticleSystem particulesTempo = notesDeuxiemeMouvement[i].GetComponentInChildren<ParticleSystem>();

            // Gives the particle system a frame after activation before its isPlaying state is
            // polled.
            yield return new WaitForSeconds(Time.deltaTime);

            while (particulesTempo.isPlaying)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);
        }

        // Changement de cible pour revenir vers Alex.
        Vector3 destinationTempo1 = new Vector3(alex2D.transform.position.x, alex2D.transform.position.y + ProjectDreamGeneral.CameraRetourneCorrectionY(), Camera.main.transform.position.z);

        ProjectDreamGeneral.CameraChangerCible(vitesseTraveling, alex2D.transform);

        while (!ProjectDreamGeneral.DistanceCinematique(Camera.main.transform, destinationTempo1, 0.1f))
        {
            yield return null;
        }

        // Restores the normal follow speed after the cinematic travel speed.
        ProjectDreamGeneral.CameraVitesseInitiale();

        // The next coroutine runs up to its first yield before the line below executes, so any
        // etape it sets synchronously is overwritten by this assignment.
        StartCoroutine(SecondMouvement());

        etape = Etape.SecondMouvement;
    }
    /// <summary>Lancement du deuxième mouvement du niveaux.</summary>
    IEnumerator SecondMouvement()
    {
        // notesRamassees is raised from outside through NotesRamassees. It starts at 0 here
        // because nothing has changed it yet.
        while (notesRamassees < notesDeuxiemeMouvement.Length)
        {
            yield return null;
        }

        etape = Etape.Stanby;

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogueTrosiemeMouvement);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        StartCoroutine(TroisiemeMouvement());

        etape = Etape.TroisiemeMouvement;
    }
    /// <summary>Lancement du troisième mouvement du niveaux.</summary>
    IEnumerator TroisiemeMouvement()
    {
        // Les nonoss supplémentaires pour changer la mélodie du troisième morceau.
        for (int i = 0; i < nonossTroisiemeMouvement; i++)
        {
            NonossDanseur nonossDanseur = null;

            // Each skeleton starts 1.5 below Alex's position at that moment, at z = -12, and comes
            // forward to z = 0 at the same x and y.
            Vector3 depart = new Vector3(alex2D.transform.position.x, alex2D.transform.position.y - 1.5f, -12);
            Vector3 destination1 = new Vector3(depart.x, depart.y, 0);

            GameObject nonossTempo = Instantiate(nonoss, depart, Quaternion.identity);

            nonossDanseur = nonossTempo.GetComponent<NonossDanseur>();

            // placementNonossDanceFloor must hold at least nonossTroisiemeMouvement +
            // troisiemeMouvementInstantiation1.Length entries. The loop below uses the slots after
            // the ones taken here.
            nonossDanseur.Configuration(NonossDanseur.TypeComportement.TournoieSimplement, false, destination1, placementNonossDanceFloor[i]);

            // Skeletons come one at a time. The next is spawned only after this one arrives, plus
            // 1.25 s.
            while (!ProjectDreamGeneral.DistanceCinematique(nonossDanseur.transform, destination1, 0.1f))
            {
                yield return null;
            }

            yield return new WaitForSeconds(1.25f);
        }

        // troisiemeMouvementInstantiation2 and both destination arrays must be at least as long as
        // troisiemeMouvementInstantiation1. deuxiemePlacementNonossDanceFloor must be too.
        for (int i = 0; i < troisiemeMouvementInstantiation1.Length; i++)
        {
            Vector3 depart1 = new Vector3(troisiemeMouvementInstantiation1[i].x, troisiemeMouvementInstantiation1[i].y, -12);
            Vector3 depart2 = new Vector3(troisiemeMouvementInstantiation2[i].x, troisiemeMouvementInstantiation2[i].y, -12);

            GameObject nonossTempo1 = Instantiate(nonoss, depart1, Quaternion.identity);
            GameObject nonossTempo2 = Instantiate(nonoss, depart2, Quaternion.identity);

            NonossDanseur nonossDanseur1 = nonossTempo1.GetComponent<NonossDanseur>();
            NonossDanseur nonossDanseur2 = nonossTempo2.GetComponent<NonossDanseur>();

            // The offset skips the dance-floor slots already given to the skeletons of the first
            // loop. For example, with 3 of them, pair 0 takes slot 3.
            nonossDanseur1.Configuration(NonossDanseur.TypeComportement.PointAVersPointB, true, troisiemeMouvementDestination1[i], placementNonossDanceFloor[i + nonossTroisiemeMouvement]);
            nonossDanseur2.Configuration(NonossDanseur.TypeComportement.PointAVersPointB, false, troisiemeMouvementDestination2[i], deuxiemePlacementNonossDanceFloor[i]);

            // Each arrival is kept, since a skeleton leaves its destination at once for its final
            // jump; the wait ends once both have arrived.
            bool arrivee1 = false, arrivee2 = false;
            while (!arrivee1 || !arrivee2)
            {
                arrivee1 |= ProjectDreamGeneral.DistanceCinematique(nonossDanseur1.transform, troisiemeMouvementDestination1[i], 0.1f);
                arrivee2 |= ProjectDreamGeneral.DistanceCinematique(nonossDanseur2.transform, troisiemeMouvementDestination2[i], 0.1f);
                yield return null;
            }

            yield return new WaitForSeconds(2.75f);
        }

        StartCoroutine(QuatriemeMouvement());

        etape = Etape.QuatriemeMouvement;
    }
    /// <summary>Lancement du quatrième mouvement du niveaux.</summary>
    IEnumerator QuatriemeMouvement()
    {
        // Reset because the second movement left the counter at its own note count.
        notesRamassees = 0;

        // Faire apparaitre les notes seulement maintenant pour l'effet des nonoss supplémentaires.
        for (int i = 0; i < notesQuatriemeMouvement.Length; i++)
        {
            notesQuatriemeMouvement[i].SetActive(true);
        }

        while (notesRamassees < notesQuatriemeMouvement.Length)
        {
            yield return null;
        }

        StartCoroutine(CinquiemeMouvement());

        etape = Etape.CinquiemeMouvement;
    }
    /// <summary>Lancement du cinquième mouvement du niveaux.</summary>
    IEnumerator CinquiemeMouvement()
    {
        // Les nonoss supplémentaires pour l'effet de fin du cinquième mouvement.
        for (int i = 0; i < cinquiemeMouvementDestination1.Length; i++)
        {
            Vector3 depart1 = new Vector3(cinquiemeMouvementInstantiation1[i].x, cinquiemeMouvementInstantiation1[i].y, -12);
            Vector3 depart2 = new Vector3(cinquiemeMouvementInstantiation2[i].x, cinquiemeMouvementInstantiation2[i].y, -12);

            GameObject nonossTempo1 = Instantiate(nonoss, depart1, Quaternion.identity);
            GameObject nonossTempo2 = Instantiate(nonoss, depart2, Quaternion.identity);

            NonossDanseur nonossDanseur1 = nonossTempo1.GetComponent<NonossDanseur>();
            NonossDanseur nonossDanseur2 = nonossTempo2.GetComponent<NonossDanseur>();

            nonossDanseur1.Configuration(NonossDanseur.TypeComportement.AllerRetour, true, cinquiemeMouvementInstantiation1[i], cinquiemeMouvementDestination1[i], cinquiemeMouvementDestinationFinale1[i]);
            nonossDanseur2.Configuration(NonossDanseur.TypeComportement.AllerRetour, false, cinquiemeMouvementInstantiation2[i], cinquiemeMouvementDestination2[i], cinquiemeMouvementDestinationFinale2[i]);

            // Waits until both skeletons reach their instantiation point, the first position given
            // to Configuration.
            while (!ProjectDreamGeneral.DistanceCinematique(nonossDanseur1.transform, cinquiemeMouvementInstantiation1[i], 0.1f) || !ProjectDreamGeneral.DistanceCinematique(nonossDanseur2.transform, cinquiemeMouvementInstantiation2[i], 0.1f))
            {
                yield return null;
            }

            yield return new WaitForSeconds(1f);
        }

        // Reset because the fourth movement left the counter at its own note count.
        notesRamassees = 0;

        // Faire apparaitre les notes seulement maintenant pour l'effet des nonoss supplémentaires.
        for (int i = 0; i < notesCinquiemeMouvement.Length; i++)
        {
            notesCinquiemeMouvement[i].SetActive(true);
        }

        while (notesRamassees < notesCinquiemeMouvement.Length)
        {
            yield return null;
        }

        // Moment de préparation des 4 premiers nonoss pour le grande final.
        nonossRestantSautent = true;

        // The flag set just above is polled every frame by each NonossDanceurGrandFinal, which
        // starts its jump. The sound goes with those jumps.
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sautNonoss);

        // Leaves the jumps a second to start before control is taken for the dialogue.
        yield return new WaitForSeconds(1f);

        etape = Etape.Stanby;

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogueSixiemeMouvement);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // Le traveling de la caméra s'arrête mainteant.
        cibleTraveling.position = placementTravelingFinal;

        // Le changement de la caméra vers la cible qui remonte lors du grand final.
        ProjectDreamGeneral.CameraChangerCible(vitesseTraveling, cibleTraveling);

        // Waits until the camera height equals the target height plus the vertical correction
        // exactly.
        while (Camera.main.transform.position.y != cibleTraveling.position.y + ProjectDreamGeneral.CameraRetourneCorrectionY())
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        ProjectDreamGeneral.EffetSonore(0.3f, machine);

        // Brings the platform back to the position stored in Start. For example, a platform
        // authored at (3, 4, 48) starts the level at (0, 19, 0) and returns to (3, 4, 48).
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(10, cibleTraveling.position, plateformeFinale));

        while (!ProjectDreamGeneral.DistanceCinematique(plateformeFinale, cibleTraveling.position, 0.1f))
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        // La cible devient Alex pour la réactivation du Gameplay.
        ProjectDreamGeneral.CameraChangerCible(vitesseTraveling, alex2D.transform);

        // posCam starts at the origin and is refreshed after each check. The test therefore uses
        // the camera position from the previous frame, with the vertical correction removed and z
        // set to 0.
        Vector3 posCam = Vector3.zero;

        while (!ProjectDreamGeneral.DistanceCinematique(alex2D.transform, posCam, 0.1f))
        {
            posCam = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - ProjectDreamGeneral.CameraRetourneCorrectionY(), 0);

            yield return null;
        }

        ProjectDreamGeneral.CameraVitesseInitiale();

        // Gives control back. GrandFinal then starts only when Alex touches the final platform.
        etape = Etape.SixiemeMouvement;
    }
    /// <summary>Lancement de l'intro du niveaux avec une cinématique suivi d'un dialogue.</summary>
    IEnumerator PresentationDaveDanceFloor()
    {
        cameraCrossFade.position = new Vector3(11.5f, -3f, 30);
        cameraCrossFade.rotation = Quaternion.Euler(-10f, -40f, 0);
        Vector3 destination1 = new Vector3(cameraCrossFade.position.x, 1.5f, cameraCrossFade.position.z);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(0.75f, destination1, cameraCrossFade));

        // One frame lets the movement coroutine start before the follow target is changed.
        yield return new WaitForSeconds(Time.deltaTime);

        ProjectDreamGeneral.CameraChangerCible(100, cibleTraveling);

        // The cross-fade camera rises from y = -3 towards y = 1.5. The fade is triggered as it
        // crosses y = 0, before the move ends.
        while (cameraCrossFade.position.y < 0)
        {
            yield return null;
        }

        crossFade.FadeOut();

        destination1 = new Vector3(0, 5f, 30);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(3f, destination1, cibleTraveling));

        yield return new WaitForSeconds(2f);

        // The cross-fade camera is placed for its next shot while the travel target is still
        // moving.
        cameraCrossFade.position = new Vector3(-2, 10, 23);
        cameraCrossFade.rotation = Quaternion.Euler(13f, 65f, 0f);

        // Ends once the target's z is at most 35. Its destination z is 30, so this ends before the
        // move completes if it starts beyond 35.
        while (cibleTraveling.position.z > 35)
        {
            yield return null;
        }

        crossFade.FadeIn();

        destination1 = new Vector3(cameraCrossFade.position.x, cameraCrossFade.position.y, 35);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(1.5f, destination1, cameraCrossFade));

        yield return new WaitForSeconds(2f);

        cibleTraveling.position = new Vector3(0, 6, 45);

        // The cross-fade camera moves from z = 23 towards z = 35. The next fade happens as it
        // passes z = 30.
        while (cameraCrossFade.position.z < 30)
        {
            yield return null;
        }

        crossFade.FadeOut();

        Vector3 destinationTraveling = new Vector3(0, 3, 58);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(5, destinationTraveling, cibleTraveling));

        while (!ProjectDreamGeneral.DistanceCinematique(cibleTraveling, destinationTraveling, 0.1f))
        {
            yield return null;
        }

        // La transformation de Dave qui se sépare en 6 petits Nonoss.
        animatorDave.SetBool("Cache", false);

        ProjectDreamGeneral.EffetSonore(0.3f, apparitionDave);

        yield return new WaitForSeconds(1f);

        ProjectDreamGeneral.EffetSonore(0.3f, applaudissements);

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogueDebut);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        // La caméra qui se rapproche sur Alex afin de rendre le temps quand il peut se déplacer.
        ProjectDreamGeneral.CameraDistanceZ(ProjectDreamGeneral.CameraMemoireDistanceZ());

        ProjectDreamGeneral.CameraChangerCible(50, alex2D.transform);

        // Waits until the camera reaches the remembered distance from Alex. For example, with Alex
        // at z = 0 and a remembered distance of -10, it waits until camera z ≤ -10.
        while (Camera.main.transform.position.z > alex2D.transform.position.z + ProjectDreamGeneral.CameraMemoireDistanceZ())
        {
            yield return null;
        }

        // The remembered speed replaces the speed of 50 used for the approach.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), alex2D.transform);

        // Start polls this flag before launching the first movement.
        presentationFinie = true;
    }
    /// <summary>Lancement du grand final avec les plateformes qui remontent avec Alex et les 4 nonoss avec les yeux qui font un effet.</summary>
    IEnumerator GrandFinal()
    {
        // Turns collisions within layer 7 back on, which Start turned off for the rest of the
        // level.
        Physics2D.IgnoreLayerCollision(7, 7, false);

        // GrandFinal makes Update keep the player locked from here on.
        etape = Etape.GrandFinal;

        substitutHUD.gameObject.SetActive(false);
        ProjectDreamGeneral.ChronoDesactive();

        // Centralisation d'Alex sur la plateforme finale.
        alex2D.transform.parent = plateformeFinale;

        // A local position, so Alex is centred relative to the platform he was just parented to.
        Vector3 destinationTempo = new Vector3(0, 1.9f, 0);

        // Moves Alex at 8.5 units per second in the platform's space, until he is within 0.1 of
        // the target.
        while (Vector3.Distance(alex2D.transform.localPosition, destinationTempo) > 0.1f)
        {
            alex2D.transform.localPosition = Vector3.MoveTowards(alex2D.transform.localPosition, destinationTempo, 8.5f * Time.deltaTime);

            yield return null;
        }

        yield return null;

        alex2D.Animator.SetFloat("PosesSpeciales", 0.1f);

        // La plateforme final avec Alex qui se déplace vers notre cible.
        destinationTempo = new Vector3(0, -2, 48);

        StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(10f, destinationTempo, plateformeFinale));

        // Alex rides along because he is parented to the platform.
        while (Vector3.Distance(plateformeFinale.position, destinationTempo) > 0.1f)
        {
            yield return null;
        }

        ProjectDreamGeneral.CameraChangerVitesse(10f);

        ProjectDreamGeneral.CameraCorrectionY(1f);
        ProjectDreamGeneral.CameraDistanceZ(-20f);

        // The pose value goes through 0 for one frame before the new pose, the same pattern used
        // for the skeletons' poses.
        alex2D.Animator.SetFloat("PosesSpeciales", 0f);

        yield return null;

        ProjectDreamGeneral.EffetSonore(0.3f, alexTournoie);

        alex2D.Animator.SetFloat("PosesSpeciales", 0.2f);

        yield return new WaitForSeconds(2.15f);

        haloFinal.SetActive(true);

        ProjectDreamGeneral.EffetSonore(0.3f, effervesance);

        yield return new WaitForSeconds(3f);

        ProjectDreamGeneral.FonduFermantForme();

        yield return new WaitForSeconds(2f);

        // Alex is placed at targetAlex before the scene change, so he starts the chapel scene from
        // there.
        ProjectDreamGeneral.TransformAlex().position = targetAlex;

        ProjectDreamGeneral.ChangementDeScene(chapelle, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Derriere);
    }
    /// <summary>Retourne confirmation que les Nonoss sautent.</summary>    
    public bool NonossRestantSautent { get { return nonossRestantSautent; } }
    /// <summary>Le setter et getter pour préparer le démarrage du grand final.</summary>    
    public bool DemarreGrandFinal
    {
        get { return demarreGrandFinal; }
        // Every assignment of true starts a new GrandFinal. Callers check the flag first, as the
        // platform trigger does.
        set
        {
            demarreGrandFinal = value;

            if (demarreGrandFinal)
            {
                StartCoroutine(GrandFinal());
            }
        }
    }
    /// <summary>Retourne le nombre de notes du deuxième mouvement.</summary>    
    public int NombreNotesDeuxiemeMouvement()
    {
        return notesDeuxiemeMouvement.Length;
    }
    /// <summary>Retourne le nombre de notes du quatrième mouvement.</summary>    
    public int NombreNotesQuatriemeMouvement()
    {
        return notesQuatriemeMouvement.Length;
    }
    /// <summary>Retourne le nombre de notes du cinquième mouvement.</summary>    
    public int NombreNotesCinquiemeMouvement()
    {
        return notesCinquiemeMouvement.Length;
    }
    /// <summary>Le setter et getter du nombre de notes ramassées.</summary>    
    public int NotesRamassees
    {
        get{ return notesRamassees; }
        set{ notesRamassees = value; }
    }
    /// <summary>Getter de l'étape actuel du niveaux.</summary>  
    public Etape RetourneEtape
    {
        get{ return etape; }
    }

    /// <summary>Démarrage du niveaux avec l'intro qui démarre par la cinématique.</summary>    
    private IEnumerator Start()
    {
        // Stores the platform's authored position before it is lifted. The final movement brings
        // the travel target and then the platform back to it.
        placementTravelingFinal = plateformeFinale.position;

        // Lifts the platform 15 units and sets its x and z to 0 until the final movement.
        plateformeFinale.position = new Vector3(0, plateformeFinale.position.y + 15f, 0);

        // Collisions between layer 7 objects stay off until GrandFinal turns them back on.
        Physics2D.IgnoreLayerCollision(7, 7, true);

        // Dave stays hidden until the intro turns this off for his reveal.
        animatorDave.SetBool("Cache", true);

        yield return new WaitForSeconds(Time.deltaTime);

        animatorDave.SetFloat("PosesSpeciales", 0.3f);

        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Droite, alex2D.Animator);

        crossFade.gameObject.SetActive(true);

        yield return new WaitForSeconds(Time.deltaTime);

        StartCoroutine(PresentationDaveDanceFloor());        

        while (!presentationFinie)
        {
            yield return null;
        }

        // The HUD is looked up only after the intro, once the level is about to start its timed
        // part.
        substitutHUD = FindFirstObjectByType<SubstitutHUD>();

        StartCoroutine(PremierMouvement());

        // PremierMouvement has already run up to its first yield when etape is set here.
        etape = Etape.PremierMouvement;
    }

    /// <summary>Chaque frame vérifier si le joueur peut jouer, et arrêter le niveau s'il n'a plus de vie.</summary>
    private void Update()
    {       
        // Zero heart points ends the level logic. Any other value locks the player only in Stanby
        // and GrandFinal.
        if (ProjectDreamGeneral.Alex().Donnees.PointsCoeur != 0)
        {
            if (etape == Etape.Stanby || etape == Etape.GrandFinal)
            {
                alex2D.Jouable = false;
            }
            else
            {
                alex2D.Jouable = true;
            }
        }
        else
        {
            alex2D.Jouable = false;

            // Stops every coroutine started from this component, including the ProjectDreamGeneral
            // ones. Destroy then removes only this component, not its GameObject.
            StopAllCoroutines();

            Destroy(this);
        }
    }    
}
