/*
 * Checks death handling, the main HUD and the countdown timer, starting from the Foret scene. The
 * constructor builds the death cutscene prefab, hands it to Alex's PlayerMortGestion, registers
 * Foret and GameOver and loads Foret, so each test begins 1.5 s into that scene. Deaths are caused
 * by setting hearts to 0 and then waiting long enough for the cutscene and what follows it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MortHudTests : Jeu
{
    public MortHudTests()
    {
        // The death cutscene prefab that Alex's PlayerMortGestion instantiates.
        GameObject cinematique = Moteur.Prefab("CinematiqueMort", typeof(AudioSource), typeof(CinematiqueMort));
        CinematiqueMort mort = cinematique.GetComponent<CinematiqueMort>();
        Moteur.Champ(mort, "alexCinematique", Moteur.Enfant(cinematique, "AlexCinematique", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)));
        Moteur.Champ(mort, "wamobile", Moteur.Enfant(cinematique, "Wamobile", typeof(Animator)));
        GameObject eclair = Moteur.Enfant(cinematique, "Eclair", typeof(SpriteRenderer), typeof(AudioSource));
        Moteur.Enfant(eclair, "Impact", typeof(ParticleSystem));
        Moteur.Champ(mort, "effetsMort", new[] { Moteur.Enfant(cinematique, "Prout"), eclair });
        Moteur.Remplir(mort, 3);
        Moteur.Champ(Prefabs.Alex.GetComponent<PlayerMortGestion>(), "cinematique", cinematique);

        // Foret is registered with a Flash sprite next to the base scene, and this builder runs
        // again whenever a death reloads Foret.
        Moteur.EnregistrerScene("Foret", () => { Prefabs.Scene("Foret", SceneBase.TypeScene.Gameplay, SceneBase.Monde.MontagneVerte); new GameObject("Flash", typeof(SpriteRenderer)); });
        Moteur.EnregistrerScene("GameOver", () => Prefabs.Scene("GameOver", SceneBase.TypeScene.Cinematique));
        SceneManager.LoadScene("Foret");
        Moteur.Secondes(1.5f);
    }

    [Fact]
    public void UneMortRechargeLaSceneEtLaDerniereChargeGameOver()
    {
        // A reload creates a new SceneBase, so comparing it with the one held before the death
        // shows the scene really reloaded.
        SceneBase scene = ProjectDreamGeneral.SceneActive;
        Alex.Donnees.PointsCoeur = 0;
        Moteur.Secondes(15f);
        Assert.Null(UnityEngine.Object.FindFirstObjectByType<CinematiqueMort>());
        Assert.NotEqual(scene, ProjectDreamGeneral.SceneActive);
        Assert.Equal("Foret", SceneManager.GetActiveScene().name);
        Assert.Equal(Alex.Donnees.PointsCoeurMax, Alex.Donnees.PointsCoeur);
        Assert.Equal(2, Alex.Donnees.Vies);
        Assert.Equal(PlayerBehavior.Etat.Normal, Alex.RetourneEtat);
        Assert.False(Alex.Blocage);

        // With no lives left, the same death leads to GameOver instead, with hearts refilled and
        // lives still at 0.
        Alex.Donnees.Vies = 0;
        Alex.Donnees.PointsCoeur = 0;
        Moteur.Secondes(15f);
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Alex.Donnees.Vies);
        Assert.Equal(Alex.Donnees.PointsCoeurMax, Alex.Donnees.PointsCoeur);
        SansErreur();
    }

    [Fact]
    public void UneMortDansUneSceneSansAmbianceRechargeAussiLaScene()
    {
        // Destroy takes effect at the end of the frame, so one frame passes before the scene is
        // captured and the death is started.
        UnityEngine.Object.Destroy(GameObject.Find("Ambiance"));
        Moteur.Frames(1);
        SceneBase scene = ProjectDreamGeneral.SceneActive;
        Alex.Donnees.PointsCoeur = 0;
        Moteur.Secondes(15f);
        Assert.NotEqual(scene, ProjectDreamGeneral.SceneActive);
        Assert.Equal(2, Alex.Donnees.Vies);
        Assert.Equal(PlayerBehavior.Etat.Normal, Alex.RetourneEtat);
        SansErreur();
    }

    [Fact]
    public void LeHudSuitLesPointsDeCoeurLesViesEtLesBonbonsDuMonde()
    {
        Hud hud = ProjectDreamGeneral.Hud;
        Alex.Donnees.PointsCoeur = 5;
        Alex.Donnees.Vies = 6;
        Mondes.MontagneVerte().NbBonbon = Mondes.BonbonsMax();
        Moteur.Frames(5);
        Assert.Same(Moteur.Lire<Sprite[]>(hud, "pvSprite")[4], Moteur.Lire<Image>(hud, "pvHud").sprite);
        Assert.Equal("x6", Moteur.Lire<TMP_Text>(hud, "viesHud").text);
        TMP_Text bonbons = Moteur.Lire<TMP_Text>(hud, "nombreBonbons");
        Assert.Equal(Mondes.BonbonsMax() + "/" + Mondes.BonbonsMax(), bonbons.text);
        Assert.Equal(hud.CouleurObjectifRempli(), bonbons.color);
        SansErreur();
    }

    [Fact]
    public void LeChronometreAtteintZeroApresSesSecondesEtTempsImpartiVideLesCoeurs()
    {
        BoxCollider2D piege = null;
        // The trap is handed to TempsImparti as a component to disable; when time runs out, the
        // trap is expected to be destroyed.
        Moteur.Construire(() =>
        {
            piege = new GameObject("Piege", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            Moteur.Champ(new GameObject("TempsImparti", typeof(TempsImparti)).GetComponent<TempsImparti>(), "composantDesactivable", new Component[] { piege });
        });
        ProjectDreamGeneral.ChronoActive(3);
        Moteur.Secondes(0.5f);
        // While paused, the reading must stay the same across three seconds.
        ProjectDreamGeneral.ChronoPause(true);
        Moteur.Secondes(1f);
        int temps = ProjectDreamGeneral.ChronoRetourneTemps();
        Moteur.Secondes(3f);
        Assert.Equal(temps, ProjectDreamGeneral.ChronoRetourneTemps());

        ProjectDreamGeneral.ChronoPause(false);
        // Waiting temps - 0.1 s after resuming leaves the display at 1, with the hurry-up animator
        // enabled and hearts still at 8. Another 0.2 s runs the timer out, which stops it, empties
        // the hearts and kills Alex.
        Moteur.Secondes(temps - 0.1f);
        Assert.Equal(1, ProjectDreamGeneral.ChronoRetourneTemps());
        Assert.True(Moteur.Lire<Animator>(UnityEngine.Object.FindFirstObjectByType<Chronometre>(), "depecheToi").enabled);
        Assert.Equal(8, Alex.Donnees.PointsCoeur);
        Moteur.Secondes(0.2f);
        Assert.False(ProjectDreamGeneral.ChronoRetourneActivation());
        Assert.Equal(0, Alex.Donnees.PointsCoeur);
        Assert.Equal(PlayerBehavior.Etat.Mort, Alex.RetourneEtat);
        Assert.True(piege == null);
        SansErreur();
    }

    [Fact]
    public void UnChronoRelanceJusteApresSonArretNeDecompteQuUneSecondeParSeconde()
    {
        ProjectDreamGeneral.ChronoActive(5);
        Moteur.Secondes(0.5f);
        // Restarting right after a stop must not carry over the first run's half second: 2.1 s
        // counted from 5 must read 3.
        ProjectDreamGeneral.ChronoDesactive();
        ProjectDreamGeneral.ChronoActive(5);
        Moteur.Secondes(2.1f);
        Assert.Equal(3, ProjectDreamGeneral.ChronoRetourneTemps());
        Assert.True(ProjectDreamGeneral.ChronoRetourneActivation());
        SansErreur();
    }
}
