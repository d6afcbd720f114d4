using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniJeuxTests : Jeu
{
    /// <summary>The dialogue box that the mini-games open, whose "Suivant" button reads on.</summary>
    private static void BoiteDialogue()
    {
        GameObject boite = new GameObject("BoiteDialogue", typeof(RectTransform), typeof(Animator), typeof(GestionDialogues));
        GestionDialogues gestion = boite.GetComponent<GestionDialogues>();
        GameObject suivant = Moteur.Enfant(boite, "Suivant", typeof(RectTransform), typeof(Button));
        suivant.GetComponent<Button>().onClick.AjouterAppelPersistant(gestion, "VerificationMessage");
        Moteur.Champ(gestion, "nextBoutton", suivant);
        Moteur.Remplir(gestion, 2);
    }

    private static ProjectDreamDialogues Dialogue()
    {
        return new ProjectDreamDialogues { table = "dialogues", cle = new[] { "ligne" }, face = new Sprite[1], intitules = new string[0] };
    }

    /// <summary>Waits for the dialogue's line to be shown, then clicks its button.</summary>
    private static void LireDialogue()
    {
        for (int i = 0; !Prefabs.Clic("Suivant"); i++)
        {
            Assert.True(i < 3000, "aucun dialogue à lire");
            Moteur.Frames(1);
        }
    }

    private static GameObject Bloc(string nom, string tag, Vector3 position, Vector3 taille, bool declencheur)
    {
        GameObject bloc = new GameObject(nom, typeof(BoxCollider));
        bloc.tag = tag;
        bloc.transform.position = position;
        bloc.GetComponent<BoxCollider>().size = taille;
        bloc.GetComponent<BoxCollider>().isTrigger = declencheur;
        return bloc;
    }

    [Fact]
    public void LeWagonALArriveeMarqueMineCartTermineEtChargeLaCaverne()
    {
        GameObject fee = null;
        Moteur.EnregistrerScene("MontagneVerteCaverne", () =>
        {
            Prefabs.Scene("MontagneVerteCaverne", SceneBase.TypeScene.Gameplay, SceneBase.Monde.MontagneVerte);
            fee = new GameObject("Fee", typeof(Animator), typeof(BoxCollider2D), typeof(Fee));
            Moteur.Enfant(fee, "Eclat", typeof(Light2D));
            Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
            Moteur.Remplir(fee.GetComponent<Fee>());
            MineCartTermine recompense = new GameObject("Recompense", typeof(MineCartTermine)).GetComponent<MineCartTermine>();
            Moteur.Champ(recompense, "feeGagnee", fee);
            Moteur.Remplir(recompense);
        });
        Scene("MontagneVerteMineCart", SceneBase.TypeScene.MiniJeu, contenu: () =>
        {
            BoiteDialogue();
            GameObject wagon = new GameObject("AlexMineCart", typeof(Rigidbody), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(JoueurMineCart));
            wagon.transform.position = new Vector3(-0.5f, 0f, 0f);
            Moteur.Enfant(wagon, "Camera", typeof(Camera));
            JoueurMineCart joueur = wagon.GetComponent<JoueurMineCart>();
            Moteur.Champ(joueur, "reineDesFees", new GameObject("ReineDesFees", typeof(SpriteRenderer)));
            Moteur.Champ(joueur, "explication", Dialogue());
            Moteur.Champ(joueur, "retente", Dialogue());
            Moteur.Remplir(joueur);
            Bloc("Rails", "Scene3DSol", new Vector3(0f, -1f, 0f), new Vector3(100f, 1f, 1f), false);
            Bloc("Arrivee", "Finish", new Vector3(4f, 0f, 0f), Vector3.one, true);
        });
        LireDialogue();
        Moteur.Secondes(8f);

        Assert.Equal("MontagneVerteCaverne", SceneManager.GetActiveScene().name);
        Assert.True(Mondes.MontagneVerte().MineCartTermine);
        Assert.Contains("\"mineCartTermine\": true", Sauvegarde("MondesData0.json"));
        Assert.Equal(new Vector3(-28f, 38.5f, 0f), fee.transform.position);
        SansErreur();
    }

    /// <summary>The substitute HUD that the side-view players instantiate.</summary>
    private static GameObject SubstitutHud()
    {
        GameObject hud = Moteur.Prefab("SubstitutHUD", typeof(RectTransform), typeof(SubstitutHUD));
        Moteur.Remplir(hud.GetComponent<SubstitutHUD>());
        return hud;
    }

    [Fact]
    public void UnEnnemiTouchantLeJoueurDeProfilCouteUnCoeurQueLeHudAffiche()
    {
        Scene("ManoirDeBlacktruveProfil", SceneBase.TypeScene.MiniJeu, SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            GameObject joueur = new GameObject("AlexGameplay2D", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(JoueurGameplay2D));
            joueur.transform.position = new Vector3(20f, -20f, 0f);
            JoueurGameplay2D gameplay2D = joueur.GetComponent<JoueurGameplay2D>();
            Moteur.Champ(gameplay2D, "jouable", true);
            Moteur.Champ(gameplay2D, "substitutHud", SubstitutHud());
            Moteur.Remplir(gameplay2D, 2);
            GameObject ennemi = new GameObject("Nonoss", typeof(BoxCollider2D));
            ennemi.tag = "EnemyStrong1";
            ennemi.transform.position = new Vector3(23f, -20f, 0f);
        });
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Secondes(0.5f);

        Assert.Equal(7, Alex.Donnees.PointsCoeur);
        SubstitutHUD hud = Object.FindFirstObjectByType<SubstitutHUD>();
        Assert.Same(Moteur.Lire<Sprite[]>(hud, "pvSprite")[6], Moteur.Lire<Image>(hud, "pvHud").sprite);
        Assert.Equal("x3", Moteur.Lire<TMP_Text>(hud, "viesHud").text);
        SansErreur();
    }

    [Fact]
    public void LaPlongeeLanceUnChronoDe200SecondesEtUnCoffreCompte()
    {
        GameObject coffre = null;
        JoueurScaphandre scaphandre = null;
        Scene("ArchipelPacifiqueFondsMarins", SceneBase.TypeScene.MiniJeu, SceneBase.Monde.ArchipelPacifique, contenu: () =>
        {
            BoiteDialogue();
            GameObject joueur = new GameObject("AlexScaphandre", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(JoueurScaphandre));
            joueur.transform.position = new Vector3(20f, -20f, 0f);
            Moteur.Enfant(joueur, "Sprite", typeof(Animator));
            scaphandre = joueur.GetComponent<JoueurScaphandre>();
            Moteur.Champ(scaphandre, "substitutHud", SubstitutHud());
            Moteur.Champ(scaphandre, "explication", Dialogue());
            Moteur.Remplir(scaphandre);
            coffre = new GameObject("Coffre", typeof(BoxCollider2D));
            coffre.transform.position = new Vector3(23f, -20f, 0f);
        });
        LireDialogue();
        Moteur.Frames(1);
        Assert.Equal(200, ProjectDreamGeneral.ChronoRetourneTemps());
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Secondes(2.1f);

        Assert.Equal(198, ProjectDreamGeneral.ChronoRetourneTemps());
        Assert.True(coffre == null);
        Assert.Equal(1, Mondes.ArchipelPacifique().TresorsRecuperes);
        Assert.Equal("1/5", Moteur.Lire<TMP_Text>(scaphandre, "coffreHUD").text);
        SansErreur();
    }
}
