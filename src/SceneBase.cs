/*
 * Describes one scene and starts it. Awake registers the component as
 * ProjectDreamGeneral.SceneActive, caches its AudioSource, copies the inspector's scene number,
 * respawn point and name into Memoire fields, finds the "Fonctions" tilemap and turns the Monde
 * into an index. Start, after a short delay, hands that tilemap to Alex, resolves the matching
 * world record in the GameManager, marks the scene visited, opens the screen fades and starts the
 * play-time counter. Other components read its type, group, respawn point and exit flag through
 * public accessors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(GestionToutesScenes))]
public class SceneBase : MonoBehaviour
{
    /*
    Ce script gère les caractéristiques de l'environnement dans cette scène. Il gère le
    changement de monde, le placement d'Alex lors d'une chute, la musique, les tilemaps
    de fonction.
    */
    #region Variables enumérateurs de scène
    //Variables pour déterminer le monde dans lequel la scène appartient (tout ceux déjà créer).
    public enum Monde
    {
        /// <summary>
        /// Awake maps these in declaration order to indexes 0 to 9, and Start resolves a world
        /// record only for indexes 1 to 8.
        /// </summary>
        Hub,
        MontagneVerte,
        ArchipelPacifique,
        ManoirDeBlacktruve,
        DesertToupouri,
        AlpesBlanche,
        BoisPome,
        CustinesToysFactor,
        ParkisLand,
        Silop
    }
    [SerializeField] private Monde monde;

    //Variables pour déterminer le type de scène dans laquel on est
    public enum TypeScene
    {
        /// <summary>
        /// Gameplay and MiniJeu scenes count play time and have Alex's controls enabled by
        /// PlayerGestionScene; GestionToutesScenes creates the camera only for Gameplay.
        /// </summary>
        Gameplay,
        MiniJeu,
        Cinematique,
        Systeme
    }
    [SerializeField] private TypeScene type;
    #endregion    

    #region Variables de personnalisations de sortie
    /// <summary>
    /// PlayerMortGestion writes this through DesactiveSortie, setting it to false when a death
    /// begins.
    /// </summary>
    [SerializeField] private bool desactiveSortie = false;
    [SerializeField] private int typeFondu;
    #endregion    

    #region Referencing / caractéristiques de scène
    [SerializeField] private int numeroScene;
    /// <summary>
    /// The Memoire fields keep the inspector values read in Awake, so they stay unchanged when the
    /// public setters later overwrite numeroScene, respawnChute or sceneNom.
    /// </summary>
    private int numeroSceneMemoire;
    private int appartenanceMondeInt;

    [SerializeField] private string sceneNom;
    private string sceneNomMemoire;

    [SerializeField] private Vector3 respawnChute;
    private Vector3 respawnChuteMemoire;
    #endregion

    #region Gameplay du stage
    //Variable de source audio BGM
    private AudioSource audioSource;

    //Variable tilemap fonction
    private Tilemap fonction;
    #endregion

    #region Enregistrement temps visité
    /// <summary>
    /// Resolved in Start, then read by Temps, by ActiveScene and by the first-visit check.
    /// </summary>
    private ConstructeurMondes mondeRattachement;
    #endregion

    #region Groupe de scène
    /// <summary>
    /// When set, a death reloads through this group instead of reloading the active scene by name.
    /// </summary>
    [SerializeField] private SceneGroupe groupeScene;
    #endregion

    #region Temps écoulé dans la scène
    //Timer qui calcule depuis combien de temps le joueur est dans la scène
    IEnumerator Temps()
    {
        // Only Gameplay and MiniJeu scenes count time, one unit per second. A world with a record
        // adds to its own total; Hub and Silop, which have none, go to TempsHub.
        if (type == TypeScene.Gameplay || type == TypeScene.MiniJeu)
        {
            if (mondeRattachement != null)
            {
                // Start resolves mondeRattachement before it starts this coroutine, and the branch
                // is chosen only once; the loop then adds 1 each second until the object is
                // destroyed or deactivated, so 90 seconds in a scene add 90.
                while (true)
                {
                    yield return new WaitForSeconds(1);
                    mondeRattachement.TempsMonde += 1;
                }
            }
            else
            {
                while (true)
                {
                    yield return new WaitForSeconds(1);
                    ProjectDreamGeneral.GameManager().RetourneMondes.TempsHub += 1;
                }
            }
        }
    }
    #endregion


    #region Acesseurs des fonctions
    public Monde RetourneMonde { get { return monde; } }
    #endregion

    #region Gestion de sortie
    //Temps d'attante entre l'entrée dans la scène et l'enregistrement de sa visite
    public IEnumerator ActiveScene()
    {
        // Needs mondeRattachement, which Start sets only for world indexes 1 to 8.
        yield return new WaitForSeconds(0.25f);
        mondeRattachement.SceneVisite(numeroScene);
    }

    /// <summary>
    /// The index comes from Awake's switch: 0 for Hub up to 9 for Silop.
    /// </summary>
    public int RetourneAppartenanceMonde()
    { 
        return appartenanceMondeInt; 
    }

    #region Acesseurs
    public int RetourneNumeroScene { get { return numeroScene; } set { numeroScene = value; } }
    public int MemoireNumeroScene { get { return numeroSceneMemoire; } }

    public string MemoireNomScene { get { return sceneNomMemoire; } }
    #endregion
    #endregion

    #region Accesseurs respawns
    public Vector3 RetourneRespawnChute { get { return respawnChute; } set { respawnChute = value; } }
    public Vector3 MemoireRespawnChute { get { return respawnChuteMemoire; } }
    #endregion

    #region Eléments de texte
    /// <summary>
    /// Each read looks up sceneNom as a key in the "nomLieux" string table; the setter stores a raw
    /// key, not display text.
    /// </summary>
    public string RetourneNomScene 
    { 
        get 
        { 
            return LocalizationSettings.StringDatabase.GetLocalizedString
                (
                    "nomLieux", 
                    sceneNom
                ); 
        } 

        set { sceneNom = value; } 
    }
    #endregion

    public bool DesactiveSortie { get { return desactiveSortie; } set { desactiveSortie = value; } }

    public TypeScene TypeDeScene()  { return type; }
    public AudioSource AudioSource() { return audioSource; }

    public SceneGroupe RetourneGroupeScene { get { return groupeScene;  } set { groupeScene = value; } }

    #region Awake - Update
    private void Awake()
    {
        // Set in Awake so that components running later, such as PlayerGestionScene and
        // PlayerMortGestion, reach this scene through SceneActive; the last SceneBase to wake
        // overwrites any earlier one.
        ProjectDreamGeneral.SceneActive = this;

        audioSource = GetComponent<AudioSource>();

        numeroSceneMemoire = numeroScene;
        respawnChuteMemoire = respawnChute;
        sceneNomMemoire = sceneNom;

        //Reconnaissance d'un tilemap de fonction dans la scène actuel
        if (GameObject.Find("Fonctions") != null)
        {
            // Without a "Fonctions" object, fonction stays null, and that null is what Start hands
            // to Alex.
            fonction = GameObject.Find("Fonctions").GetComponent<Tilemap>();
        }

        //détermination du nom de la scène pour les menus et affichages
        if (sceneNom == "" || sceneNom == null)
        {
            // An unset name falls back to the "vide" key, so RetourneNomScene never looks up an
            // empty key; the Memoire copy taken above keeps the original unset value.
            sceneNom = "vide";
        }

        switch (monde)
        {
            case Monde.Hub:
                appartenanceMondeInt = 0;
                break;

            case Monde.MontagneVerte:
                appartenanceMondeInt = 1;
                break;

            case Monde.ArchipelPacifique:
                appartenanceMondeInt = 2;
                break;

            case Monde.ManoirDeBlacktruve:
                appartenanceMondeInt = 3;
                break;

            case Monde.DesertToupouri:
                appartenanceMondeInt = 4;
                break;

            case Monde.AlpesBlanche:
                appartenanceMondeInt = 5;
                break;

            case Monde.BoisPome:
                appartenanceMondeInt = 6;
                break;

            case Monde.CustinesToysFactor:
                appartenanceMondeInt = 7;
                break;

            case Monde.ParkisLand:
                appartenanceMondeInt = 8;
                break;

            case Monde.Silop:
                appartenanceMondeInt = 9;
                break;
        }
    }

    IEnumerator Start()
    {
        // Delays the rest of Start by the previous frame's duration, so the Alex setup, the world
        // lookup, the fades and the timer all start after that pause.
        yield return new WaitForSeconds(Time.deltaTime);

        ProjectDreamGeneral.Alex().TilemapFonction = fonction;
        ProjectDreamGeneral.Alex().ChangementScene();

        #region Enregistrement comme vu et prévu
        #region Trouve la bonne liste à modifier
        // Chooses the world record that matches this scene. Hub (0) and Silop (9) have none and
        // count their time separately.
        if (appartenanceMondeInt == 1)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
        }
        else if (appartenanceMondeInt == 2)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
        }
        else if (appartenanceMondeInt == 3)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
        }
        else if (appartenanceMondeInt == 4)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
        }
        else if (appartenanceMondeInt == 5)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
        }
        else if (appartenanceMondeInt == 6)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
        }
        else if (appartenanceMondeInt == 7)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
        }
        else if (appartenanceMondeInt == 8)
        {
            mondeRattachement = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
        }
        #endregion
        #region Changement de la valeur si c'est la première fois
        // A visit is recorded only once, the first time this scene number is seen in its world.
        if (mondeRattachement != null)
        {
            if (!mondeRattachement.VerifSceneVisite(numeroScene))
            {
                mondeRattachement.SceneVisite(numeroScene);
            }
        }
        #endregion
        #endregion        
        // The fade shape is set before both opening fades run.
        ProjectDreamGeneral.ChangeFormeFondu(typeFondu);
        ProjectDreamGeneral.FonduOuvrant();
        ProjectDreamGeneral.FonduOuvrantForme();

        // Started last, after mondeRattachement is resolved, because Temps reads it only once when
        // it chooses its loop.
        StartCoroutine(Temps());
    }
    #endregion    
}
