using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class DialoguesTests : Jeu
{
    /// <summary>The dialogue box as a scene holds it: the text first, the next button and the two-choice panel
    /// (their onClick persistent calls as the inspector sets them), hidden until the box shows them.</summary>
    internal static GestionDialogues BoiteDialogue()
    {
        GameObject boite = new GameObject("BoiteDialogue", typeof(RectTransform), typeof(Animator), typeof(GestionDialogues));
        GestionDialogues gestion = boite.GetComponent<GestionDialogues>();
        Moteur.Enfant(boite, "Contenu", typeof(RectTransform), typeof(TextMeshProUGUI));
        GameObject suivant = Bouton(boite, "Suivant", gestion, "VerificationMessage");
        GameObject panneau = Moteur.Enfant(boite, "ChoixCanvas", typeof(RectTransform), typeof(Choix));
        Choix choix = panneau.GetComponent<Choix>();
        GameObject[] intitules = { Bouton(panneau, "Choix1", choix, "Choix1"), Bouton(panneau, "Choix2", choix, "Choix2") };
        foreach (GameObject intitule in intitules) intitule.GetComponent<Button>().onClick.AjouterAppelPersistant(gestion, "VerificationMessage");
        Moteur.Champ(choix, "choix", intitules);
        Moteur.Champ(gestion, "choix", intitules);
        Moteur.Champ(gestion, "nextBoutton", suivant);
        Moteur.Champ(gestion, "choixCanvas", panneau);
        Moteur.Champ(choix, "sonsInterfaces", Moteur.Enfant(panneau, "Sons", typeof(SonsSysteme)).GetComponent<SonsSysteme>());
        Moteur.Remplir(choix);
        Moteur.Remplir(gestion);
        suivant.SetActive(false);
        panneau.SetActive(false);
        return gestion;
    }

    private static GameObject Bouton(GameObject parent, string nom, Object cible, string methode)
    {
        GameObject bouton = Moteur.Enfant(parent, nom, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(Button));
        bouton.GetComponent<Button>().onClick.AjouterAppelPersistant(cible, methode);
        return bouton;
    }

    /// <summary>A dialogue as the inspector fills one, its lines put into the string table "Dialogues".</summary>
    internal static ProjectDreamDialogues Dialogue(params string[] lignes)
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

    private static string Texte { get { return GameObject.Find("Contenu").GetComponent<TMP_Text>().text; } }

    [Fact]
    public void TroisLignesSeSuiventEtLaDerniereLibereAlex()
    {
        GestionDialogues boite = null;
        Scene("Test", contenu: () => boite = BoiteDialogue());
        ProjectDreamDialogues dialogue = Dialogue("Bonjour Alex !", "Les fees ont disparu.");
        dialogue.cle = new[] { "Ligne0", "Ligne1", "Absente" };
        dialogue.face = new[] { dialogue.face[0], dialogue.face[1], null };

        boite.DemarreDialogue(dialogue);
        Assert.Equal("Bonjo", Texte);
        Moteur.Frames(5);
        Assert.Equal("Bonjour Alex !", Texte);
        Assert.Same(dialogue.face[0], Moteur.Lire<Image>(boite, "face").sprite);
        Assert.True(Alex.Blocage);
        Assert.False(Prefabs.Clic("Choix1"));

        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(5);
        Assert.Equal("Les fees ont disparu.", Texte);
        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(15);
        Assert.Equal("No translation found for 'Absente' in Dialogues", Texte);
        Assert.True(Alex.Blocage);

        Assert.True(Prefabs.Clic("Suivant"));
        Moteur.Frames(2);
        Assert.False(boite.RetourneLecture());
        Assert.False(Alex.Blocage);
        Assert.Equal("BoiteDialogueFermeture", Moteur.Lire<string>(boite.GetComponent<Animator>(), "etat"));
        SansErreur();
    }

    [Fact]
    public void LeChoixDeuxEstEnregistreEtFermeLePanneau()
    {
        GestionDialogues boite = null;
        Scene("Test", contenu: () => boite = BoiteDialogue());
        ProjectDreamDialogues dialogue = Dialogue("On y va ?", "Oui", "Non");
        dialogue.choixActif = true;
        dialogue.intitules = new[] { "Ligne1", "Ligne2" };
        dialogue.cle = new[] { "Ligne0" };

        boite.DemarreDialogue(dialogue);
        Moteur.Frames(3);
        Assert.False(Prefabs.Clic("Suivant"));
        Assert.Equal("Non", GameObject.Find("Choix2").GetComponent<TMP_Text>().text);
        Assert.True(Prefabs.Clic("Choix2"));
        Moteur.Frames(2);

        Assert.Equal(2, Choix.instance.RetourneResultat());
        Assert.False(Choix.instance.gameObject.activeSelf);
        Assert.False(boite.RetourneLecture());
        Assert.False(Alex.Blocage);
        SansErreur();
    }
}
