/*
 * Tests the dialogue box: text typed in over frames, faces, missing keys, two-answer choices, and
 * talking to characters. ParleA walks Alex up to a character and presses Action, and Texte reads
 * the box's "Contenu" text. The later tests check what a conversation changes: a quest reward
 * placed and saved, and a learned skill saved while its teacher disappears, including after the
 * scene is reloaded.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class DialoguesTests : Jeu
{
    /// <summary>Alex walks right up to a character (his interaction zone in its trigger), then presses Action.</summary>
    private static void ParleA()
    {
        Input.DefinirAxe("Horizontal", 1f);
        // Twenty-five frames of walking right bring Alex from the start up to a character placed
        // at x = 4.
        Moteur.Frames(25);
        Input.DefinirAxe("Horizontal", 0f);
        PlayerInput.Declencher("Action");
        Moteur.Secondes(1f);
    }

    /// <summary>
    /// Reads the text object named "Contenu" by name, so it fails if that object is inactive.
    /// </summary>
    private static string Texte { get { return GameObject.Find("Contenu").GetComponent<TMP_Text>().text; } }

    [Fact]
    public void TroisLignesSeSuiventEtLaDerniereLibereAlex()
    {
        GestionDialogues boite = null;
        Scene("Test", contenu: () => boite = BoiteDialogue());
        ProjectDreamDialogues dialogue = Dialogue("Bonjour Alex !", "Les fees ont disparu.");
        // Three keys are given for two texts; "Absente" has no entry, and its face slot is null.
        dialogue.cle = new[] { "Ligne0", "Ligne1", "Absente" };
        dialogue.face = new[] { dialogue.face[0], dialogue.face[1], null };

        boite.DemarreDialogue(dialogue);
        // Right after the start only "Bonjo", five characters, is shown; five more frames show the
        // whole 14-character line.
        Assert.Equal("Bonjo", Texte);
        Moteur.Frames(5);
        Assert.Equal("Bonjour Alex !", Texte);
        Assert.Same(dialogue.face[0], Moteur.Lire<Image>(boite, "face").sprite);
        Assert.True(Alex.Blocage);
        // Clic returns false for Choix1 because a dialogue without choices offers no answer
        // buttons.
        Assert.False(Prefabs.Clic("Choix1"));

        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(5);
        Assert.Equal("Les fees ont disparu.", Texte);
        Assert.True(Prefabs.Clic("Suivant"));
        // Fifteen frames are left here, enough to type in the longer fallback text.
        Moteur.Frames(15);
        // A key with no entry shows the localization system's "No translation found" message
        // instead of a line.
        Assert.Equal("No translation found for 'Absente' in Dialogues", Texte);
        Assert.True(Alex.Blocage);

        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(2);
        Assert.False(boite.RetourneLecture());
        Assert.False(Alex.Blocage);
        // Closing the box leaves its Animator in the BoiteDialogueFermeture state.
        Assert.Equal("BoiteDialogueFermeture", Moteur.Lire<string>(boite.GetComponent<Animator>(), "etat"));
        SansErreur();
    }

    [Fact]
    public void LeChoixDeuxEstEnregistreEtFermeLePanneau()
    {
        GestionDialogues boite = null;
        Scene("Test", contenu: () => boite = BoiteDialogue());
        // The first string is the question and the other two are the answers, looked up through
        // the keys Ligne1 and Ligne2.
        ProjectDreamDialogues dialogue = Dialogue("On y va ?", "Oui", "Non");
        dialogue.choixActif = true;
        dialogue.intitules = new[] { "Ligne1", "Ligne2" };
        dialogue.cle = new[] { "Ligne0" };

        boite.DemarreDialogue(dialogue);
        Moteur.Frames(3);
        // While the choices are up, the Suivant button cannot be clicked.
        Assert.False(Prefabs.Clic("Suivant"));
        Assert.Equal("Non", GameObject.Find("Choix2").GetComponent<TMP_Text>().text);
        Assert.True(Prefabs.Clic("Choix2"));
        Moteur.Frames(2);

        // The result is the answer's 1-based number, so clicking Choix2 gives 2.
        Assert.Equal(2, Choix.instance.RetourneResultat());
        Assert.False(Choix.instance.gameObject.activeSelf);
        Assert.False(boite.RetourneLecture());
        Assert.False(Alex.Blocage);
        SansErreur();
    }

    [Fact]
    public void UnPersonnageParleSurActionSeulementSiLaZoneDAlexEstDansSonTrigger()
    {
        Scene("Test", contenu: () => { BoiteDialogue(); Personnage<SimplePNJ>(new Vector3(4f, 0f), ("dialogue", Dialogue("Salut Alex !"))); });
        // Pressing Action before walking up must not start any dialogue.
        PlayerInput.Declencher("Action");
        Moteur.Secondes(1f);
        Assert.False(GestionDialogues.instance.RetourneLecture());

        ParleA();
        Assert.Equal("Salut Alex !", Texte);
        Assert.True(Alex.Blocage);
        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(3);
        Assert.False(Alex.Blocage);
        SansErreur();
    }

    [Fact]
    public void JeanDidierDonneLaFeeUneFoisLesLivresTrouves()
    {
        // The manor data is changed before the scene loads: the quest is active with 4 books
        // found.
        ManoirDeBlacktruve manoir = Moteur.Lire<Mondes>(Prefabs.GameManager.GetComponent<GameManager>(), "mondes").ManoirDeBlacktruve();
        manoir.QueteCollectablesLocaux = true;
        manoir.NbCollectablesLocaux = 4;
        JeanDidier jean = null;
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            BoiteDialogue();
            jean = Personnage<JeanDidier>(new Vector3(4f, 0f), ("dialogueTousLivres", Dialogue("Tous mes livres !")));
        });
        ParleA();
        Assert.Equal("Tous mes livres !", Texte);
        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(3);

        // The saved world file is parsed back to check that the quest is recorded as finished.
        Assert.True(JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json")).ManoirDeBlacktruve().QueteCollectablesLocauxFinie);
        // The fairy held by JeanDidier must end at (69, 36).
        Assert.Equal(new Vector3(69f, 36f, 0f), Moteur.Lire<GameObject>(jean, "fee").transform.position);
        Assert.False(Alex.Blocage);
        SansErreur();
    }

    [Fact]
    public void LeMaitreDeLaChargeAuSolLApprendSauveEtDisparait()
    {
        // The same scene content is both registered for the later reload and passed to Scene, so
        // the reload builds the master again.
        System.Action contenu = () =>
        {
            BoiteDialogue();
            ApprentissageChargeSol maitre = Personnage<ApprentissageChargeSol>(new Vector3(4f, 0f), ("dialogue", Dialogue("Frappe le sol !")));
            // The master's parent field gets its own parent object, which must vanish after the
            // lesson.
            Moteur.Champ(maitre, "parent", maitre.transform.parent.gameObject);
        };
        Moteur.EnregistrerScene("Test", () => { Prefabs.Scene("Test", SceneBase.TypeScene.Gameplay); contenu(); });
        Scene("Test", contenu: contenu);
        Alex.GetComponentInChildren<SpriteRenderer>().sortingOrder = 5; // up high, where the lesson once ran twice
        ParleA();
        Assert.Equal("Frappe le sol !", Texte);
        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Secondes(1f);

        Assert.True(Alex.Donnees.ChargeSolApprise);
        Assert.Contains("\"chargeSolApprise\": true", Sauvegarde("AlexData0.json"));
        // No ApprentissageChargeSol may remain after the lesson.
        Assert.Empty(Object.FindObjectsOfType<ApprentissageChargeSol>());
        Assert.False(Alex.Blocage);

        SceneManager.LoadScene("Test");
        Moteur.Frames(2);
        // Even after a rebuild, the master must not remain once the skill is learned and saved.
        Assert.Empty(Object.FindObjectsOfType<ApprentissageChargeSol>());
        SansErreur();
    }
}
