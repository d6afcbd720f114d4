/*
 * Runs character quests from start to finish: the fairy queen's tutorial, Punkghost's
 * hide-and-seek, Monsieur Martin's dive, the volcano escape and its fake fairy, plus a sweets bag.
 * Scenes are opened through Ouvrir, which registers a builder, so a later LoadScene rebuilds the
 * same characters and reassigns the captured locals; reload checks therefore look at the rebuilt
 * objects. Earlier progress is set on Depart before a scene opens, and results are read back from
 * the save file through Sauve.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

// Characters' quests no other test runs (tutorial, ghost, dive, volcano) and the sweets bag.
public class PersonnagesTests : Jeu
{
    /// <summary>
    /// Returns n placeholder dialogues. Callers overwrite entry 0 with a Question when the first
    /// exchange offers a choice.
    /// </summary>
    private static ProjectDreamDialogues[] Dialogues(int n) { return Enumerable.Range(0, n).Select(i => Dialogue("...")).ToArray(); }

    /// <summary>
    /// Each read creates a new three-second clip.
    /// </summary>
    private static AudioClip Jingle { get { return AudioClip.Creer("Jingle", 3f); } }

    /// <summary>
    /// Finds the jingle by its clone name, so any check that uses it needs a jingle to have been
    /// instantiated first.
    /// </summary>
    private static bool JingleJoue { get { return GameObject.Find("Jingle(Clone)").GetComponent<AudioSource>().isPlaying; } }

    /// <summary>
    /// Parsing MondesData0.json, instead of reading live state, shows the values were written to
    /// the save.
    /// </summary>
    private Mondes Sauve { get { return JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json")); } }

    /// <summary>
    /// The GameManager prefab's in-memory worlds, edited before a scene opens to set earlier
    /// progress.
    /// </summary>
    private static Mondes Depart { get { return Moteur.Lire<Mondes>(Prefabs.GameManager.GetComponent<GameManager>(), "mondes"); } }

    /// <summary>Alex steps up to the left of that place, facing right, and presses Action.</summary>
    private static void Vers(Vector3 position)
    {
        // Alex is placed two units to the left, then walks right for 0.1 s so that he faces the
        // place; two frames pass before Action is pressed.
        Alex.transform.position = position - new Vector3(2f, 0f);
        Marcher(1f, 0.1f);
        Moteur.Frames(2);
        PlayerInput.Declencher("Action");
    }

    /// <summary>
    /// Keeps trying to click the button named Choix plus n until the click succeeds.
    /// </summary>
    private static void Repondre(int n) { Attendre(() => Prefabs.Clic("Choix" + n)); }

    /// <summary>Registers a scene with its dialogue box, and opens it unless told not to.</summary>
    private static void Ouvrir(string nom, SceneBase.Monde monde, Action contenu, bool ouvrir = true)
    {
        Action tout = () => { BoiteDialogue(); contenu(); };
        Moteur.EnregistrerScene(nom, () => { Prefabs.Scene(nom, SceneBase.TypeScene.Gameplay, monde); tout(); });
        // With ouvrir set to false, the scene is only registered, to be reached later through a
        // transition or LoadScene.
        if (ouvrir) Scene(nom, monde: monde, contenu: tout);
    }

    [Fact]
    public void LesQuatreEtapesDuTutorielFinissentParTutoFiniSauveEtLaPorteDuSanctuaireOuverte()
    {
        ReineDesFeesTutoriel reine = null;
        GameObject porte = null, rendu = null;
        ChangeurScene versSanctuaire = null;
        Ouvrir("Tutoriel", SceneBase.Monde.MontagneVerte, () =>
        {
            porte = new GameObject("PorteSanctuaire", typeof(BoxCollider2D));
            porte.transform.position = new Vector3(1.5f, 23f);
            rendu = Moteur.Enfant(porte, "Rendu", typeof(SpriteRenderer));
            versSanctuaire = new GameObject("VersSanctuaire", typeof(ChangeurScene)).GetComponent<ChangeurScene>();
            versSanctuaire.enabled = false;
            GameObject zonion = Moteur.Prefab("Zonion", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(ZonionSPC));
            Moteur.Remplir(zonion.GetComponent<ZonionSPC>());
            ProjectDreamDialogues[] dialogues = Dialogues(8);
            dialogues[0] = Question();
            // Her trigger is automatic, so the question in dialogues[0] comes up as soon as the
            // scene opens, and Repondre(1) answers it with the first choice.
            reine = Personnage<ReineDesFeesTutoriel>(new Vector3(0f, -3f), ("declenchement", ConstructeurPNJ.TypeDeclenchement.Automatique),
                ("dialogue", dialogues), ("ennemis", zonion), ("porteSanctuaire", porte), ("porteSanctuaireRendu", rendu),
                ("colliderPorte", porte.GetComponent<BoxCollider2D>()), ("versSanctuaire", versSanctuaire));
            Moteur.Champ(reine, "parent", reine.transform.parent.gameObject);
        });
        Repondre(1);
        LireDialogue();
        Moteur.Secondes(1.5f);
        // Jump, fight, then the zonions still to beat: each stage moves her to the next one's place.
        foreach (Vector3 position in new[] { new Vector3(20f, 11f), new Vector3(-9.5f, 23f), new Vector3(1.5f, 4f) })
        {
            Assert.False(Alex.Blocage);
            Assert.Equal(position, reine.transform.parent.position);
            // Vers walks Alex to each place the queen has moved to, and then that stage's dialogue
            // is read.
            Vers(position);
            LireDialogue();
            Moteur.Secondes(1.5f);
        }
        // Three Zonions exist at this point. They are destroyed directly before Alex talks to her
        // at (1.5, 4) for the last stage.
        ZonionSPC[] zonions = UnityEngine.Object.FindObjectsOfType<ZonionSPC>();
        Assert.Equal(3, zonions.Length);
        foreach (ZonionSPC zonion in zonions) UnityEngine.Object.Destroy(zonion.gameObject);
        Vers(new Vector3(1.5f, 4f));
        LireDialogue();
        Moteur.Secondes(10f);

        // After the last stage, the queen and the door sprite must be gone, the door collider
        // disabled and the changer to the sanctuary enabled.
        Assert.True(reine == null && rendu == null);
        Assert.False(porte.GetComponent<BoxCollider2D>().enabled);
        Assert.True(versSanctuaire.enabled);
        Assert.True(Sauve.TutoFini);
        Assert.False(Alex.Blocage);
        SansErreur();
    }

    [Fact]
    public void UnSacDeBonbonsCompteDixEtUnBonbonDejaPrisDisparaitAuChargement()
    {
        // Sweet 7 is marked as collected before loading, so the plain sweet with id 7 is expected
        // to be gone on load, while the bag with id 3 stays.
        Depart.MontagneVerte().CompteBonbon(7);
        Bonbon[] bonbons = new Bonbon[2];
        Scene("Test", contenu: () =>
        {
            foreach (var (i, tag) in new[] { (0, "BonbonsSac"), (1, "Bonbon") })
            {
                GameObject go = new GameObject(tag, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bonbon));
                go.tag = tag;
                // i = 0 places the bag at x 3 with id 3, to Alex's right; i = 1 places the plain
                // sweet at x -6 with id 7.
                go.transform.position = new Vector3(3f - 9f * i, 0f);
                go.GetComponent<BoxCollider2D>().isTrigger = true;
                Moteur.Champ(go.GetComponent<Bonbon>(), "idBonbon", 3 + 4 * i);
                Moteur.Remplir(bonbons[i] = go.GetComponent<Bonbon>());
            }
        });
        Assert.True(bonbons[1] == null);
        // Walking right reaches the bag. The save must then hold 10 sweets and mark id 3 as taken.
        Marcher(1f, 0.5f);

        Assert.True(bonbons[0] == null);
        Assert.Equal(10, Sauve.MontagneVerte().NbBonbon);
        Assert.True(Sauve.MontagneVerte().VerificationBonbon(3));
        SansErreur();
    }

    [Fact]
    public void PunkghostTrouveQuatreFoisPlaceLaFeeQuiRestePlaceeAuRechargement()
    {
        // Fairy 4 of another world already taken: the ghost reads its own world's.
        Depart.ArchipelPacifique().CompteFee(4);
        Punkghost punk = null;
        GameObject fee = null;
        Ouvrir("Manoir", SceneBase.Monde.ManoirDeBlacktruve, () =>
        {
            fee = new GameObject("Fee", typeof(Animator), typeof(BoxCollider2D), typeof(Fee));
            fee.transform.position = new Vector3(-30f, -30f);
            Moteur.Enfant(fee, "Eclat", typeof(Light2D));
            Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
            Moteur.Champ(fee.GetComponent<Fee>(), "idFee", 4);
            Moteur.Remplir(fee.GetComponent<Fee>());
            ProjectDreamDialogues[] premiers = Dialogues(4);
            premiers[0] = Question();
            punk = Personnage<Punkghost>(new Vector3(4f, 0f), ("premiersDialogues", premiers), ("diaolguesDurantLeJeu", Dialogues(4)),
                ("fee", fee), ("positionFee", new Vector3(10f, -5f)), ("jingleFee", Jingle));
            Moteur.Champ(punk, "parent", punk.transform.parent.gameObject);
            // PunkghostAnimation goes on the parent, which is the object that fin sends its
            // message to.
            Moteur.Remplir(punk.transform.parent.gameObject.AddComponent<PunkghostAnimation>());
        });
        // The ghost's animation event at the end of each appear/disappear animation.
        Action fin = () => { Moteur.Frames(3); punk.transform.parent.SendMessage("ActiveAnimationFinie"); Moteur.Frames(5); };
        // Choice 2 of the first question starts the game, after which PunkghostDejaParle must be
        // saved.
        Vers(punk.transform.position);
        Repondre(2);
        LireDialogue();
        fin();
        Assert.True(Sauve.ManoirDeBlacktruve().PunkghostDejaParle);
        // Each of the four rounds finds him, ends one animation, reads his line and ends the next
        // animation.
        for (int cachette = 0; cachette < 4; cachette++)
        {
            Assert.False(Alex.Blocage);
            Vers(punk.transform.position);
            fin();
            LireDialogue();
            fin();
        }
        // After the fourth find, the fairy sits at positionFee (10, -5) with the jingle playing,
        // and the ghost's parent is inactive eight seconds later.
        Assert.Equal(new Vector3(10f, -5f), fee.transform.position);
        Assert.True(JingleJoue);
        Assert.True(Sauve.ManoirDeBlacktruve().PunkghostFini);
        Moteur.Secondes(8f);
        Assert.False(punk.transform.parent.gameObject.activeSelf);

        // The reload rebuilds the fairy and the ghost into the same locals: the new fairy must
        // already be at (10, -5), and the new ghost must be gone.
        SceneManager.LoadScene("Manoir");
        Moteur.Frames(3);
        Assert.Equal(new Vector3(10f, -5f), fee.transform.position);
        Assert.True(punk == null);
        SansErreur();
    }

    [Fact]
    public void MonsieurMartinEnvoiePlongerEtRecompenseAuRetourParRemonter()
    {
        MonsieurMartin martin = null;
        Ouvrir("ArchipelPacifiqueMaisons", SceneBase.Monde.ArchipelPacifique, () => martin = Personnage<MonsieurMartin>(new Vector3(4f, 0f),
            ("premiereRencontre", Question()), ("siAccepter", Dialogue("...")), ("finMission", Dialogues(7)), ("jingleFee", Jingle)));
        Moteur.EnregistrerScene("ArchipelPacifiqueFondsMarins", () =>
        {
            Prefabs.Scene("ArchipelPacifiqueFondsMarins", SceneBase.TypeScene.MiniJeu, SceneBase.Monde.ArchipelPacifique);
            BoiteDialogue();
            GameObject joueur = new GameObject("AlexScaphandre", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(JoueurScaphandre));
            joueur.transform.position = new Vector3(20f, -20f, 0f);
            Moteur.Enfant(joueur, "Sprite", typeof(Animator));
            Moteur.Enfant(joueur, "Canvas", typeof(Canvas));
            GameObject droite = Moteur.Enfant(joueur, "InteractionDroite", typeof(BoxCollider2D));
            droite.tag = "Interaction";
            droite.GetComponent<BoxCollider2D>().isTrigger = true;
            droite.transform.localPosition = new Vector3(0.75f, 0f);
            GameObject hud = Moteur.Prefab("SubstitutHUD", typeof(RectTransform), typeof(SubstitutHUD));
            Moteur.Remplir(hud.GetComponent<SubstitutHUD>());
            JoueurScaphandre scaphandre = joueur.GetComponent<JoueurScaphandre>();
            Moteur.Champ(scaphandre, "substitutHud", hud);
            Moteur.Champ(scaphandre, "interactionDroite", droite);
            Moteur.Champ(scaphandre, "explication", Dialogue("..."));
            Moteur.Remplir(scaphandre);
            // Five chests at x 22 to 26 lie between the diver at x 20 and Remonter at x 30.
            for (int i = 0; i < 5; i++) new GameObject("Coffre", typeof(BoxCollider2D)).transform.position = new Vector3(22f + i, -20f);
            Personnage<Remonter>(new Vector3(30f, -20f), ("dialogueRemonter", Question()));
        });
        // Choice 2 accepts the dive, and three seconds later the dive scene must be active.
        Vers(martin.transform.position);
        Repondre(2);
        LireDialogue();
        Moteur.Secondes(3f);
        Assert.Equal("ArchipelPacifiqueFondsMarins", SceneManager.GetActiveScene().name);
        LireDialogue();
        // Horizontal is held while Repondre waits for Remonter's choice, so the diver swims right
        // until Remonter can be reached; the axis is released before the climb back.
        Input.DefinirAxe("Horizontal", 1f);
        Repondre(2);
        Input.DefinirAxe("Horizontal", 0f);
        Moteur.Secondes(3f);
        // Climbing back must stop the timer and return to the houses. There, the closing dialogue
        // is expected to place the fairy at (39.5, 5), play the jingle, record the mission and
        // reset both the dive flag and the treasure count.
        Assert.False(ProjectDreamGeneral.ChronoRetourneActivation());
        Assert.Equal("ArchipelPacifiqueMaisons", SceneManager.GetActiveScene().name);
        LireDialogue();
        Moteur.Frames(3);

        Assert.Equal(new Vector3(39.5f, 5f), Moteur.Lire<GameObject>(martin, "fee").transform.position);
        Assert.True(JingleJoue);
        ArchipelPacifique sauve = Sauve.ArchipelPacifique();
        Assert.True(sauve.MonsieurMartinMissionReussie && !sauve.PlongeeSousMarine && sauve.TresorsRecuperes == 0);
        SansErreur();
    }

    [Fact]
    public void MonsieurMartinDonneLeGateauEtSonApparitionAuMemeEndroitQuandLaFeeEstDejaSauvee()
    {
        // Earlier state: the mission is done, the dive is still flagged with all 5 treasures, and
        // fairy 2 is already counted.
        ArchipelPacifique archipel = Depart.ArchipelPacifique();
        archipel.MonsieurMartinMissionReussie = true;
        archipel.PlongeeSousMarine = true;
        archipel.TresorsRecuperes = 5;
        archipel.CompteFee(2);
        Ouvrir("ArchipelPacifiqueMaisons", SceneBase.Monde.ArchipelPacifique, () =>
        {
            GameObject fee = new GameObject("Fee", typeof(Animator), typeof(BoxCollider2D), typeof(Fee));
            Moteur.Enfant(fee, "Eclat", typeof(Light2D));
            Moteur.Champ(fee.GetComponent<Fee>(), "idFee", 2);
            Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
            Moteur.Remplir(fee.GetComponent<Fee>());
            Personnage<MonsieurMartin>(new Vector3(4f, 0f), ("fee", fee), ("finMission", Dialogues(7)));
        });
        LireDialogue();
        Moteur.Frames(3);

        // With fairy 2 already saved, the cake and its appearance effect go where the fairy would
        // appear, and the dive flag must be cleared.
        Assert.Equal(new Vector3(39.5f, 5f), GameObject.Find("gateauP1(Clone)").transform.position);
        Assert.Equal(new Vector3(39.5f, 5f), GameObject.Find("apparitionFee(Clone)").transform.position);
        Assert.False(Sauve.ArchipelPacifique().PlongeeSousMarine);
        SansErreur();
    }

    [Fact]
    public void UneFuiteReussieSansLaFeeSauveeLaPlaceSansBloquerAlex()
    {
        // Both escape flags are set before the summit opens, while the volcano fairy is still
        // unsaved.
        Depart.ArchipelPacifique().FuiteVolcanTrosho = true;
        Depart.ArchipelPacifique().FuiteVolcanTroshoReussie = true;
        FuiteDuVolcan fuite = null;
        Ouvrir("Sommet", SceneBase.Monde.ArchipelPacifique, () => fuite = Personnage<FuiteDuVolcan>(new Vector3(0f, 80f), ("dialogue", Dialogue("...")), ("jingleFee", Jingle)));

        // The FuiteDuVolcan component must be gone while its object stays at (-9.5, 84). Alex
        // stays free, and the volcano fairy is still not saved.
        Assert.True(fuite == null);
        Assert.Equal(new Vector3(-9.5f, 84f), GameObject.Find("FuiteDuVolcan").transform.position);
        Assert.False(Alex.Blocage);
        Assert.False(Mondes.ArchipelPacifique().FeeVolcanSauvee);
        SansErreur();
    }

    [Fact]
    public void LaFausseFeeLanceLaFuiteDuVolcanEtLaVraieEstSauveeAuChargementSuivantPuisLaFuiteNeRevientPlus()
    {
        GameObject volcan = null, factice = null;
        Ouvrir("Volcan", SceneBase.Monde.ArchipelPacifique, () =>
        {
            volcan = new GameObject("Volcan", typeof(VolcanQuiPeteUneDurite));
            Moteur.Remplir(volcan.GetComponent<VolcanQuiPeteUneDurite>());
            volcan.SetActive(false);
            factice = Personnage<FeeFactice>(new Vector3(4f, 0f), ("dialogue", Dialogues(2)), ("volcanPeteUneDurite", volcan.GetComponent<VolcanQuiPeteUneDurite>())).transform.parent.gameObject;
        });
        FuiteDuVolcan fuite = null;
        // Sommet is only registered here, to be loaded after the fake fairy starts the escape.
        Ouvrir("Sommet", SceneBase.Monde.ArchipelPacifique, () => fuite = Personnage<FuiteDuVolcan>(new Vector3(0f, 80f), ("dialogue", Dialogue("...")), ("jingleFee", Jingle)), false);
        // Walking to the fake fairy and reading her two dialogues must activate the volcano,
        // remove her and start a 45-second timer.
        Marcher(1f, 0.5f);
        LireDialogue();
        LireDialogue();
        Moteur.Frames(3);
        Assert.True(factice == null);
        Assert.True(volcan.activeSelf);
        Assert.Equal(45, ProjectDreamGeneral.ChronoRetourneTemps());

        // Arriving at the summit blocks Alex with the escape at (-9.5, 84). Its dialogue then
        // plays the jingle, saves both flags and frees Alex, and the escape component is gone
        // eleven seconds later.
        SceneManager.LoadScene("Sommet");
        Moteur.Frames(3);
        Assert.True(Alex.Blocage);
        Assert.Equal(new Vector3(-9.5f, 84f), fuite.transform.position);
        LireDialogue();
        Moteur.Frames(3);
        Assert.True(JingleJoue);
        ArchipelPacifique sauve = Sauve.ArchipelPacifique();
        Assert.True(sauve.FeeVolcanSauvee && sauve.FuiteVolcanTroshoReussie);
        Assert.False(Alex.Blocage);
        Moteur.Secondes(11f);
        Assert.True(fuite == null);

        // On later loads, the rebuilt fake fairy is already gone, and the rebuilt escape component
        // is gone while its object stays placed.
        SceneManager.LoadScene("Volcan");
        Moteur.Secondes(1f);
        Assert.True(factice == null);
        SceneManager.LoadScene("Sommet");
        Moteur.Frames(3);
        Assert.True(fuite == null);
        Assert.Equal(new Vector3(-9.5f, 84f), GameObject.Find("FuiteDuVolcan").transform.position);
        SansErreur();
    }
}
