/*
 * Tests the scene flows that follow a loss and the HUD's timed pieces. These are the game-over
 * cutscene's dialogues and title load, the mini-game retry panel, and how fades, the place name,
 * the chrono stopper and the countdown interact. Scenes the game loads are registered with
 * Moteur.EnregistrerScene so SceneManager.LoadScene has something to build. Each test then waits
 * on the active scene's name or on HUD text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverHudTests : Jeu
{
    [Fact]
    public void GameOverJoueSesDialoguesPuisChargeEcranTitre()
    {
        // An empty title scene exists only so the cutscene's final load has a target.
        Moteur.EnregistrerScene("EcranTitre", () => { });
        Scene("GameOver", SceneBase.TypeScene.Cinematique, contenu: () =>
        {
            new GameObject("CameraCinematique", typeof(Camera)).tag = "MainCamera";
            BoiteDialogue();
            GameOver gameOver = new GameObject("GameOver", typeof(Animator), typeof(AudioSource), typeof(GameOver)).GetComponent<GameOver>();
            var gardes = new GameObject[8];
            for (int i = 0; i < 8; i++) gardes[i] = new GameObject("Garde" + i, typeof(Animator));
            Moteur.Champ(gameOver, "acteurs", gardes);
            Moteur.Champ(gameOver, "dialogues", new[] { Dialogue("Oh non"), Dialogue("Encore"), Dialogue("Fin") });
            Moteur.Champ(gameOver, "disco", Moteur.Enfant(gameOver.gameObject, "Disco", typeof(ParticulesSuiveuses)));
            Moteur.Remplir(gameOver);
        });
        for (int i = 0; i < 3; i++) LireDialogue();
        // After the three lines and 10 more seconds, the cutscene must still be playing. The title
        // load is then awaited rather than timed.
        Moteur.Secondes(10f);
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Attendre(() => SceneManager.GetActiveScene().name == "EcranTitre");
        SansErreur();
    }

    [Fact]
    public void UneMortEnMiniJeuRetenteOuRameneAuGroupe()
    {
        // The death cutscene prefab with its retry panel (Oui: Choix1, Non: Choix2).
        GameObject cinematique = Moteur.Prefab("CinematiqueMort", typeof(AudioSource), typeof(CinematiqueMort));
        CinematiqueMort mort = cinematique.GetComponent<CinematiqueMort>();
        GameObject retente = Moteur.Enfant(cinematique, "Retente");
        Choix choix = Moteur.Enfant(retente, "ChoixRetente", typeof(RectTransform), typeof(Choix)).GetComponent<Choix>();
        foreach (var (bouton, methode) in new[] { ("Oui", "Choix1"), ("Non", "Choix2") })
            Moteur.Enfant(choix.gameObject, bouton, typeof(RectTransform), typeof(Button)).GetComponent<Button>().onClick.AjouterAppelPersistant(choix, methode);
        Moteur.Champ(choix, "sonsInterfaces", Moteur.Enfant(choix.gameObject, "Sons", typeof(SonsSysteme)).GetComponent<SonsSysteme>());
        Moteur.Remplir(choix);
        // The panel stays hidden until the death cutscene shows it.
        retente.SetActive(false);
        Moteur.Champ(mort, "retenteGroupe", retente);
        Moteur.Champ(mort, "alexCinematique", Moteur.Enfant(cinematique, "AlexCinematique", typeof(Animator), typeof(AudioSource)));
        Moteur.Champ(mort, "wamobile", Moteur.Enfant(cinematique, "Wamobile", typeof(Animator)));
        Moteur.Remplir(mort, 3);
        // The cutscene is set on Alex's prefab so a death in any scene built afterward uses it.
        Moteur.Champ(Prefabs.Alex.GetComponent<PlayerMortGestion>(), "cinematique", cinematique);

        SceneGroupe groupe = ScriptableObject.CreateInstance<SceneGroupe>();
        Moteur.Champ(groupe, "sceneDeRetour", "Village");
        Moteur.Champ(groupe, "position", new Vector3(5f, 2f, 0f));
        Moteur.EnregistrerScene("Village", () => Prefabs.Scene("Village", SceneBase.TypeScene.Gameplay));
        Moteur.EnregistrerScene("Course", () =>
        {
            // Course is a mini-game scene whose group sends a refusal back to Village at (5, 2).
            Moteur.Champ(Prefabs.Scene("Course", SceneBase.TypeScene.MiniJeu), "groupeScene", groupe);
            new GameObject("CameraMiniJeu", typeof(Camera)).tag = "MainCamera";
        });
        SceneManager.LoadScene("Course");
        Moteur.Secondes(1.5f);

        SceneBase scene = ProjectDreamGeneral.SceneActive;
        // Dropping the hearts to 0 triggers the death. Choosing Oui must load a new scene object
        // that is still named Course.
        Alex.Donnees.PointsCoeur = 0;
        Attendre(() => Prefabs.Clic("Oui"));
        Attendre(() => ProjectDreamGeneral.SceneActive != scene);
        Assert.Equal("Course", SceneManager.GetActiveScene().name);
        Moteur.Secondes(1.5f);

        // The second death answers Non. Alex must arrive in Village at the group's position with
        // full hearts and 1 life.
        Alex.Donnees.PointsCoeur = 0;
        Attendre(() => Prefabs.Clic("Non"));
        Attendre(() => SceneManager.GetActiveScene().name == "Village");
        Moteur.Frames(2);
        Assert.Equal(new Vector3(5f, 2f, 0f), Alex.transform.position);
        Assert.Equal(1, Alex.Donnees.Vies);
        Assert.Equal(Alex.Donnees.PointsCoeurMax, Alex.Donnees.PointsCoeur);
        SansErreur();
    }

    /// <summary>
    /// A closing fade is asked for 0.5 s into an opening fade. At 1.5 s Alex is still blocked and
    /// no place name has appeared. By 1.8 s Alex is free, and the name has still not shown.
    /// </summary>
    [Fact]
    public void UneFermetureDemandeePendantLOuvertureGardeAlexBloqueEtLeNomDuLieuCache()
    {
        LocalizationSettings.StringDatabase.DefinirEntree("nomLieux", "Foret", "La Forêt");
        Scene("Foret");
        TMP_Text nom = Moteur.Lire<TMP_Text>(ProjectDreamGeneral.Hud, "nomSceneText");
        ProjectDreamGeneral.FonduOuvrantForme();
        Moteur.Secondes(0.5f);
        ProjectDreamGeneral.FonduFermantForme();
        // The opening's wait would have ended here, then its place name shown 0.25 s later.
        Moteur.Secondes(1f);
        Assert.True(Alex.Blocage);
        Assert.Equal("", nom.text);
        Moteur.Secondes(0.3f);
        Assert.False(Alex.Blocage);
        Assert.Equal("", nom.text);
        SansErreur();
    }

    /// <summary>
    /// The place name shows 0.3 s into the scene. Walking into the stopper at x = 2 turns off a
    /// running 30-second chrono. A closing fade blocks Alex and clears the name at once, and frees
    /// him within 1.3 s.
    /// </summary>
    [Fact]
    public void StoppeurFondusNomDuLieuEtCompteARebour()
    {
        LocalizationSettings.StringDatabase.DefinirEntree("nomLieux", "Foret", "La Forêt");
        LocalizationSettings.StringDatabase.DefinirEntree("system", "hudDecompte", "Partez !");
        Scene("Foret", contenu: () =>
        {
            GameObject stop = new GameObject("Stop", typeof(BoxCollider2D), typeof(StoppeurChronometre));
            stop.transform.position = new Vector3(2f, 0f, 0f);
            stop.GetComponent<BoxCollider2D>().isTrigger = true;
        });
        Hud hud = ProjectDreamGeneral.Hud;
        TMP_Text nom = Moteur.Lire<TMP_Text>(hud, "nomSceneText");
        Moteur.Secondes(0.3f);
        Assert.Equal("La Forêt", nom.text);
        Assert.Equal("NomLieu", Moteur.Lire<string>(Moteur.Lire<Animator>(hud, "animatorNomLieu"), "etat"));

        ProjectDreamGeneral.ChronoActive(30);
        Marcher(1f, 0.5f);
        Assert.False(ProjectDreamGeneral.ChronoRetourneActivation());

        ProjectDreamGeneral.FonduFermantForme();
        Moteur.Frames(1);
        Assert.True(Alex.Blocage);
        Assert.Equal("", nom.text);
        Moteur.Secondes(1.3f);
        Assert.False(Alex.Blocage);

        // 3, 2, 1 then the last word, the end reported only while it shows.
        var textes = new List<string>();
        TMP_Text decompte = Moteur.Lire<TMP_Text>(hud, "decompteA");
        GameObject compte = Moteur.Lire<GameObject>(hud, "compteARebour");
        ProjectDreamGeneral.CompteARebour();
        // Each frame adds the text only when it differs from the last one recorded, so the list
        // holds the sequence of distinct texts.
        for (Moteur.Frames(1); compte.activeSelf; Moteur.Frames(1))
        {
            if (textes.Count == 0 || textes[textes.Count - 1] != decompte.text) textes.Add(decompte.text);
            Assert.Equal(decompte.text == "Partez !", ProjectDreamGeneral.VerificationFinCompteARebour());
        }
        Assert.Equal(new[] { "3", "2", "1", "Partez !" }, textes);
        // Once the panel is hidden, the end is no longer reported.
        Assert.False(ProjectDreamGeneral.VerificationFinCompteARebour());
        SansErreur();
    }
}
