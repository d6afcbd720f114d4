/*
 * Tests the title screen. The constructor builds the EcranTitre scene before each test, and
 * PartieSauvegardee writes a known game into chosen slots, then resets memory so that anything
 * shown must come from the save files. The tests cover opening the file panel by key press,
 * starting a new game, showing and resuming a saved game, deleting a save from another version,
 * and applying saved system preferences after Redemarrer restarts the game.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class EcranTitreTests : Jeu
{
    public EcranTitreTests() { Moteur.Construire("EcranTitre", EcranTitreScene.Construire); }

    /// <summary>
    /// FindObjectsOfType(true) includes inactive objects, so the file panel is found even while it
    /// is hidden.
    /// </summary>
    private static GameObject Fichiers { get { return Object.FindObjectsOfType<SelectionFichier>(true)[0].gameObject; } }
    private static string Texte(string champ) { return Moteur.Lire<TMP_Text>(Fichiers.GetComponent<SelectionFichier>(), champ).text; }
    /// <summary>
    /// Save files are looked up in the Saves folder under the test's dossier.
    /// </summary>
    private bool Existe(string fichier) { return File.Exists(Path.Combine(dossier, "Saves", fichier)); }

    /// <summary>A game saved earlier in slots by the GameManager, then a fresh state in memory (as at start).</summary>
    private static void PartieSauvegardee(params int[] slots)
    {
        Mondes.TutoFini = true;
        Mondes.MontagneVerte().NbBonbon = 12;
        Mondes.ArchipelPacifique().NbFees = 3;
        // 3725 seconds are 1 h 2 min 5 s, shown later as "01:02:05".
        Mondes.TempsHub = 3725;
        // Five heart points are expected to show the pvSprite at index 4.
        Alex.Donnees.PointsCoeur = 5;
        Alex.Donnees.Vies = 4;
        foreach (int slot in slots)
        {
            ProjectDreamGeneral.GameManager().IdSauvegarde = slot;
            ProjectDreamGeneral.GameManager().Sauvegarde();
        }
        // A fresh Mondes and a fresh PlayerDonnees replace the in-memory data, so the details
        // shown afterwards must be read from the files.
        ProjectDreamGeneral.GameManager().RetourneMondes = new Mondes();
        Alex.Donnees = new PlayerDonnees();
        Fichiers.SetActive(true);
    }

    [Fact]
    public void UneToucheOuvreLesFichiersUneFoisLeLogoPlace()
    {
        // The first key press after 10 frames must not open the panel; only a second press, after
        // 4 seconds, does.
        Moteur.Frames(10);
        Input.AppuyerTouche();
        Moteur.Secondes(4f);
        Assert.False(Fichiers.activeSelf);

        Input.AppuyerTouche();
        Moteur.Secondes(1.5f);
        Assert.True(Fichiers.activeSelf);
        SansErreur();
    }

    [Fact]
    public void NouvellePartieEcritLesDonneesParDefautEtLanceIntroScene1()
    {
        Fichiers.SetActive(true);
        Assert.True(Prefabs.Clic("Partie1"));
        Moteur.Frames(1);
        Assert.True(Prefabs.Clic("NouvellePartie"));
        Moteur.Secondes(2.5f);

        Assert.Equal("IntroScene1", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(1.5f, -8f, 0f), Alex.transform.position);
        Assert.Contains("\"vies\": 3", Sauvegarde("AlexData1.json"));
        // The new slot's world file must match the in-memory Mondes serialized with pretty
        // printing, which means the defaults were written unchanged.
        Assert.Equal(JsonUtility.ToJson(Mondes, true), Sauvegarde("MondesData1.json"));
        Assert.Equal(2, Mondes.NumeroVersion);
        SansErreur();
    }

    [Fact]
    public void UnePartieSauvegardeeMontreSesDetailsEtReprendAuSanctuaire()
    {
        PartieSauvegardee(2);
        Assert.True(Prefabs.Clic("Partie2"));
        Moteur.Frames(3);
        Assert.Equal("12/800", Texte("bonbonsNombre"));
        Assert.Equal("3/72", Texte("feesNombre"));
        Assert.Equal("01:02:05", Texte("tempsJeu"));
        Assert.Equal("x4", Texte("alexVies"));
        SelectionFichier selection = Fichiers.GetComponent<SelectionFichier>();
        Assert.Same(Moteur.Lire<Sprite[]>(selection, "pvSprite")[4], Moteur.Lire<Image>(selection, "alexPointsCoeur").sprite);
        // Clic returns false for NouvellePartie once the selected slot holds a game.
        Assert.False(Prefabs.Clic("NouvellePartie"));

        Assert.True(Prefabs.Clic("PartieExistante"));
        Moteur.Secondes(2.5f);
        Assert.Equal("Sanctuaire", SceneManager.GetActiveScene().name);
        // Resuming puts Alex at (1.5, 5, 0) in the Sanctuaire with the saved 12 sweets.
        Assert.Equal(new Vector3(1.5f, 5f, 0f), Alex.transform.position);
        Assert.Equal(12, Mondes.MontagneVerte().NbBonbon);
        SansErreur();
    }

    [Fact]
    public void UneSauvegardeDUneAutreVersionSeSupprimeSansSeJouer()
    {
        PartieSauvegardee(1, 2);
        string mondes2 = Path.Combine(dossier, "Saves", "MondesData2.json");
        // Slot 2's world file is rewritten from version 2 to version 1, so that slot alone counts
        // as another version.
        File.WriteAllText(mondes2, File.ReadAllText(mondes2).Replace("\"numeroVersion\": 2", "\"numeroVersion\": 1"));
        LocalizationSettings.StringDatabase.DefinirEntree("system", "versionAncienne", "Sauvegarde ancienne");

        Assert.True(Prefabs.Clic("Partie2"));
        Moteur.Frames(1);
        Assert.Equal("Sauvegarde ancienne", Texte("mauvaiseVersionTexte"));
        // A save from another version shows the old-version text and refuses to be resumed.
        Assert.False(Prefabs.Clic("PartieExistante"));

        Assert.True(Prefabs.Clic("Supprimer"));
        Moteur.Frames(1);
        Assert.False(Existe("AlexData2.json") || Existe("MondesData2.json"));
        // Deleting slot 2 must leave slot 1 and the preferences file in place.
        Assert.True(Existe("AlexData1.json") && Existe("MondesData1.json") && Existe("PreferencesSysteme.json"));
        Assert.NotNull(GameObject.Find("Partie1"));
        SansErreur();
    }

    [Fact]
    public void LesPreferencesEcritesSontAppliqueesAuDemarrage()
    {
        // The first start writes default preferences, matching a new PreferencesSysteme serialized
        // with pretty printing.
        Assert.Equal(JsonUtility.ToJson(new PreferencesSysteme(), true), Sauvegarde("PreferencesSysteme.json"));

        PreferencesSysteme preferences = ProjectDreamGeneral.GameManager().RetournePreferencesSysteme;
        preferences.PleinEcran = false;
        preferences.FPS = 120;
        // A 2560×1440 windowed screen at 120 FPS is expected back unchanged after the restart on
        // Linux.
        preferences.EtablieResolution(new Vector2Int(2560, 1440));
        Redemarrer();
        Assert.Equal((2560, 1440, false, 120), (Screen.width, Screen.height, Screen.fullScreen, Application.targetFrameRate));
        Assert.Equal(120, ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.FPS);

        Redemarrer(RuntimePlatform.Android);
        // On Android the same saved preferences come up as 854×480 full screen at 50 FPS.
        Assert.Equal((854, 480, true, 50), (Screen.width, Screen.height, Screen.fullScreen, Application.targetFrameRate));
        SansErreur();
    }

    /// <summary>The game started again (same save folder).</summary>
    private static void Redemarrer(RuntimePlatform plateforme = RuntimePlatform.LinuxPlayer)
    {
        // The restart keeps the save folder and resets the engine; the platform is set before
        // Prefabs.Preparer and the scene build, and one frame then runs.
        Moteur.Reinitialiser();
        Application.platform = plateforme;
        Prefabs.Preparer();
        Moteur.Construire("EcranTitre", EcranTitreScene.Construire);
        Moteur.Frames(1);
    }
}
