// The tests' shared part: a fresh engine and save folder for each test, and the objects that every
// scene holds (through the example's prefabs and scene objects).
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Jeu : IDisposable
{
    protected readonly string dossier = Path.Combine(Path.GetTempPath(), "ProjectDreamTests", Guid.NewGuid().ToString("N"));

    protected Jeu()
    {
        Environment.SetEnvironmentVariable("PROJECTDREAM_DONNEES", dossier);
        Moteur.Reinitialiser();
        Prefabs.Preparer();
        // A new run of the game: no jingle left playing from another test.
        ProjectDreamGeneral.JingleEnCours = false;
    }

    public void Dispose()
    {
        Moteur.Reinitialiser();
        if (Directory.Exists(dossier)) Directory.Delete(dossier, true);
    }

    /// <summary>Builds a scene as the game holds it (GeneralScene, Gameplay, Ambiance, with Alex, the HUD and the
    /// GameManager instantiated where missing), plus what the test adds, then runs frames until its opening fade
    /// has freed Alex.</summary>
    protected static SceneBase Scene(string nom, SceneBase.TypeScene type = SceneBase.TypeScene.Gameplay,
        SceneBase.Monde monde = SceneBase.Monde.MontagneVerte, int numero = 0, Action contenu = null)
    {
        SceneBase scene = null;
        Moteur.Construire(nom, () => { scene = Prefabs.Scene(nom, type, monde, numero); contenu?.Invoke(); });
        Moteur.Secondes(1.5f);
        return scene;
    }

    protected static PlayerBehavior Alex { get { return ProjectDreamGeneral.Alex(); } }
    protected static Mondes Mondes { get { return ProjectDreamGeneral.GameManager().RetourneMondes; } }

    protected string Sauvegarde(string fichier) { return File.ReadAllText(Path.Combine(dossier, "Saves", fichier)); }

    /// <summary>The dialogue box as a scene holds it: the text first, the next button "Suivant" (selected first) and
    /// the two-choice panel (their onClick persistent calls as the inspector sets them), hidden until the box shows
    /// them, and the EventSystem.</summary>
    protected static GestionDialogues BoiteDialogue()
    {
        GameObject boite = new GameObject("BoiteDialogue", typeof(RectTransform), typeof(Animator), typeof(GestionDialogues));
        GestionDialogues gestion = boite.GetComponent<GestionDialogues>();
        Moteur.Enfant(boite, "Contenu", typeof(RectTransform), typeof(TextMeshProUGUI));
        GameObject suivant = Bouton(boite, "Suivant", gestion, "VerificationMessage");
        GameObject panneau = Moteur.Enfant(boite, "ChoixCanvas", typeof(RectTransform), typeof(Choix));
        Choix choix = panneau.GetComponent<Choix>();
        GameObject[] intitules = { Bouton(panneau, "Choix1", choix, "Choix1"), Bouton(panneau, "Choix2", choix, "Choix2") };
        foreach (GameObject intitule in intitules) intitule.GetComponent<Button>().onClick.AjouterAppelPersistant(gestion, "VerificationMessage");
        EventSystem eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
        eventSystem.firstSelectedGameObject = suivant;
        Moteur.Champ(choix, "choix", intitules);
        Moteur.Champ(gestion, "choix", intitules);
        Moteur.Champ(gestion, "nextBoutton", suivant);
        Moteur.Champ(gestion, "choixCanvas", panneau);
        Moteur.Champ(gestion, "eventSystem", eventSystem);
        Moteur.Champ(choix, "sonsInterfaces", Moteur.Enfant(panneau, "Sons", typeof(SonsSysteme)).GetComponent<SonsSysteme>());
        Moteur.Remplir(choix);
        Moteur.Remplir(gestion);
        suivant.SetActive(false);
        panneau.SetActive(false);
        return gestion;
    }

    private static GameObject Bouton(GameObject parent, string nom, UnityEngine.Object cible, string methode)
    {
        GameObject bouton = Moteur.Enfant(parent, nom, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
        bouton.GetComponent<Button>().onClick.AjouterAppelPersistant(cible, methode);
        return bouton;
    }

    /// <summary>A dialogue as the inspector fills one, its lines put into the string table "Dialogues".</summary>
    protected static ProjectDreamDialogues Dialogue(params string[] lignes)
    {
        ProjectDreamDialogues dialogue = new ProjectDreamDialogues { table = "Dialogues", cle = new string[lignes.Length], face = new Sprite[lignes.Length], intitules = new string[0] };
        for (int i = 0; i < lignes.Length; i++)
        {
            dialogue.cle[i] = "Ligne" + i;
            dialogue.face[i] = new Sprite { name = "Visage" + i };
            LocalizationSettings.StringDatabase.DefinirEntree("Dialogues", dialogue.cle[i], lignes[i]);
        }
        return dialogue;
    }

    /// <summary>Dialogues with no line, where a fight only needs its dialogues to run through.</summary>
    protected static ProjectDreamDialogues[] DialoguesVides(int n)
    {
        ProjectDreamDialogues[] dialogues = new ProjectDreamDialogues[n];
        for (int i = 0; i < n; i++) dialogues[i] = new ProjectDreamDialogues { table = "dialogues", cle = new string[0], face = new Sprite[0], intitules = new string[0] };
        return dialogues;
    }

    /// <summary>A question as the inspector fills one: a line, then the two choices' labels.</summary>
    protected static ProjectDreamDialogues Question()
    {
        ProjectDreamDialogues question = Dialogue("?", "1", "2");
        question.choixActif = true;
        question.intitules = new[] { "Ligne1", "Ligne2" };
        question.cle = new[] { "Ligne0" };
        return question;
    }

    /// <summary>A character as a scene holds it: its body (sprite, animator), the talk zone under it (a trigger, its
    /// own PlayerInput, the script) whose first sprite is the talk prompt.</summary>
    protected static T Personnage<T>(Vector3 position, params (string champ, object valeur)[] champs) where T : ConstructeurPNJ
    {
        GameObject corps = new GameObject(typeof(T).Name, typeof(SpriteRenderer), typeof(Animator));
        corps.transform.position = position;
        GameObject zone = Moteur.Enfant(corps, "Zone", typeof(BoxCollider2D), typeof(PlayerInput), typeof(T));
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        zone.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        Moteur.Enfant(zone, "DialoguePossible", typeof(SpriteRenderer), typeof(Animation));
        T pnj = zone.GetComponent<T>();
        foreach (var (champ, valeur) in champs) Moteur.Champ(pnj, champ, valeur);
        Moteur.Remplir(pnj);
        return pnj;
    }

    /// <summary>Alex jumps and hits in the air (the ground charge, once learnt), then lands (the jump's animation event).</summary>
    protected static void ChargeSol()
    {
        Alex.Donnees.ChargeSolApprise = true;
        PlayerInput.Declencher("Saut");
        Moteur.Frames(1);
        PlayerInput.Declencher("Frappe");
        Moteur.Frames(15);
        ProjectDreamGeneral.AnimatorAlex().SendMessage("RetourSol");
    }

    /// <summary>Waits for the dialogue's line to be shown, then clicks its next button, as a player would.</summary>
    protected static void LireDialogue()
    {
        Attendre(() => Prefabs.Clic("Suivant"));
    }

    /// <summary>Runs frames until the condition holds (a minute at most).</summary>
    protected static void Attendre(Func<bool> condition)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 3000, "condition jamais remplie");
            Moteur.Frames(1);
        }
    }

    /// <summary>Holds the Horizontal axis for that long, then lets it go.</summary>
    protected static void Marcher(float axe, float secondes)
    {
        Input.DefinirAxe("Horizontal", axe);
        Moteur.Secondes(secondes);
        Input.DefinirAxe("Horizontal", 0f);
    }

    /// <summary>No exception was thrown by the game's code (Unity would have logged it and gone on).</summary>
    protected static void SansErreur() { Assert.Empty(Moteur.Erreurs); }
}
