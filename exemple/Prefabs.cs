// The host's part (what Unity's scenes and prefabs would hold): the prefabs that every scene's
// GestionToutesScenes instantiates (Alex, the HUD, the GameManager, the gameplay camera) and the
// objects that every scene holds. Used by the example and by the tests.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Prefabs
{
    public static GameObject Alex { get; private set; }
    public static GameObject Hud { get; private set; }
    public static GameObject GameManager { get; private set; }
    public static GameObject CameraPrincipale { get; private set; }

    /// <summary>Builds the prefabs again (after Moteur.Reinitialiser).</summary>
    public static void Preparer()
    {
        Alex = CreerAlex();
        Hud = CreerHud();
        GameManager = Moteur.Prefab("GameManager", typeof(GameManager));
        Moteur.Champ(GameManager.GetComponent<GameManager>(), "mondes", LireDonneesParDefaut().mondesDonneesParDefaut);
        CameraPrincipale = Moteur.Prefab("CameraPrincipale", typeof(Camera), typeof(CameraGameplay));
        CameraPrincipale.tag = "MainCamera";
        Moteur.Remplir(CameraPrincipale.GetComponent<CameraGameplay>());
    }

    private static GameObject CreerAlex()
    {
        GameObject alex = Moteur.Prefab("Alex", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerInput), typeof(PlayerBehavior),
            typeof(PlayerBibliotheque), typeof(PlayerInteractions), typeof(PlayerMortGestion), typeof(PlayerGestionScene));
        alex.layer = 3;
        alex.tag = "Player";
        GameObject sprite = Moteur.Enfant(alex, "Sprite", typeof(SpriteRenderer), typeof(Animator), typeof(PlayerAnimation));
        sprite.GetComponent<SpriteRenderer>().sortingOrder = 1;
        Moteur.Remplir(sprite.GetComponent<PlayerAnimation>());

        PlayerInteractions interactions = alex.GetComponent<PlayerInteractions>();
        foreach (var (cote, position) in new[] { ("Gauche", Vector3.left), ("Droite", Vector3.right), ("Haut", Vector3.up), ("Bas", Vector3.down) })
        {
            GameObject frappe = Zone(alex, "Frappe" + cote, "PlayerBlow", position * 0.75f, typeof(PlayerBlow));
            frappe.layer = 11;
            Moteur.Champ(frappe.GetComponent<PlayerBlow>(), "playerBibliotheque", alex.GetComponent<PlayerBibliotheque>());
            Moteur.Champ(interactions, "frappe" + cote, frappe);
            Moteur.Champ(interactions, "interaction" + cote, Zone(alex, "Interaction" + cote, "Interaction", position * 0.75f));
        }
        Moteur.Champ(alex.GetComponent<PlayerBehavior>(), "chargeSolTrigger", Zone(alex, "ChargeSolTrigger", "ChargeSolTrigger", Vector3.zero));
        Moteur.Champ(alex.GetComponent<PlayerBibliotheque>(), "particulesFrappe", Moteur.Enfant(alex, "ParticulesFrappe", typeof(ParticleSystem)));
        Moteur.Remplir(alex.GetComponent<PlayerBibliotheque>());
        Moteur.Remplir(alex.GetComponent<PlayerBehavior>(), 2);
        Moteur.Remplir(alex.GetComponent<PlayerMortGestion>());
        return alex;
    }

    /// <summary>A trigger zone child of Alex, turned off until his scripts turn it on.</summary>
    private static GameObject Zone(GameObject alex, string nom, string tag, Vector3 position, params Type[] composants)
    {
        GameObject zone = Moteur.Enfant(alex, nom, composants);
        zone.AddComponent<BoxCollider2D>().isTrigger = true;
        zone.tag = tag;
        zone.transform.localPosition = position;
        zone.SetActive(false);
        return zone;
    }

    private static GameObject CreerHud()
    {
        GameObject hud = Moteur.Prefab("HUD", typeof(RectTransform), typeof(Hud));
        Moteur.Remplir(Moteur.Enfant(hud, "Chronometre", typeof(RectTransform), typeof(Chronometre)).GetComponent<Chronometre>());
        Moteur.Remplir(Moteur.Enfant(hud, "SonsSysteme", typeof(SonsSysteme)).GetComponent<SonsSysteme>());
        Moteur.Remplir(hud.GetComponent<Hud>());
        return hud;
    }

    /// <summary>The objects that every scene holds: "GeneralScene" (SceneBase, with GestionToutesScenes that
    /// instantiates what is missing of Alex, the HUD and the GameManager), "Gameplay" and "Ambiance".</summary>
    public static SceneBase Scene(string nom, SceneBase.TypeScene type, SceneBase.Monde monde = SceneBase.Monde.Hub, int numero = 0)
    {
        GameObject generale = new GameObject("GeneralScene", typeof(SceneBase));
        SceneBase sceneBase = generale.GetComponent<SceneBase>();
        Moteur.Champ(sceneBase, "type", type);
        Moteur.Champ(sceneBase, "monde", monde);
        Moteur.Champ(sceneBase, "numeroScene", numero);
        Moteur.Champ(sceneBase, "sceneNom", nom);
        GestionToutesScenes gestion = generale.GetComponent<GestionToutesScenes>();
        Moteur.Champ(gestion, "alexPrefab", Alex);
        Moteur.Champ(gestion, "hudPrefab", Hud);
        Moteur.Champ(gestion, "gameManagerPrefab", GameManager);
        Moteur.Champ(gestion, "cameraPrincipale", CameraPrincipale);
        new GameObject("Gameplay");
        new GameObject("Ambiance", typeof(AudioSource));
        return sceneBase;
    }

    /// <summary>The default new-game data (src/DonneesParDefaut.json) put into a SelectionFichier.</summary>
    public static void DonneesParDefaut(SelectionFichier selectionFichier)
    {
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DonneesParDefaut.json")), selectionFichier);
    }

    /// <summary>The same data, which the GameManager prefab holds as its worlds before any save is loaded.</summary>
    private static DonneesDefaut LireDonneesParDefaut()
    {
        return JsonUtility.FromJson<DonneesDefaut>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "DonneesParDefaut.json")));
    }

    [Serializable]
    private class DonneesDefaut
    {
        public Mondes mondesDonneesParDefaut = null;
    }

    /// <summary>A click on a button of the scene, found by name, as the UI does: only if it is active and enabled.</summary>
    public static bool Clic(string nom)
    {
        GameObject objet = GameObject.Find(nom);
        Button bouton = objet == null ? null : objet.GetComponent<Button>();
        if (bouton == null || !bouton.enabled) return false;
        bouton.onClick.Invoke();
        return true;
    }
}
