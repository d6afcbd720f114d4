/*
 * Pauses the game and shows a localized pause menu with a map of the current world. It also offers
 * resume, progression, options, return to title and quit. Start runs when the menu is spawned: it
 * fills the labels, picks the world record from the active scene's world number, draws the map,
 * sets timeScale to 0, blocks the player and silences the scene music. Update hides the main panel
 * while a sub-menu exists and keeps a selection for controller navigation. Each exit button sets
 * timeScale back to 1 before starting its coroutine, because deltaTime and WaitForSeconds follow
 * scaled time and would stay frozen at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;

public class MenuPause : MonoBehaviour
{
    // Attributs du script desc classes du menu pause

    // Le gameObject contenant le menu
    [SerializeField]
    private GameObject selection;
    /// <summary>
    /// Main button panel, hidden by Update while the options or progression menu is open.
    /// </summary>
    [SerializeField]
    private GameObject partiePrincipale;
    // Le gameObject des options du jeu
    [SerializeField]
    private GameObject menuOptions;
    // Le gameObject de progression dans le jeu
    [SerializeField]
    private GameObject menuProgression;
    [SerializeField]
    private GameObject conteneurPlan;
    /// <summary>
    /// Map panels indexed directly by world number, so entry 1 is the first world's map; Start
    /// never draws world 0.
    /// </summary>
    [SerializeField]
    private GameObject[] plansMondes;
    /// <summary>
    /// Each plan array holds one tile per scene of its world, and each dalle array one tile per
    /// teleport pad; tiles must be inactive in the prefab because DessinePlanMonde only ever
    /// activates them.
    /// </summary>
    [SerializeField]
    private GameObject[] planMV;
    [SerializeField]
    private GameObject[] dalleMV;
    [SerializeField]
    private GameObject[] planAP;
    [SerializeField]
    private GameObject[] dalleAP;
    [SerializeField]
    private GameObject[] planMB;
    [SerializeField]
    private GameObject manoir;
    [SerializeField]
    private GameObject[] dalleMB;
    [SerializeField]
    private GameObject[] planCD;
    [SerializeField]
    private GameObject[] dalleCD;
    [SerializeField]
    private GameObject[] planDT;
    [SerializeField]
    private GameObject[] dalleDT;
    [SerializeField]
    private GameObject[] planAB;
    [SerializeField]
    private GameObject[] dalleAB;
    [SerializeField]
    private GameObject[] planBP;
    [SerializeField]
    private GameObject[] dalleBP;
    [SerializeField]
    private GameObject[] planCTF;
    [SerializeField]
    private GameObject[] dalleCTF;
    [SerializeField]
    private GameObject[] planPL;
    [SerializeField]
    private GameObject[] dallePL;
    // Le gameObject Image du fondu des boutons Quitter
    [SerializeField]
    private Image quitterFondu;
    // Le gameObject Pause
    [SerializeField]
    TMP_Text pause;
    // Le gameObject des textes només selon leurs fonctions
    [SerializeField]
    TMP_Text bouttonReprendre;
    [SerializeField]
    TMP_Text bouttonProgression;
    [SerializeField]
    TMP_Text bouttonOptions;
    [SerializeField]
    TMP_Text bouttonEcranTitre;
    [SerializeField]
    TMP_Text bouttonQuitter;
    [SerializeField]
    TMP_Text nomMonde;
    [SerializeField]
    private AudioSource audioMenuPause;
    [SerializeField]
    private EventSystem eventSystem;
    // Attributs privées de la classe
    private ConstructeurMondes monde;
    // Méthode pour relancer la musique et supprimer le gameObject du menu pause du jeu
    IEnumerator CoroutineReprendre()
    {
        // Hiding the buttons first stops another press from starting a second fade while this one
        // runs.
        selection.SetActive(false);
       // Remontée du son des scènes 
        ProjectDreamGeneral.SceneActive.AudioSource().volume = 0;
        ProjectDreamGeneral.SceneActive.AudioSource().mute = false;
        // The scene music rises by deltaTime per frame, over about one second, while the pause
        // music drops as much.
        while (ProjectDreamGeneral.SceneActive.AudioSource().volume < 1)
        {
            ProjectDreamGeneral.SceneActive.AudioSource().volume += Time.deltaTime;
            audioMenuPause.volume -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The loop steps past 1 (with 0.3 s frames: 0.3, 0.6, 0.9, 1.2), so the volume is snapped
        // back to exactly 1.
        ProjectDreamGeneral.SceneActive.AudioSource().volume = 1;
        // The player regains control only after the music is back, not when the button is pressed.
        ProjectDreamGeneral.Alex().Blocage = false;
        audioMenuPause.volume = 0;
        // Waits one more frame before removing the menu.
        yield return new WaitForSeconds(Time.deltaTime);
        Destroy(gameObject);
    }
    // Fonction permettant de changer de scène pour le menu titre
    IEnumerator CoroutineEcranTitre()
    {
        // Destroying the button panel means no other menu action can run during the fade.
        Destroy(selection);
        Color alphaEcran = new Color(0, 0, 0, 0);
        // The loop reads back the alpha it wrote to the image, so it ends once alpha reaches 1,
        // after about one second of frames; the pause music drops by the same amount.
        while (quitterFondu.color.a < 1)
        {
            alphaEcran.a += Time.deltaTime;
            quitterFondu.color = alphaEcran;
            audioMenuPause.volume -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(0.2f);
         // Leaves for the title scene, passing the Animator found under the object named "Alex"
         // and the front-facing orientation.
         ProjectDreamGeneral.ChangementDeScene("EcranTitre", GameObject.Find("Alex").GetComponentInChildren<Animator>(), (int)Orientations.Devant);
    }
    IEnumerator CoroutineQuitter()
    {
        // Same fade to black as CoroutineEcranTitre, but it ends by closing the application.
        Destroy(selection);
        Color alphaEcran = new Color(0, 0, 0, 0);
        while (quitterFondu.color.a < 1)
        {
            alphaEcran.a += Time.deltaTime;
            quitterFondu.color = alphaEcran;
            audioMenuPause.volume -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(0.2f);
        Application.Quit();
    }
    // Méthodes publiques de la classes
    public void Reprendre()
    {
        // Must come before StartCoroutine: with timeScale at 0 the fade loop would never advance.
        Time.timeScale = 1;
        ProjectDreamGeneral.ChronoDesactive();
        StartCoroutine(CoroutineReprendre());
    }
    public void Progression()
    {
        // The new menu is not parented to this one; Update finds it by the name "MenuProgression"
        // to hide the main panel.
        Instantiate(menuProgression);
    }
    // Méthode pour instancier le menu d'options du jeu
    public void Option()
    {
        // MenuOptions renames its own object to "MenuOptions" in its Start, which is the name
        // Update checks for.
        Instantiate(menuOptions);
    }
    public void EcranTitre()
    {
        Time.timeScale = 1;
        ProjectDreamGeneral.ChronoDesactive();
        StartCoroutine(CoroutineEcranTitre());
    }
    // Méthode pour quitter le jeu
    public void Quitter()
    {
        Time.timeScale = 1;
        StartCoroutine(CoroutineQuitter());
    }
    /// <summary>
    /// Draws the map of the active world and needs monde, which Start sets before calling it. Only
    /// worlds 1 to 3 get scene and teleport tiles; any other world number just shows its map panel.
    /// </summary>
    void DessinePlanMonde()
    {
        // Indexes by world number, so plansMondes needs an entry for every world number that can
        // reach here.
        plansMondes[ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde()].SetActive(true);
        switch (ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde())
        {
            case 1: //Montagne verte
                // Each visited scene shows its tile, and the scene the player is in is tinted
                // green. The plan array must be at least as long as NombreScenesMonde.
                for (int i = 0; i < monde.NombreScenesMonde(); i++)
                {
                    if (monde.VerifSceneVisite(i))
                        planMV[i].SetActive(true);
                    if (i == ProjectDreamGeneral.SceneActive.RetourneNumeroScene)
                        planMV[i].GetComponent<Image>().color = new Color(0, 0.75f, 0);
                }

                // Teleport pad tiles appear only for pads that VerificationTeleport reports as
                // true.
                for (int i = 0; i < monde.NombreDallesTeleport(); i++)
                {
                    if (monde.VerificationTeleport(i))
                        dalleMV[i].SetActive(true);
                }
                break;
            case 2: //Archipel pacifique
                for (int i = 0; i < monde.NombreScenesMonde(); i++)
                {
                    if (monde.VerifSceneVisite(i))
                        planAP[i].SetActive(true);
                    if (i == ProjectDreamGeneral.SceneActive.RetourneNumeroScene)
                        planAP[i].GetComponent<Image>().color = new Color(0, 0.75f, 0);
                }
                for (int i = 0; i < monde.NombreDallesTeleport(); i++)
                {
                    if (monde.VerificationTeleport(i))
                        dalleAP[i].SetActive(true);
                }

                break;
            case 3: //Manoir de Blacktruve
                // The manor is one extra map image, shown once scene 5 of this world is visited.
                if (monde.VerifSceneVisite(5)) // Manoir de Blacktruve
                    manoir.SetActive(true);
                for (int i = 0; i < monde.NombreScenesMonde(); i++) // Manoir de Blacktruve
                {
                    if (monde.VerifSceneVisite(i))
                        planMB[i].SetActive(true);
                    if (i == ProjectDreamGeneral.SceneActive.RetourneNumeroScene)
                    {
                        planMB[i].GetComponent<Image>().color = new Color(0, 0.75f, 0);
                        // Scenes numbered 5 and up are inside the manor, so the manor image is
                        // also tinted when the player is there.
                        if (ProjectDreamGeneral.SceneActive.RetourneNumeroScene >= 5)
                            manoir.GetComponent<Image>().color = new Color(0, 0.75f, 0);
                    }
                }
                for (int i = 0; i < monde.NombreDallesTeleport(); i++)
                {
                    if (monde.VerificationTeleport(i))
                        dalleMB[i].SetActive(true);
                }
                break;
        }
    }
    void Start()
    {
        // Contenu du menu de pause en texte dépendamment de la langue attribuée
        pause.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "pause");
        bouttonReprendre.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "reprendre");
        bouttonProgression.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "progression");
        bouttonOptions.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "options");
        bouttonEcranTitre.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "ecranTitre");
        bouttonQuitter.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "quitter");

        // Worlds 1 to 8 each get their localized name and world record. Any other number leaves
        // the name unchanged and monde null; the map is skipped only when the number is 0 or
        // below.
        switch (ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde())
        {
            case 1:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "montagneVerte");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                break;
            case 2:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "archipelPacifique");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                break;
            case 3:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "manoirBlacktruve");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                break;
            case 4:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "desertToupouri");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                break;
            case 5:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "alpesBlanches");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                break;
            case 6:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "boisPome");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                break;
            case 7:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "custinesToysFactor");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                break;
            case 8:
                nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "parkisLand");
                monde = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                break;
        }
        if (ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde() > 0)
            DessinePlanMonde();
        else
            conteneurPlan.SetActive(false);

        // Setup order matters: the map is drawn from live scene data first, then time is frozen
        // and the player is blocked.
        ProjectDreamGeneral.ArretNomScene();
        // Freezes physics, animations and scaled coroutines; every exit path sets it back to 1.
        Time.timeScale = 0;
        // Gives the instance a fixed name so other code can find it by name.
        gameObject.name = "MenuPause";
        ProjectDreamGeneral.Alex().Blocage = true;
        // The scene music is lowered to 0 rather than muted, and CoroutineReprendre raises it
        // again.
        ProjectDreamGeneral.SceneActive.AudioSource().volume = 0;
    }
    void Update()
    {
        // Looked up by name every frame, so the main panel comes back the frame after a sub-menu
        // destroys itself.
        if (GameObject.Find("MenuOptions") || GameObject.Find("MenuProgression"))
            partiePrincipale.SetActive(false);
        else
            partiePrincipale.SetActive(true);

        // If a mouse click or a destroyed sub-menu clears the selection, it goes back to the first
        // selectable so keyboard and gamepad input still work.
        if (eventSystem.currentSelectedGameObject == null)
        {
            eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);
        }
    }
}
