// The host's part: the title scene (the game's first scene) as Unity's scene file would hold it.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class EcranTitreScene
{
    /// <summary>Builds the title scene: the scene objects, the title with its logo animation, the file panel
    /// with its buttons wired to SelectionFichier, and an EventSystem.</summary>
    public static void Construire()
    {
        // Prefabs.Scene hands the Alex, HUD, GameManager and camera prefabs to
        // GestionToutesScenes, so Prefabs.Preparer has to run before this method or those fields
        // stay null; the scene gets type Systeme with the default Hub world and number 0.
        Prefabs.Scene("EcranTitre", SceneBase.TypeScene.Systeme);
        // Kept in a local so it can be given to SelectionFichier's eventSystem field further down.
        EventSystem eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();

        GameObject titre = new GameObject("EcranTitre", typeof(Animation), typeof(EcranTitre));
        Animation logo = titre.GetComponent<Animation>();
        logo.AddClip(AnimationClip.Creer("EcranTitre_PlacementLogo", 1.5f), "EcranTitre_PlacementLogo");
        logo.AddClip(AnimationClip.Creer("EcranTitre_DeplacementLogo", 1f), "EcranTitre_DeplacementLogo");

        GameObject fichiers = Moteur.Enfant(titre, "Fichiers", typeof(RectTransform), typeof(SelectionFichier));
        SelectionFichier selection = fichiers.GetComponent<SelectionFichier>();
        Moteur.Champ(titre.GetComponent<EcranTitre>(), "fichiers", fichiers);
        Moteur.Remplir(titre.GetComponent<EcranTitre>());

        GameObject slots = Moteur.Enfant(fichiers, "SelectionPartie");
        Moteur.Champ(selection, "selectionPartie", slots);
        // Builds buttons Partie1 to Partie3: for i = 2, the button Partie2 calls SelectionPartie
        // with 2 and its Button component goes into bouttonPartie2.
        for (int i = 1; i <= 3; i++)
        {
            Moteur.Champ(selection, "bouttonPartie" + i, Bouton(slots, "Partie" + i, selection, "SelectionPartie", i).GetComponent<Button>());
        }
        GameObject sousMenu = Moteur.Enfant(fichiers, "SousMenu");
        Moteur.Champ(selection, "selectionSousMenu", sousMenu);
        // Unlike the slot buttons, these four fields get the button's GameObject, which the loop
        // below reads back with Lire<GameObject> to turn it off.
        Moteur.Champ(selection, "lancerPartieExistante", Bouton(sousMenu, "PartieExistante", selection, "JouerPartieExistante"));
        Moteur.Champ(selection, "lancerNouvellePartie", Bouton(sousMenu, "NouvellePartie", selection, "JouerNouvellePartie"));
        Moteur.Champ(selection, "supprimerPartie", Bouton(sousMenu, "Supprimer", selection, "SupprimerPartie"));
        Moteur.Champ(selection, "retourMenuPrincipal", Bouton(sousMenu, "Retour", selection, "Retour"));
        Moteur.Champ(selection, "eventSystem", eventSystem);
        Moteur.Remplir(selection);
        foreach (string panneau in new[] { "detailsPartie", "cadre", "mauvaiseVersion", "lancerPartieExistante", "lancerNouvellePartie",
            "supprimerPartie", "retourMenuPrincipal" }) Moteur.Lire<GameObject>(selection, panneau).SetActive(false);
        Prefabs.DonneesParDefaut(selection);
        // The panels are turned off only after every field is wired. GameObject.Find skips objects
        // that are not active in the hierarchy, so Prefabs.Clic finds none of these buttons until
        // fichiers is turned on again.
        sousMenu.SetActive(false);
        fichiers.SetActive(false);
    }

    private static GameObject Bouton(GameObject parent, string nom, SelectionFichier cible, string methode, object argument = null)
    {
        GameObject bouton = Moteur.Enfant(parent, nom, typeof(RectTransform), typeof(Button));
        // The recorded call holds the target, the method name and the argument, which stays null
        // for the sub-menu buttons.
        bouton.GetComponent<Button>().onClick.AjouterAppelPersistant(cible, methode, argument);
        return bouton;
    }
}
