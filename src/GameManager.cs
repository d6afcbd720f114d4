/*
 * Holds the current save slot, the world progress and the system preferences, and moves the player
 * data and world data to and from two JSON files per slot under the persistent data folder.
 * Sauvegarde writes both files. Chargement replaces the in-memory data only when both files exist,
 * and Supprimer deletes them only when both exist. PartieExistante checks the player file alone.
 * Set IdSauvegarde before calling any of these, since every path is built from it. Awake also
 * precomputes the Bonbons and Fees maxima and runs the general setup.
 */
using UnityEngine;

using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.InputSystem.EnhancedTouch;
using UnityEngine.Localization.Settings;
using System.IO;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private PreferencesSysteme preferencesSysteme = new PreferencesSysteme();
    [SerializeField]
    private Mondes mondes = new Mondes();

     [SerializeField]
    private int idSauvegarde = 0;
    private GameObject instance = null;
    PlayerDonnees alexEtat;

    public void Sauvegarde()
    {
        // Example: with idSauvegarde 2 the files are persistentDataPath/Saves/AlexData2.json and
        // MondesData2.json.
        string chemin = Application.persistentDataPath + "/Saves";

        // The folder must exist before WriteAllText runs, because WriteAllText does not create
        // missing directories.
        if (!Directory.Exists(chemin))
        {
            Directory.CreateDirectory(chemin);
        }
        // Takes the player's current data at save time; the true argument asks JsonUtility for
        // indented JSON.
        alexEtat = ProjectDreamGeneral.Alex().Donnees;
        string packJson = JsonUtility.ToJson(alexEtat, true);


        File.WriteAllText(chemin + "/AlexData" + idSauvegarde + ".json", packJson);
        // The inner parentheses form a tuple, so the log prints both the path and the whole JSON
        // text.
        print("Dossier sauvegarde: " + (chemin + "/AlexData" + idSauvegarde + ".json", packJson));

        string mondesJson = JsonUtility.ToJson(mondes, true);
        File.WriteAllText(chemin + "/MondesData" + idSauvegarde + ".json", mondesJson);
    }
    public void Chargement()
    {
        string alexChemin = Application.persistentDataPath + "/Saves/AlexData" + idSauvegarde + ".json";
        string mondesChemin = Application.persistentDataPath + "/Saves/MondesData" + idSauvegarde + ".json";

        print("Dossier chargement: " + alexChemin);

        // Both files must be present. If either is missing nothing is loaded and the data already
        // in memory stays as it was.
        if (File.Exists(alexChemin) && File.Exists(mondesChemin))
        {
            string alexCharger = File.ReadAllText(alexChemin);
            ProjectDreamGeneral.Alex().Donnees = JsonUtility.FromJson<PlayerDonnees>(alexCharger);

            string mondesCharger = File.ReadAllText(mondesChemin);

            // Replaces the Mondes object as a whole, so any reference to the previous instance
            // held elsewhere does not see the loaded values.
            mondes = JsonUtility.FromJson<Mondes>(mondesCharger);
        }


    }
    public void Supprimer()
    {
        string alexChemin = Application.persistentDataPath + "/Saves/AlexData" + idSauvegarde + ".json";
        string mondesChemin = Application.persistentDataPath + "/Saves/MondesData" + idSauvegarde + ".json";
        print("Fichier à supprimer: " + alexChemin);
        // A slot that has only one of the two files is reported as missing and its remaining file
        // is left on disk.
        if (File.Exists(alexChemin) && File.Exists(mondesChemin))
        {
            File.Delete(alexChemin);
            File.Delete(mondesChemin);
            print("Suppression réussie");
        }
        else
        {
            print("Le fichier n'existe pas");
        }
    }
    public int IdSauvegarde
    {
        get { return idSauvegarde; }
        set { idSauvegarde = value; }
    }

    public Mondes RetourneMondes
    {
        get { return mondes; }
        set { mondes = value; }
    }

    public PreferencesSysteme RetournePreferencesSysteme {
        get { return preferencesSysteme; }
        set { preferencesSysteme = value; }
    }


    /// <summary>
    /// Uses its own slot argument rather than idSauvegarde and looks only at the player file, not
    /// the world file.
    /// </summary>
    public bool PartieExistante(int idSauvegarde) {
        string alexChemin = Application.persistentDataPath + "/Saves/AlexData" + idSauvegarde + ".json";
        print("Dossier chargement: " + alexChemin);
        if (File.Exists(alexChemin))
        {
            print("Fichier existant");
            return true;
        }
        else
        {
            print("Fichier inexistant");
            return false;
        }
    }

    /// <summary>
    /// Stores the product in mondes.TotalFeesMax as well as returning it; for example, 5 per world
    /// across 8 worlds gives 40.
    /// </summary>
    public int CalculFeesMax() {
        return mondes.TotalFeesMax = mondes.FeesMax() * mondes.NombreMonde();
    }

    /// <summary>
    /// Works the same way as CalculFeesMax and writes the result to TotalBonbonMax.
    /// </summary>
    public int CalculBonbonsMax() {
        return mondes.TotalBonbonMax = mondes.BonbonsMax() * mondes.NombreMonde();
    }

    /// <summary>
    /// The maxima are computed before the general preconfiguration runs. On Android the game runs
    /// at a fixed 50 fps in fullscreen 854x480, and saved preferences are not loaded there.
    /// </summary>
    private void Awake()
    {
        this.gameObject.name = "GameManager";
        if (instance != null)
        {
            return;
        }
        instance = gameObject;
        CalculBonbonsMax();
        CalculFeesMax();
        Cursor.visible = false;
        ProjectDreamGeneral.PreconfigurationProjectDreamGeneral();

        if (Application.platform == RuntimePlatform.Android)
        {
            Application.targetFrameRate = 50;
            Screen.SetResolution(854, 480, true);
            
        }
        else
        {
            preferencesSysteme.ChargementPreference();
        }
    }
}
