/*
 * Drives each mini-game from start to finish. A content callback builds the scene's objects, then
 * the code feeds input (axis values, triggered actions and dialogue reads) and asserts on saved
 * world data, HUD text and sprites, object positions and the active scene. Scenes that a
 * transition reaches are registered beforehand with EnregistrerScene, so loading them builds their
 * objects. Bloc, SubstitutHud and Notes build the colliders, HUD prefab and dance notes that
 * several tests share.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The mini-games: the mine cart, the diving suit, the side-view levels and Dave's dance floor, each
// from its start (intro, dialogue, countdown) through the game's own code.
public class MiniJeuxTests : Jeu
{
    /// <summary>
    /// Builds a bare BoxCollider object that carries one of the tags the 3D mini-games react to:
    /// Scene3DSol for rails or floor, Scene3DVide for the void, Finish or EnemyStrong1. Setting
    /// declencheur makes it a trigger volume instead of a solid block.
    /// </summary>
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
        // Registered before the mine cart scene opens, so the transition at the finish line has a
        // scene to build. fee is captured here so the final assertion can read where the reward
        // put it.
        Moteur.EnregistrerScene("MontagneVerteCaverne", () =>
        {
            Prefabs.Scene("MontagneVerteCaverne", SceneBase.TypeScene.Gameplay, SceneBase.Monde.MontagneVerte);
            fee = new GameObject("Fee", typeof(Animator), typeof(BoxCollider2D), typeof(Fee));
            Moteur.Enfant(fee, "Eclat", typeof(Light2D));
            Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
            Moteur.Remplir(fee.GetComponent<Fee>());
            MineCartTermine recompense = new GameObject("Recompense", typeof(MineCartTermine)).GetComponent<MineCartTermine>();
            // The reward is handed the fairy it is expected to move, which the test then expects
            // at (-28, 38.5).
            Moteur.Champ(recompense, "feeGagnee", fee);
            Moteur.Remplir(recompense);
        });
        Scene("MontagneVerteMineCart", SceneBase.TypeScene.MiniJeu, contenu: () =>
        {
            BoiteDialogue();
            GameObject wagon = new GameObject("AlexMineCart", typeof(Rigidbody), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(JoueurMineCart));
            // The cart starts at x -0.5 on rails that span x -50 to 50 with their top at y -0.5.
            // The finish trigger at x 4 is the only object between the cart and the cave
            // transition.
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
        // The dialogue read gets past the explication. The eight seconds then have to cover the
        // ride to x 4 and the scene change.
        LireDialogue();
        Moteur.Secondes(8f);

        Assert.Equal("MontagneVerteCaverne", SceneManager.GetActiveScene().name);
        Assert.True(Mondes.MontagneVerte().MineCartTermine);
        // Checking the JSON text as well as the in-memory Mondes shows the flag reached
        // MondesData0.json.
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
            // The player at (20, -20) and the enemy at (23, -20) are three units apart on the same
            // line, so holding Horizontal at 1 for half a second brings them into contact.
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

        // The heart sprite index is one less than the heart count: 7 hearts expect pvSprite[6],
        // just as 5 hearts expect [4] in the main HUD test. Lives are shown as "x" plus the count.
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
            // The diver starts three units left of the chest at x 23, the same gap as in the
            // side-view enemy test.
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
        // One frame after the explication is read, the timer must already stand at its full 200
        // seconds.
        Moteur.Frames(1);
        Assert.Equal(200, ProjectDreamGeneral.ChronoRetourneTemps());
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Secondes(2.1f);

        // 2.1 seconds covers two whole ticks, so 200 becomes 198. The chest touched on the way
        // must be destroyed, counted in the world data and shown on the HUD as 1 of 5.
        Assert.Equal(198, ProjectDreamGeneral.ChronoRetourneTemps());
        Assert.True(coffre == null);
        Assert.Equal(1, Mondes.ArchipelPacifique().TresorsRecuperes);
        Assert.Equal("1/5", Moteur.Lire<TMP_Text>(scaphandre, "coffreHUD").text);
        SansErreur();
    }

    /// <summary>
    /// Builds one trigger note per x value on the player's line, y = -20. Every note points at the
    /// same reservoir transform and material, so collecting notes changes the material floats that
    /// the dance floor test reads.
    /// </summary>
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
        // The notes sit at x 2 and 3 (second movement), -2 and -3 (fourth) and -1 and 2 (fifth),
        // and the final platform is at x 8. All of them are on y = -20, where the player starts
        // from x 0.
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
            // The material is read after DaveDanceFloorAnimation is filled, and that same
            // reference is passed to every note, so GetFloat on it sees what collecting notes
            // changes.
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
            // Exactly one placement, (-6, -20), is supplied to go with nonossTroisiemeMouvement of
            // 1, and both destination arrays are left empty.
            Moteur.Champ(dave, "nonossTroisiemeMouvement", 1);
            Moteur.Champ(dave, "placementNonossDanceFloor", new[] { new Vector3(-6f, -20f, 0f) });
            Moteur.Champ(dave, "troisiemeMouvementInstantiation1", new Vector3[0]);
            Moteur.Champ(dave, "cinquiemeMouvementDestination1", new Vector3[0]);
            foreach (string dialogue in new[] { "dialogueDebut", "dialogueSecondMouvement", "dialogueTrosiemeMouvement", "dialogueSixiemeMouvement" })
                Moteur.Champ(dave, dialogue, Dialogue("..."));
            Moteur.Remplir(dave);
        });
        // Two dialogues are read before the second movement. At that point only the
        // second-movement notes may be active.
        LireDialogue();
        LireDialogue();
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.SecondMouvement);
        Assert.True(notes2[0].activeSelf && notes2[1].activeSelf && !notes4[0].activeSelf);

        // Walking right from x 0 for 0.4 s reaches the notes at x 2 and 3. A _Progression of 1
        // then marks the reservoir's last stage, and the fourth movement shows only its own notes.
        Marcher(1f, 0.4f);
        LireDialogue();
        Assert.Equal(1f, reservoir.GetFloat("_Progression"));
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.QuatriemeMouvement);
        Assert.True(notes4[0].activeSelf && notes4[1].activeSelf && !notes5[0].activeSelf);

        // Walking left for 0.75 s collects the notes at -2 and -3, which is expected to set
        // _EmissiveBandes to 1.
        Marcher(-1f, 0.75f);
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.CinquiemeMouvement);
        Assert.Equal(1f, reservoir.GetFloat("_EmissiveBandes"));

        // The fifth movement is collected in two walks. After the first note is destroyed,
        // _Emissive sits strictly between 1 and 2; after the second note and the dialogue it
        // reaches exactly 2.
        Marcher(1f, 0.25f);
        Attendre(() => notes5[0] == null);
        Assert.InRange(reservoir.GetFloat("_Emissive"), 1.01f, 1.99f);
        Marcher(1f, 0.3f);
        LireDialogue();
        Assert.Equal(2f, reservoir.GetFloat("_Emissive"));
        Attendre(() => dave.RetourneEtape == DaveDanceFloor.Etape.SixiemeMouvement);
        // A 0.7 s walk right reaches the platform at x 8 and moves the dance floor to GrandFinal,
        // which ends in the chapel scene.
        Marcher(1f, 0.7f);
        Assert.Equal(DaveDanceFloor.Etape.GrandFinal, dave.RetourneEtape);
        Attendre(() => SceneManager.GetActiveScene().name == "ManoirDeBlacktruveChapelle");
        SansErreur();
    }

    [Fact]
    public void LeWagonSauteUnWagonEnnemiCouteUnCoeurEtLaChuteDansLeVideTue()
    {
        GameObject wagon = null, ennemi = null;
        Scene("MontagneVerteMineCart", SceneBase.TypeScene.MiniJeu, contenu: () =>
        {
            BoiteDialogue();
            wagon = new GameObject("AlexMineCart", typeof(Rigidbody), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(PlayerInput), typeof(JoueurMineCart));
            Moteur.Enfant(wagon, "Camera", typeof(Camera));
            JoueurMineCart joueur = wagon.GetComponent<JoueurMineCart>();
            Moteur.Champ(joueur, "forceSaut", 500f);
            Moteur.Champ(joueur, "reineDesFees", new GameObject("ReineDesFees", typeof(SpriteRenderer)));
            Moteur.Champ(joueur, "explication", Dialogue("..."));
            Moteur.Remplir(joueur);
            // The rails span x -5 to 15 with their top at y -0.5. The void trigger below spans x
            // -30 to 70 at y -10, so leaving the rails ends in a fall onto it.
            Bloc("Rails", "Scene3DSol", new Vector3(5f, -1f, 0f), new Vector3(20f, 1f, 1f), false).AddComponent<MeshRenderer>().gameObject.AddComponent<MineCartPacours>();
            Bloc("Vide", "Scene3DVide", new Vector3(20f, -10f, 0f), new Vector3(100f, 1f, 1f), true);
            // The enemy cart sits at x 9. Its detection child is centred 3 units behind it and is
            // 6 wide, so it covers x 3 to 9, the stretch the player crosses before reaching the
            // enemy.
            ennemi = Bloc("EnnemiMineCart", "EnemyStrong1", new Vector3(9f, 0f, 0f), Vector3.one, false);
            ennemi.AddComponent<Animator>();
            GameObject detection = Moteur.Enfant(ennemi, "Detection", typeof(EnnemiMineCartDetection));
            detection.AddComponent<BoxCollider>().isTrigger = true;
            detection.GetComponent<BoxCollider>().center = new Vector3(-3f, 0f, 0f);
            detection.GetComponent<BoxCollider>().size = new Vector3(6f, 1f, 1f);
            ennemi.AddComponent<EnnemiMineCart>();
        });
        LireDialogue();
        // Once the cart is past x 8 it has met the enemy: the test expects 7 hearts and the enemy
        // moved to below x 6.
        Attendre(() => wagon.transform.position.x > 8f);
        Assert.Equal(7, Alex.Donnees.PointsCoeur);
        Assert.True(ennemi.transform.position.x < 6f);

        // Jumping off the end of the rails: the cart flies, then falls into the void.
        PlayerInput.Declencher("Saut");
        // With forceSaut at 500, the cart must be above y 2 half a second after the jump.
        Moteur.Secondes(0.5f);
        Assert.True(wagon.transform.position.y > 2f);
        // After the hearts reach 0, two reads taken five frames apart must give the same x, so the
        // cart has stopped; Vies must then read 2.
        Attendre(() => Alex.Donnees.PointsCoeur == 0);
        Moteur.Frames(5);
        float x = wagon.transform.position.x;
        Moteur.Frames(5);
        Assert.Equal(x, wagon.transform.position.x);
        Assert.Equal(2, Alex.Donnees.Vies);
        SansErreur();
    }

    [Fact]
    public void DeProfilEn3DLeJoueurAvanceSauteEstToucheEtOuvreLaPause()
    {
        GameObject joueur = null, cc = null;
        Scene("Profil3D", SceneBase.TypeScene.MiniJeu, SceneBase.Monde.Hub, contenu: () =>
        {
            // Two players run side by side. One uses a Rigidbody on a floor topped at y -20.5; the
            // other uses a CharacterController ten units lower on a floor topped at y -31. One
            // walk and one jump therefore exercise both kinds of movement.
            joueur = new GameObject("AlexGameplay2D", typeof(Animator), typeof(Rigidbody), typeof(BoxCollider), typeof(PlayerInput), typeof(JoueurGameplay2DRigidbody3D));
            joueur.transform.position = new Vector3(20f, -20f, 0f);
            Moteur.Champ(joueur.GetComponent<JoueurGameplay2DRigidbody3D>(), "jouable", true);
            Moteur.Champ(joueur.GetComponent<JoueurGameplay2DRigidbody3D>(), "forceSaut", 500f);
            GameObject menu = Moteur.Prefab("MenuPause", typeof(RectTransform), typeof(AudioSource), typeof(MenuPause));
            Moteur.Remplir(menu.GetComponent<MenuPause>());
            Moteur.Champ(joueur.GetComponent<JoueurGameplay2DRigidbody3D>(), "menuPause", menu);
            Moteur.Remplir(joueur.GetComponent<JoueurGameplay2DRigidbody3D>());
            Bloc("Sol", "Scene3DSol", new Vector3(20f, -21f, 0f), new Vector3(20f, 1f, 1f), false);
            // The enemy at x 22 lies only in the Rigidbody player's path. Passing it accounts for
            // the 7 hearts checked after the walk.
            Bloc("Nonoss", "EnemyStrong1", new Vector3(22f, -20f, 0f), Vector3.one, false);

            cc = new GameObject("AlexCC", typeof(Animator), typeof(CharacterController), typeof(PlayerInput), typeof(JoueurGameplay2DCC));
            cc.transform.position = new Vector3(20f, -30f, 0f);
            Moteur.Champ(cc.GetComponent<JoueurGameplay2DCC>(), "etat", JoueurGameplay2DCC.Etat.Jouable);
            Bloc("SolCC", "Scene3DSol", new Vector3(20f, -31.5f, 0f), new Vector3(20f, 1f, 1f), false);
        });
        // 0.3 s of walking must take both players past x 22.
        Marcher(1f, 0.3f);
        Assert.Equal(7, Alex.Donnees.PointsCoeur);
        Assert.True(joueur.transform.position.x > 22f && cc.transform.position.x > 22f);
        PlayerInput.Declencher("Saut");
        Moteur.Secondes(0.4f);
        // 0.4 s after the jump, the players must be above y -18 and y -27, two and three units
        // over their starting heights. A second later the CharacterController player must be back
        // at exactly y -30.
        Assert.True(joueur.transform.position.y > -18f && cc.transform.position.y > -27f);
        Moteur.Secondes(1f);
        Assert.Equal(-30f, cc.transform.position.y);
        // Pause must create a MenuPause and set Time.timeScale to 0.
        PlayerInput.Declencher("Pause");
        Moteur.Frames(2);
        Assert.NotNull(Object.FindFirstObjectByType<MenuPause>());
        Assert.Equal(0f, Time.timeScale);
        SansErreur();
    }

    [Fact]
    public void DaveLanceLeDanceFloorEtAuRetourEnregistreLaMissionAccomplie()
    {
        Dave dave = null;
        // One delegate serves both the first open and the registered chapel scene. Reloading the
        // chapel therefore rebuilds Dave and reassigns dave to the new instance that the later
        // assertions read.
        System.Action chapelle = () =>
        {
            BoiteDialogue();
            dave = Personnage<Dave>(new Vector3(4f, 0f, 0f));
            Moteur.Champ(dave, "premiereRencontre", Question());
            Moteur.Champ(dave, "siAccepter", Dialogue("..."));
            Moteur.Champ(dave, "finDaveDanceFloorFee", Dialogue("..."));
            Moteur.Remplir(dave);
        };
        Moteur.EnregistrerScene("ManoirDeBlacktruveChapelle", () => { Prefabs.Scene("ManoirDeBlacktruveChapelle", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ManoirDeBlacktruve); chapelle(); });
        // The dance floor scene is registered with only its base objects, since the test checks
        // only that accepting Dave's offer loads it.
        Moteur.EnregistrerScene("ManoirDeBlacktruveDaveDanceFloor", () => Prefabs.Scene("ManoirDeBlacktruveDaveDanceFloor", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ManoirDeBlacktruve));
        Scene("ManoirDeBlacktruveChapelle", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: chapelle);
        // Alex walks up to Dave at x 4, presses Action, clicks the first choice and reads the
        // follow-up dialogue.
        Marcher(1f, 0.5f);
        PlayerInput.Declencher("Action");
        Attendre(() => Prefabs.Clic("Choix1"));
        LireDialogue();
        Attendre(() => SceneManager.GetActiveScene().name == "ManoirDeBlacktruveDaveDanceFloor");
        Assert.True(Mondes.ManoirDeBlacktruve().DaveDanceFloor);
        Assert.Contains("\"daveDejaParle\": true", Sauvegarde("MondesData0.json"));

        // Returning to the chapel with DaveDanceFloor set is expected to clear that flag, save
        // daveDanceFloorAccompli, place the fairy at (-2, 22) and unblock Alex.
        SceneManager.LoadScene("ManoirDeBlacktruveChapelle");
        Moteur.Secondes(1f);
        LireDialogue();
        Moteur.Frames(3);
        string sauvegarde = Sauvegarde("MondesData0.json");
        Assert.Contains("\"daveDanceFloor\": false", sauvegarde);
        Assert.Contains("\"daveDanceFloorAccompli\": true", sauvegarde);
        Assert.Equal(new Vector3(-2f, 22f, 0f), Moteur.Lire<GameObject>(dave, "fee").transform.position);
        Assert.False(Alex.Blocage);
        SansErreur();
    }

    [Fact]
    public void DaveDonneLeGateauEtSonApparitionAuMemeEndroitQuandLaFeeEstDejaSauvee()
    {
        // World state is edited on the GameManager prefab before the scene opens: the dance floor
        // is both finished and flagged, and fairy 4 is already counted.
        ManoirDeBlacktruve manoir = Moteur.Lire<Mondes>(Prefabs.GameManager.GetComponent<GameManager>(), "mondes").ManoirDeBlacktruve();
        manoir.DaveDanceFloorAccompli = true;
        manoir.DaveDanceFloor = true;
        manoir.CompteFee(4);
        Scene("ManoirDeBlacktruveChapelle", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            BoiteDialogue();
            GameObject fee = new GameObject("Fee", typeof(Animator), typeof(BoxCollider2D), typeof(Fee));
            Moteur.Enfant(fee, "Eclat", typeof(Light2D));
            Moteur.Champ(fee.GetComponent<Fee>(), "idFee", 4);
            Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
            Moteur.Remplir(fee.GetComponent<Fee>());
            Personnage<Dave>(new Vector3(4f, 0f, 0f), ("fee", fee), ("finDaveDanceFloorGateau", Dialogue("...")));
        });
        LireDialogue();
        Moteur.Frames(3);

        // With fairy 4 already saved, the cake and the appearance effect are expected at the
        // fairy's place, (-2, 22), and the dance floor flag must be cleared in the save.
        Assert.Equal(new Vector3(-2f, 22f, 0f), GameObject.Find("gateauP1(Clone)").transform.position);
        Assert.Equal(new Vector3(-2f, 22f, 0f), GameObject.Find("apparitionFee(Clone)").transform.position);
        Assert.Contains("\"daveDanceFloor\": false", Sauvegarde("MondesData0.json"));
        SansErreur();
    }
}
