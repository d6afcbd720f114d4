/*
 * Tests scene loading as the game does it: each test registers scene builders through `Moteur`,
 * loads them with `SceneManager`, advances simulated time and checks `Alex`, the world records in
 * `Mondes`, the HUD fade and the saved `MondesData0.json`. They cover time counted per world
 * across reloads, exits that load a scene at a target position, teleport slabs that unlock on
 * contact and then act on input, and a world door that opens only once its candy threshold is met.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class ScenesTests : Jeu
{
    /// <summary>Registers a scene as the build holds it: the objects every scene holds, plus its own.</summary>
    private static void Enregistrer(string nom, SceneBase.TypeScene type = SceneBase.TypeScene.Gameplay,
        SceneBase.Monde monde = SceneBase.Monde.MontagneVerte, int numero = 0, Action contenu = null)
    {
        Moteur.EnregistrerScene(nom, () => { Prefabs.Scene(nom, type, monde, numero); contenu?.Invoke(); });
    }

    /// <summary>Loads a scene as the game does and waits for its opening fade.</summary>
    private static void Charger(string nom)
    {
        SceneManager.LoadScene(nom);
        // Every call advances 1.5 simulated seconds, so this wait also adds to the time counters
        // the tests check.
        Moteur.Secondes(1.5f);
    }

    private static T Objet<T>(string nom, Vector3 position, params Type[] types) where T : Component
    {
        GameObject go = new GameObject(nom, types);
        go.transform.position = position;
        return go.GetComponent<T>();
    }

    [Fact]
    public void ChargerDeuxFoisGardeUnAlexMarqueLaVisiteEtCompteLeTemps()
    {
        Enregistrer("Foret", numero: 2);
        Enregistrer("Film", SceneBase.TypeScene.Cinematique, SceneBase.Monde.Hub);
        Charger("Foret");
        // Foret has now run for 3.5 simulated seconds (1.5 from loading plus 2), which is expected
        // to register as 3 in MontagneVerte's time.
        Moteur.Secondes(2f);
        Assert.True(Mondes.MontagneVerte().VerifSceneVisite(2));
        int temps = Mondes.MontagneVerte().TempsMonde;
        Assert.Equal(3, temps);

        Charger("Film");
        // A cinematic scene is expected to disable Alex and build no "Gameplay" object.
        Assert.False(Alex.enabled);
        Assert.Null(GameObject.Find("Gameplay"));
        Charger("Foret");
        Assert.True(Alex.enabled && Alex.GetComponent<PlayerInput>().enabled);
        // Reloading must reuse the persistent Alex, HUD and GameManager rather than duplicate
        // them, and must add 1 to the world time.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerBehavior>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Hud>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        Assert.Equal(temps + 1, Mondes.MontagneVerte().TempsMonde);
        SansErreur();
    }

    [Fact]
    public void UneSceneDeSilopSansFicheDeMondeOuvreSonFonduEtCompteSonTempsAuHub()
    {
        Enregistrer("Silop", monde: SceneBase.Monde.Silop);
        Charger("Silop");
        // The fade state is read through two private fields, from the HUD's animator down to its
        // current state.
        Assert.Equal("FonduFormeOuvrant", Moteur.Lire<string>(Moteur.Lire<Animator>(ProjectDreamGeneral.Hud, "animatorFondu"), "etat"));
        Moteur.Secondes(2f);
        // Silop has no world record of its own, so its 3.5 seconds are expected to be counted as 3
        // in the hub time.
        Assert.Equal(3, Mondes.TempsHub);
        SansErreur();
    }

    [Fact]
    public void UneSortieChargeSaSceneAvecAlexALaPositionDeSortie()
    {
        Enregistrer("Foret", contenu: () =>
        {
            ChangeurScene sortie = Objet<ChangeurScene>("Sortie", new Vector3(2f, 0f, 0f), typeof(BoxCollider2D), typeof(ChangeurScene));
            Moteur.Champ(sortie, "scene", "Grotte");
            Moteur.Champ(sortie, "target", new Vector3(10f, 5f, 0f));
        });
        Enregistrer("Grotte");
        Charger("Foret");
        // Walking right for half a second from the origin reaches the exit trigger at x = 2, which
        // should block Alex until the load finishes.
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Secondes(0.5f);
        Input.DefinirAxe("Horizontal", 0f);
        Assert.True(Alex.Blocage);
        Moteur.Secondes(2f);

        Assert.Equal("Grotte", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(10f, 5f, 0f), Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void UneDalleSeDebloqueAuPremierContactPuisTeleporteSurAction()
    {
        Enregistrer("Foret", contenu: () =>
        {
            DalleTeleport dalle = Objet<DalleTeleport>("Dalle", new Vector3(3f, 0f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer),
                typeof(Animator), typeof(PlayerInput), typeof(DalleTeleport));
            dalle.GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Champ(dalle, "dalle", 2);
            Moteur.Champ(dalle, "scene", "Sommet");
            Moteur.Champ(dalle, "target", new Vector3(-4f, 7f, 0f));
            Moteur.Remplir(dalle);
        });
        Enregistrer("Sommet");
        Charger("Foret");
        // Unlocking slab 3 leaves slab 2 locked, so the first contact below must unlock slab 2 and
        // write it to the save file.
        Mondes.MontagneVerte().ActiveTeleport(3);
        Alex.transform.position = new Vector3(3f, 0f, 0f);
        Moteur.Frames(2);
        Assert.True(Mondes.MontagneVerte().VerificationTeleport(2));
        Assert.True(JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json")).MontagneVerte().VerificationTeleport(2));

        // The action taken just after unlocking is expected to leave Alex in Foret, so he steps
        // off and back onto the slab before trying again.
        PlayerInput.Declencher("Action");
        Moteur.Secondes(3f);
        Assert.Equal("Foret", SceneManager.GetActiveScene().name);
        Alex.transform.position = Vector3.zero;
        Moteur.Frames(2);
        Alex.transform.position = new Vector3(3f, 0f, 0f);
        Moteur.Frames(2);
        PlayerInput.Declencher("Action");
        Moteur.Secondes(2.5f);
        Assert.Equal("Sommet", SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector3(-4f, 7f, 0f), Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void UnePorteDeMondeResteFermeeSousSonSeuilEtSOuvreAuSeuil()
    {
        OuverturePorteMonde porte = null;
        Enregistrer("Hub", monde: SceneBase.Monde.Hub, contenu: () =>
        {
            porte = Objet<OuverturePorteMonde>("Porte", new Vector3(0f, -1.5f, 0f), typeof(BoxCollider2D), typeof(Animator), typeof(OuverturePorteMonde));
            Moteur.Champ(porte, "bonbonsNeccessaires", 5);
            Moteur.Remplir(porte);
            GameObject entree = Moteur.Enfant(porte.gameObject, "Entree", typeof(BoxCollider2D), typeof(Identificateur), typeof(ChangeurScene));
            // The entry stays disabled until the door opens, so the door cannot be used before its
            // threshold is reached.
            entree.GetComponent<ChangeurScene>().enabled = false;
        });
        Charger("Hub");
        // 4 candies are under the threshold of 5, so touching the door must not block Alex.
        Mondes.MontagneVerte().NbBonbon = 4;
        Alex.transform.position = Vector3.zero;
        Moteur.Frames(3);
        Assert.False(Alex.Blocage);

        // Moving away leaves the door's trigger, so the next contact is handled as a fresh entry.
        Alex.transform.position = new Vector3(0f, 5f, 0f);
        Moteur.Frames(2);
        // With this candy the count is expected to reach 5: Alex is blocked while the door
        // animates, and the world stays closed until `AnimationFinie`.
        Mondes.ArchipelPacifique().NbBonbon = 1;
        Alex.transform.position = Vector3.zero;
        Moteur.Frames(3);
        Assert.True(Alex.Blocage);
        Assert.False(Mondes.ArchipelPacifiqueOuvert);
        porte.SendMessage("AnimationFinie");
        Moteur.Frames(2);

        // Ending the animation should open the world, enable the entry exit, release Alex and save
        // the open flag.
        Assert.True(Mondes.ArchipelPacifiqueOuvert);
        Assert.True(porte.GetComponentInChildren<ChangeurScene>().enabled);
        Assert.False(Alex.Blocage);
        Assert.Contains("\"archipelPacifiqueOuvert\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }
}
