/*
 * Tests movement between places: local teleporters, a zone that changes the scene number, the
 * sanctuary door, the hub bridge, entering a world with its artwork, and the first-visit welcome.
 * Charger registers a named scene builder, loads that scene and lets 1.5 seconds run. Objet places
 * component-bearing objects on Alex's row at a chosen x. Each test walks Alex with Marcher, then
 * checks his position and Blocage flag, the camera, the active scene and the text of the save
 * files.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

public class DeplacementsTests : Jeu
{
    private static void Charger(string nom, SceneBase.Monde monde = SceneBase.Monde.MontagneVerte, Action contenu = null)
    {
        // The builder is registered before LoadScene so the load can find it; contenu is optional
        // and runs after the base gameplay scene is built.
        Moteur.EnregistrerScene(nom, () => { Prefabs.Scene(nom, SceneBase.TypeScene.Gameplay, monde); contenu?.Invoke(); });
        SceneManager.LoadScene(nom);
        Moteur.Secondes(1.5f);
    }

    private static T Objet<T>(string nom, float x, params Type[] types) where T : Component
    {
        GameObject go = new GameObject(nom, types);
        // Every object sits at y = 0, on Alex's row, so walking left or right reaches it.
        go.transform.position = new Vector3(x, 0f, 0f);
        return go.GetComponent<T>();
    }

    [Fact]
    public void UnChangeurLocalDeplaceAlexPuisUneZoneModifieLaSceneEtLaCameraLeSuit()
    {
        Charger("Foret", contenu: () =>
        {
            // The teleporter sits at x = -2, to Alex's left, which is why the test walks with a
            // negative axis.
            Moteur.Champ(Objet<ChangeurLocal>("Local", -2f, typeof(ChangeurLocal)), "target", new Vector3(20f, 5f, 0f));
            SceneBaseModificateur zone = Objet<SceneBaseModificateur>("Zone", 24f, typeof(PolygonCollider2D), typeof(SpriteShapeController), typeof(SpriteShapeRenderer), typeof(SceneBaseModificateur));
            // The zone ends at (24, 5), four units right of the teleport target (20, 5), so
            // walking right from the target reaches it.
            zone.transform.position += Vector3.up * 5f;
            Moteur.Champ(zone, "changeNumeroScene", true);
            Moteur.Champ(zone, "nouveauNumeroScene", 3);
        });
        Marcher(-1f, 0.5f);
        // Alex is blocked as soon as he touches the teleporter and is still blocked on arrival; he
        // is freed only after 0.5 + 1 + 2.7 seconds in all.
        Assert.True(Alex.Blocage);
        Moteur.Secondes(1f);
        Assert.Equal(new Vector3(20f, 5f, 0f), Alex.transform.position);
        // Only x and y are compared, because the camera keeps its own depth; the later check
        // expects that depth to be -15 relative to Alex.
        Assert.Equal(new Vector2(20f, 5f), (Vector2)Camera.main.transform.position);
        Moteur.Secondes(2.7f);
        Assert.False(Alex.Blocage);

        // One second of walking right from x = 20 carries Alex into the zone at x = 24.
        Marcher(1f, 1f);
        Moteur.Secondes(0.5f);
        Assert.Equal(3, ProjectDreamGeneral.SceneActive.RetourneNumeroScene);
        // The new scene number 3 must be both active and recorded as visited in the world data.
        Assert.True(Mondes.MontagneVerte().VerifSceneVisite(3));
        Assert.Equal(Alex.transform.position + new Vector3(0f, 0f, -15f), Camera.main.transform.position);
        SansErreur();
    }

    [Fact]
    public void LaPorteDuSanctuaireSOuvreApresLeBossPrecedent()
    {
        Charger("Hub", SceneBase.Monde.Hub);
        // The Hub is loaded first and the flag is set afterwards, so the flag is already true when
        // the sanctuary is built.
        Mondes.MontagneVerte().BossVaincu = true;
        OuverturePorteSanctuaire porte = null;
        ChangeurLocal passage = null;
        Charger("Sanctuaire", contenu: () =>
        {
            porte = Objet<OuverturePorteSanctuaire>("Porte", 3f, typeof(BoxCollider2D), typeof(Animator), typeof(OuverturePorteSanctuaire));
            GameObject cle = Moteur.Enfant(porte.gameObject, "Cle");
            // The key sits one unit below the door, so its world position is (3, -1), where Alex
            // is expected to stand.
            cle.transform.localPosition = new Vector3(0f, -1f, 0f);
            Moteur.Champ(porte, "cle", cle);
            Moteur.Remplir(porte);
            passage = Moteur.Enfant(porte.gameObject, "Passage", typeof(BoxCollider2D), typeof(ChangeurLocal)).GetComponent<ChangeurLocal>();
            passage.enabled = false;
        });
        Marcher(1f, 0.2f);
        // The test waits for Alex's BrasEnAir animator flag before checking that he is blocked on
        // the key.
        Attendre(() => ProjectDreamGeneral.AnimatorAlex().GetBool("BrasEnAir"));
        Assert.True(Alex.Blocage);
        Assert.Equal(new Vector2(3f, -1f), (Vector2)Alex.transform.position);
        porte.SendMessage("ApparitionCleFinie");
        Moteur.Frames(2);
        // The two messages are sent two frames apart, and 3.1 seconds later Alex must be free and
        // the passage enabled.
        porte.SendMessage("AnimationFinie");
        Moteur.Secondes(3.1f);
        Assert.False(Alex.Blocage);
        Assert.True(passage.enabled);
        // The door must also be saved, as "porteMVAP": true in the world data file.
        Assert.Contains("\"porteMVAP\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }

    [Fact]
    public void LePontDuHubApparaitUneFoisSonBossVaincu()
    {
        PontArcEnCiel pont = null;
        Charger("Hub", SceneBase.Monde.Hub, () =>
        {
            GestionPonts ponts = Objet<GestionPonts>("Ponts", 3f, typeof(BoxCollider2D), typeof(GestionPonts));
            ponts.GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Champ(ponts, "grandeEtoile", new GameObject("GrandeEtoile", typeof(Animator)));
            pont = Objet<PontArcEnCiel>("PontAP", 10f, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(LineRenderer), typeof(PontArcEnCiel));
            Moteur.Enfant(pont.gameObject, "Apparence", typeof(MeshRenderer));
            Moteur.Champ(pont, "tailleX", 2f);
            // The bridge is given a tailleX of 2, which the test later expects as its appearance's
            // x scale.
            Moteur.Remplir(pont, 1);
            Moteur.Champ(ponts, "pontAP", pont);
        });
        // Right after loading, before the boss flag is set, the bridge collider must be off.
        Assert.False(pont.GetComponent<BoxCollider2D>().enabled);
        // The flag is set only after loading, so the bridge appears when Alex walks into the Ponts
        // trigger at x = 3, not at load time.
        Mondes.MontagneVerte().BossVaincu = true;
        Marcher(1f, 0.5f);
        Moteur.Frames(2);
        Assert.True(Alex.Blocage);
        Attendre(() => !Alex.Blocage);
        Assert.True(pont.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2f, pont.TransformApparence.localScale.x);
        Assert.Contains("\"porteMVAP\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }

    [Fact]
    public void EntrerDansUnMondeMontreSonArtworkEtSonNom()
    {
        LocalizationSettings.StringDatabase.DefinirEntree("nomLieux", "montagneVerte", "Montagne Verte");
        // The artwork prefab carries one "MV" image and one "Nom" text, whose content must be the
        // localized name "Montagne Verte".
        GameObject artwork = Moteur.Prefab("Artwork", typeof(RectTransform), typeof(AffichageArtwork));
        Moteur.Enfant(artwork, "MV", typeof(RectTransform), typeof(Image));
        Moteur.Enfant(artwork, "Nom", typeof(RectTransform), typeof(TextMeshProUGUI));
        // The target world is registered as a scene so the ChangeurScene can load it by name.
        Moteur.EnregistrerScene("MontagneVerte", () => Prefabs.Scene("MontagneVerte", SceneBase.TypeScene.Gameplay));
        Charger("Hub", SceneBase.Monde.Hub, () =>
        {
            ChangeurScene entree = Objet<ChangeurScene>("Entree", 2f, typeof(BoxCollider2D), typeof(ChangeurScene));
            Moteur.Champ(entree, "penetrationMonde", true);
            Moteur.Champ(entree, "artworkMonde", artwork);
            Moteur.Champ(entree, "scene", "MontagneVerte");
            Moteur.Champ(entree, "target", new Vector3(1f, 2f, 0f));
        });
        Marcher(1f, 0.5f);
        Attendre(() => GameObject.Find("AffichageArtwork") != null);
        Moteur.Secondes(2f);
        TMP_Text nom = GameObject.Find("AffichageArtwork").GetComponentInChildren<TMP_Text>();
        Assert.Equal("Montagne Verte", nom.text);
        // While the artwork shows, the Hub must still be the active scene; the switch to
        // MontagneVerte comes only afterwards.
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        Attendre(() => SceneManager.GetActiveScene().name == "MontagneVerte");
        // After the switch Alex must stand on the changer's target (1, 2, 0).
        Assert.Equal(new Vector3(1f, 2f, 0f), Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void LaPremiereVisiteJoueLaBienvenueUneFoisEtLaSauvegarde()
    {
        Charger("Village", contenu: () =>
        {
            BoiteDialogue();
            // MondeBienvenue gets a one-line welcome dialogue, which the test expects to be
            // playing with Alex blocked as soon as the scene loads.
            Moteur.Champ(new GameObject("Bienvenue", typeof(MondeBienvenue)).GetComponent<MondeBienvenue>(), "bienvenue", Dialogue("Bienvenue !"));
        });
        Assert.True(GestionDialogues.instance.RetourneLecture() && Alex.Blocage);
        LireDialogue();
        Attendre(() => !Alex.Blocage);
        Moteur.Frames(2);
        // Two frames after the dialogue ends, the world file must record premiereVisite as true.
        Assert.Contains("\"premiereVisite\": true", Sauvegarde("MondesData0.json"));

        // Loading Village again runs the same registered builder, so only the saved flag can keep
        // the welcome from playing a second time.
        SceneManager.LoadScene("Village");
        Moteur.Secondes(2f);
        Assert.False(GestionDialogues.instance.RetourneLecture() || Alex.Blocage);
        SansErreur();
    }
}
