/*
 * Drives the pause menu through Alex's pause input and clicks on its buttons. The tests check time
 * scale, Alex's block, music volume, the localized texts, the Montagne Verte map, the progress and
 * options submenus, and the title-screen and quit exits. The constructor builds the MenuPause
 * prefab and hands it to the Alex prefab's PlayerBehavior, so each call to Pause spawns it.
 * Buttons are wired with persistent onClick calls to methods of the same name, and Prefabs.Clic
 * presses them by object name. The submenu prefabs hang off the pause menu, and their Retour
 * buttons must bring back its main part.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuPauseTests : Jeu
{
    /// <summary>The pause menu prefab as Alex's PlayerBehavior holds it, with its progress and options prefabs,
    /// its buttons wired as the prefab's inspector would, and the map of Montagne Verte (6 scenes, 8 pads).</summary>
    public MenuPauseTests()
    {
        GameObject menu = Moteur.Prefab("MenuPause", typeof(RectTransform), typeof(AudioSource), typeof(MenuPause));
        MenuPause pause = menu.GetComponent<MenuPause>();
        GameObject principale = Moteur.Enfant(menu, "PartiePrincipale");
        GameObject selection = Moteur.Enfant(principale, "Selection");
        Moteur.Champ(pause, "partiePrincipale", principale);
        Moteur.Champ(pause, "selection", selection);
        // Each button calls the MenuPause method that shares its name.
        foreach (string bouton in new[] { "Reprendre", "Progression", "Option", "EcranTitre", "Quitter" }) Bouton(selection, bouton, pause, bouton);
        // Six map pieces and eight pads, all made inactive by Objets, so only the ones the menu
        // turns on are shown.
        Moteur.Champ(pause, "planMV", Objets(menu, "PlanMV", 6, typeof(Image)));
        Moteur.Champ(pause, "dalleMV", Objets(menu, "DalleMV", 8));

        GameObject progression = Moteur.Prefab("MenuProgression", typeof(RectTransform), typeof(MenuProgression));
        Moteur.Champ(progression.GetComponent<MenuProgression>(), "statMondes", Objets(progression, "StatMonde", 8));
        Moteur.Remplir(progression.GetComponent<MenuProgression>(), 3);
        Bouton(progression, "RetourProgression", progression.GetComponent<MenuProgression>(), "Retour");
        Moteur.Champ(pause, "menuProgression", progression);

        GameObject options = Moteur.Prefab("MenuOptions", typeof(RectTransform), typeof(MenuOptions));
        Moteur.Remplir(options.GetComponent<MenuOptions>());
        // Each options button calls the MenuOptions method of the same name.
        foreach (string bouton in new[] { "Resolution1440P", "PleinEcranOff", "FPS120" }) Bouton(options, bouton, options.GetComponent<MenuOptions>(), bouton);
        Bouton(options, "RetourOptions", options.GetComponent<MenuOptions>(), "Retour");
        Moteur.Champ(pause, "menuOptions", options);

        Moteur.Remplir(pause);
        // Alex's prefab now spawns this menu when pause is pressed.
        Moteur.Champ(Prefabs.Alex.GetComponent<PlayerBehavior>(), "menuPause", menu);
    }

    private static void Bouton(GameObject parent, string nom, Object cible, string methode)
    {
        // The object is named "Bouton" plus nom, and that is the name Prefabs.Clic looks up.
        Moteur.Enfant(parent, "Bouton" + nom, typeof(RectTransform), typeof(Button)).GetComponent<Button>().onClick.AjouterAppelPersistant(cible, methode);
    }

    private static GameObject[] Objets(GameObject parent, string nom, int nombre, params System.Type[] types)
    {
        GameObject[] objets = Enumerable.Range(0, nombre).Select(i => Moteur.Enfant(parent, nom + i, types)).ToArray();
        // Every object starts inactive, so an active one was switched on by the menu.
        foreach (GameObject o in objets) o.SetActive(false);
        return objets;
    }

    private static MenuPause Pause()
    {
        PlayerInput.Declencher("Pause");
        // Two frames let the menu spawn before it is found by name.
        Moteur.Frames(2);
        return GameObject.Find("MenuPause").GetComponent<MenuPause>();
    }

    /// <summary>
    /// Reads element i of the array field called nom.
    /// </summary>
    private static T Champ<T>(Object o, string nom, int i) { return Moteur.Lire<T[]>(o, nom)[i]; }

    [Fact]
    public void OnPauseArreteLeTempsEtBloqueAlexReprendreRendTout()
    {
        LocalizationSettings.StringDatabase.DefinirEntree("system", "pause", "Pause");
        LocalizationSettings.StringDatabase.DefinirEntree("nomLieux", "montagneVerte", "Montagne Verte");
        // The scene is number 2, so only map piece 2 is shown, colored green.
        SceneBase scene = Scene("MV2", numero: 2);
        // Only teleport pad 1 is active, so only pad 1 shows on the map.
        Mondes.MontagneVerte().ActiveTeleport(1);
        MenuPause menu = Pause();

        Assert.Equal(0f, Time.timeScale);
        Assert.True(Alex.Blocage);
        Assert.Equal(0f, scene.AudioSource().volume);
        Assert.Equal("Pause", Moteur.Lire<TMP_Text>(menu, "pause").text);
        Assert.Equal("Montagne Verte", Moteur.Lire<TMP_Text>(menu, "nomMonde").text);
        Assert.Equal(new[] { false, false, true, false, false, false }, Moteur.Lire<GameObject[]>(menu, "planMV").Select(p => p.activeSelf));
        Assert.Equal(new Color(0, 0.75f, 0), Champ<GameObject>(menu, "planMV", 2).GetComponent<Image>().color);
        Assert.True(Champ<GameObject>(menu, "dalleMV", 1).activeSelf && !Champ<GameObject>(menu, "dalleMV", 0).activeSelf);
        // The pause blur volume on the gameplay camera is enabled.
        Assert.True(Moteur.Lire<UnityEngine.Rendering.Volume>(Camera.main.GetComponent<CameraGameplay>(), "flouPause").enabled);

        Assert.True(Prefabs.Clic("BoutonReprendre"));
        // After 1.1 s the menu is destroyed, and time, Alex's control and the music volume are
        // restored.
        Moteur.Secondes(1.1f);
        Assert.True(menu == null);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Alex.Blocage);
        Assert.Equal(1f, scene.AudioSource().volume);
        SansErreur();
    }

    [Fact]
    public void LaProgressionMontreLesComptesDuMondeEtSonPanneauApresSonBoss()
    {
        Scene("MV0");
        Mondes.MontagneVerte().NbBonbon = 100;
        Mondes.MontagneVerte().NbFees = 4;
        // 754 s is displayed as 12:34, since 12 × 60 + 34 = 754.
        Mondes.MontagneVerte().TempsMonde = 754;
        // With these two bosses beaten, the asserts expect world panels 1 and 3 shown and panels 0
        // and 4 hidden.
        Mondes.ArchipelPacifique().BossVaincu = true;
        Mondes.DesertToupouri().BossVaincu = true;
        MenuPause pause = Pause();
        Assert.True(Prefabs.Clic("BoutonProgression"));
        Moteur.Frames(2);

        MenuProgression menu = GameObject.Find("MenuProgression").GetComponent<MenuProgression>();
        Assert.False(Moteur.Lire<GameObject>(pause, "partiePrincipale").activeSelf);
        Assert.Equal(("100", "4", "12:34"), (Champ<TMP_Text>(menu, "statMV", 0).text, Champ<TMP_Text>(menu, "statMV", 1).text, Champ<TMP_Text>(menu, "statMV", 2).text));
        Assert.Equal(new Color(0, 0.75f, 0, 1), Champ<TMP_Text>(menu, "statMV", 0).color);
        Assert.Equal(Color.white, Champ<TMP_Text>(menu, "statMV", 1).color);
        Assert.False(Champ<GameObject>(menu, "statMondes", 0).activeSelf);
        Assert.True(Champ<GameObject>(menu, "statMondes", 1).activeSelf);
        Assert.True(Champ<GameObject>(menu, "statMondes", 3).activeSelf);
        Assert.False(Champ<GameObject>(menu, "statMondes", 4).activeSelf);

        Assert.True(Prefabs.Clic("BoutonRetourProgression"));
        Moteur.Frames(2);
        // Retour destroys the progress menu and shows the main part of the pause menu again.
        Assert.True(menu == null);
        Assert.True(Moteur.Lire<GameObject>(pause, "partiePrincipale").activeSelf);
        SansErreur();
    }

    [Fact]
    public void EcranTitreDepuisLaPauseChargeLEcranTitre()
    {
        Moteur.EnregistrerScene("EcranTitre", EcranTitreScene.Construire);
        Scene("MV0");
        Pause();
        Assert.True(Prefabs.Clic("BoutonEcranTitre"));
        Moteur.Secondes(2f);
        Assert.Equal("EcranTitre", SceneManager.GetActiveScene().name);
        // Leaving through the title screen puts the time scale back to 1.
        Assert.Equal(1f, Time.timeScale);
        SansErreur();
    }

    [Fact]
    public void QuitterDepuisLaPauseQuitteLeJeu()
    {
        Scene("MV0");
        Pause();
        Assert.True(Prefabs.Clic("BoutonQuitter"));
        Moteur.Secondes(2f);
        Assert.True(Moteur.Quitte);
        SansErreur();
    }

    [Fact]
    public void UneOptionChoisieEstAppliqueeEtEcriteDansLesPreferences()
    {
        Scene("MV0");
        Pause();
        Assert.True(Prefabs.Clic("BoutonOption"));
        Moteur.Frames(2);
        Assert.True(Prefabs.Clic("BoutonResolution1440P") && Prefabs.Clic("BoutonPleinEcranOff") && Prefabs.Clic("BoutonFPS120"));

        // The three clicks give 2560×1440, windowed, at 120 FPS. These are applied to Screen and
        // Application and also written to PreferencesSysteme.json.
        Assert.Equal((2560, 1440, false, 120), (Screen.width, Screen.height, Screen.fullScreen, Application.targetFrameRate));
        PreferencesSysteme ecrites = JsonUtility.FromJson<PreferencesSysteme>(Sauvegarde("PreferencesSysteme.json"));
        Assert.Equal((new Vector2Int(2560, 1440), false, 120), (ecrites.Resolution, ecrites.PleinEcran, ecrites.FPS));

        Assert.True(Prefabs.Clic("BoutonRetourOptions"));
        Moteur.Frames(2);
        // Retour removes the options menu, and the main buttons can be found again.
        Assert.Null(GameObject.Find("MenuOptions"));
        Assert.NotNull(GameObject.Find("BoutonReprendre"));
        SansErreur();
    }
}
