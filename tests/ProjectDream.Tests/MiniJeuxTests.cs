using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The mini-games: the mine cart, the diving suit, the side-view levels and Dave's dance floor, each
// from its start (intro, dialogue, countdown) through the game's own code.
public class MiniJeuxTests : Jeu
{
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
            Moteur.Champ(joueur, "explication", Dialogue("..."));
            Moteur.Champ(joueur, "retente", Dialogue("..."));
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
            Moteur.Champ(scaphandre, "explication", Dialogue("..."));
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

    private static GameObject[] Notes(Transform reservoir, Material material, params float[] xs)
    {
        GameObject[] notes = new GameObject[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            notes[i] = new GameObject("Note", typeof(Animator), typeof(BoxCollider2D), typeof(NoteDaveDanceFloor));
            notes[i].transform.position = new Vector3(xs[i], -20f, 0f);
            notes[i].GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Enfant(notes[i], "Particules", typeof(ParticleSystem));
            Moteur.Champ(notes[i].GetComponent<NoteDaveDanceFloor>(), "reservoirDestination", reservoir);
            Moteur.Champ(notes[i].GetComponent<NoteDaveDanceFloor>(), "materialReservoir", material);
            Moteur.Remplir(notes[i].GetComponent<NoteDaveDanceFloor>());
        }
        return notes;
    }

    [Fact]
    public void LeDanceFloorPasseAuMouvementSuivantQuandSesNotesSontRamasseesEtLeReservoirAtteintSaDerniereEtape()
    {
        DaveDanceFloor dave = null;
        Material reservoir = null;
        GameObject[] notes2 = null, notes4 = null, notes5 = null;
        Scene("ManoirDeBlacktruveDaveDanceFloor", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            BoiteDialogue();
            GameObject joueur = new GameObject("AlexGameplay2D", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(JoueurGameplay2D));
            joueur.tag = "Player";
            joueur.transform.position = new Vector3(0f, -20f, 0f);
            Moteur.Champ(joueur.GetComponent<JoueurGameplay2D>(), "substitutHud", SubstitutHud());
            Moteur.Remplir(joueur.GetComponent<JoueurGameplay2D>(), 2);

            GameObject niveau = new GameObject("DaveDanceFloor", typeof(DaveDanceFloor), typeof(DaveDanceFloorAnimation));
            dave = niveau.GetComponent<DaveDanceFloor>();
            Moteur.Remplir(niveau.GetComponent<DaveDanceFloorAnimation>());
            reservoir = Moteur.Lire<Material>(niveau.GetComponent<DaveDanceFloorAnimation>(), "materialReservoir");
            Transform destination = new GameObject("Reservoir", typeof(ParticleSystem)).transform;
            destination.position = new Vector3(0f, -15f, 0f);
            notes2 = Notes(destination, reservoir, 2f, 3f);
            notes4 = Notes(destination, reservoir, -2f, -3f);
            notes5 = Notes(destination, reservoir, -1f, 2f);
            GameObject plateforme = new GameObject("PlateformeFinale", typeof(BoxCollider2D), typeof(DaveDanceFloorPlateformeFinale));
            plateforme.transform.position = new Vector3(8f, -20f, 0f);
            plateforme.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject crossFade = new GameObject("CrossFade", typeof(Animation), typeof(CrossFade));
            crossFade.SetActive(false);
            Transform cible = new GameObject("CibleTraveling").transform;
            cible.position = new Vector3(0f, 5f, 28f);

            Moteur.Champ(dave, "alex2D", joueur.GetComponent<JoueurGameplay2D>());
            Moteur.Champ(dave, "notesDeuxiemeMouvement", notes2);
            Moteur.Champ(dave, "notesQuatriemeMouvement", notes4);
            Moteur.Champ(dave, "notesCinquiemeMouvement", notes5);
            Moteur.Champ(dave, "plateformeFinale", plateforme.transform);
            Moteur.Champ(dave, "crossFade", crossFade.GetComponent<CrossFade>());
            Moteur.Champ(dave, "cibleTraveling", cible);
            GameObject nonoss = Moteur.Prefab("Nonoss", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(NonossDanseur));
            Moteur.Remplir(nonoss.GetComponent<NonossDanseur>(), 2);
            Moteur.Champ(dave, "nonoss", nonoss);
            Moteur.Champ(dave, "nonossTroisiemeMouvement", 1);
            Moteur.Champ(dave, "placementNonossDanceFloor", new[] { new Vector3(-6f, -20f, 0f) });
            Moteur.Champ(dave, "troisiemeMouvementInstantiation1", new Vector3[0]);
            Moteur.Champ(dave, "cinquiemeMouvementDestination1", new Vector3[0]);
            foreach (string dialogue in new[] { "dialogueDebut", "dialogueSecondMouvement", "dialogueTrosiemeMouvement", "dialogueSixiemeMouvement" })
                Moteur.Champ(dave, dialogue, Dialogue("..."));
            Moteur.Remplir(dave);
        });
        LireDialogue();
        LireDialogue();
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.SecondMouvement);
        Assert.True(notes2[0].activeSelf && notes2[1].activeSelf && !notes4[0].activeSelf);

        Marcher(1f, 0.4f);
        LireDialogue();
        Assert.Equal(1f, reservoir.GetFloat("_Progression"));
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.QuatriemeMouvement);
        Assert.True(notes4[0].activeSelf && notes4[1].activeSelf && !notes5[0].activeSelf);

        Marcher(-1f, 0.75f);
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.CinquiemeMouvement);
        Assert.Equal(1f, reservoir.GetFloat("_EmissiveBandes"));

        Marcher(1f, 0.25f);
        Attendre(() => notes5[0] == null);
        Assert.InRange(reservoir.GetFloat("_Emissive"), 1.01f, 1.99f);
        Marcher(1f, 0.3f);
        LireDialogue();
        Assert.Equal(2f, reservoir.GetFloat("_Emissive"));
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.SixiemeMouvement);
        Marcher(1f, 0.7f);
        Assert.Equal(DaveDanceFloor.Etape.GrandFinal, dave.RetourneEtape);
        Attendre(() => SceneManager.GetActiveScene().name == "ManoirDeBlacktruveChapelle");
        SansErreur();
    }
}
