/*
 * Tests for picking up collectables on scenes built in code. Objet<T> places a trigger object with
 * the given tag and serialized fields, and Marche makes Alex walk right by holding the horizontal
 * axis for a number of frames. Each test walks Alex onto an item and checks that it is gone, that
 * the world data counts it, and what was written to MondesData0.json; the local collectable test
 * also reloads the scene to check that a collected item stays gone.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CollectablesTests : Jeu
{
    /// <summary>A collectable as a scene holds it: a trigger at that place, its tag, its serialized fields.</summary>
    private static T Objet<T>(string tag, Vector3 position, params (string champ, object valeur)[] champs) where T : Component
    {
        // The object is named after its tag, and its collider is a trigger so Alex walks through
        // it.
        GameObject go = new GameObject(tag, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(T));
        go.tag = tag;
        go.transform.position = position;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        T composant = go.GetComponent<T>();
        // The given fields are set before Remplir, e.g. ("idBonbon", 3).
        foreach (var (champ, valeur) in champs) Moteur.Champ(composant, champ, valeur);
        Moteur.Remplir(composant);
        return composant;
    }

    /// <summary>Alex walks right for that many frames.</summary>
    private static void Marche(int frames)
    {
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Frames(frames);
        // The axis is set back to 0 so Alex stops once the frames have run.
        Input.DefinirAxe("Horizontal", 0f);
    }

    [Fact]
    public void UnBonbonToucheAuSolEstCompteSauveEtDetruitPasCeluiEnHauteur()
    {
        Bonbon enHauteur = null, auSol = null;
        Scene("Test", contenu: () =>
        {
            // The raised sweet at x = 2 (id 4) is passed over; the ground sweet at x = 4 (id 3) is
            // the one expected to be taken.
            enHauteur = Objet<Bonbon>("Bonbon", new Vector3(2f, 0f), ("idBonbon", 4), ("enHauteur", true));
            auSol = Objet<Bonbon>("Bonbon", new Vector3(4f, 0f), ("idBonbon", 3));
        });
        Marche(40);

        Assert.True(auSol == null);
        Assert.False(enHauteur == null);
        Mondes sauve = JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json"));
        // The save counts one sweet in MontagneVerte, the world these checks read: id 3 is
        // recorded and id 4 isn't.
        Assert.Equal(1, sauve.MontagneVerte().NbBonbon);
        Assert.True(sauve.MontagneVerte().VerificationBonbon(3));
        Assert.False(sauve.MontagneVerte().VerificationBonbon(4));
        SansErreur();
    }

    [Fact]
    public void LaDerniereFeeDuMondeEstSauveeEtTermineLeMonde()
    {
        Fee fee = null;
        Scene("Test", contenu: () =>
        {
            BoiteDialogue();
            ProjectDreamDialogues toutes = Dialogue("Toutes les fees sont sauvees !");
            // The same closing dialogue is repeated nine times to fill the array.
            fee = Objet<Fee>("Fee", new Vector3(3f, 0f), ("idFee", 5), ("couleurLight", new Color[9]), ("toutesFees", Enumerable.Repeat(toutes, 9).ToArray()));
            Moteur.Enfant(fee.gameObject, "Eclat", typeof(Light2D), typeof(TrailRenderer));
        });
        // With eight fairies already saved, this one is the ninth: 8 + 1 = 9, the count asserted
        // below.
        Mondes.MontagneVerte().NbFees = 8;
        Marche(20);
        // Right after the pickup Alex is blocked and the world isn't yet finished; both results
        // come two seconds later.
        Assert.True(Alex.Blocage);
        Assert.False(Mondes.MontagneVerte().MondeTermine);
        Moteur.Secondes(2f);

        Assert.True(fee == null);
        Assert.Equal("Toutes les fees sont sauvees !", GameObject.Find("Contenu").GetComponent<TMP_Text>().text);
        Mondes sauve = JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json"));
        Assert.Equal(9, sauve.MontagneVerte().NbFees);
        Assert.True(sauve.MontagneVerte().VerificationFee(5));
        Assert.True(sauve.MontagneVerte().MondeTermine);
        SansErreur();
    }

    [Fact]
    public void UnCollectableLocalRecupereNEstPlusLaApresRechargement()
    {
        // The local collectables quest is turned on in the GameManager's world data before the
        // scene is built.
        Moteur.Lire<Mondes>(Prefabs.GameManager.GetComponent<GameManager>(), "mondes").MontagneVerte().QueteCollectablesLocaux = true;
        // The same contents are used for the first build and for the reload through the registered
        // scene.
        Action contenu = () =>
        {
            Objet<CollectableLocal>("CollectableLocal", new Vector3(3f, 0f), ("idCollectableLocal", 0));
            // Item 1 lies left of Alex, at x = -6, so walking right reaches only item 0.
            Objet<CollectableLocal>("CollectableLocal", new Vector3(-6f, 0f), ("idCollectableLocal", 1));
        };
        Moteur.EnregistrerScene("Test", () => { Prefabs.Scene("Test", SceneBase.TypeScene.Gameplay, SceneBase.Monde.MontagneVerte); contenu(); });
        Scene("Test", contenu: contenu);
        Marche(20);
        Mondes sauve = JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json"));
        Assert.Equal(1, sauve.MontagneVerte().NbCollectablesLocaux);
        Assert.True(sauve.MontagneVerte().VerificationCollectableLocal(0));

        Alex.transform.position = Vector3.zero;
        SceneManager.LoadScene("Test");
        Moteur.Frames(3);
        // After the reload only item 1 is left, and the count is still 1.
        Assert.Equal(new[] { 1 }, UnityEngine.Object.FindObjectsOfType<CollectableLocal>().Select(c => c.RetourneID));
        Assert.Equal(1, Mondes.MontagneVerte().NbCollectablesLocaux);
        SansErreur();
    }

    [Fact]
    public void ToucherLaCleAuSolChargeSaScene()
    {
        Scene("Boss", contenu: () => Objet<Cle>("Cle", new Vector3(3f, 0f), ("sceneSuivante", "Suivante")).gameObject.AddComponent<AudioSource>());
        Marche(20);
        Assert.True(Alex.Blocage);
        // Alex stays blocked; the key's scene is still active at 11.5 seconds and "Suivante" is
        // one second later.
        Moteur.Secondes(11.5f);
        Assert.Equal("Boss", SceneManager.GetActiveScene().name);
        Moteur.Secondes(1f);
        Assert.Equal("Suivante", SceneManager.GetActiveScene().name);
        SansErreur();
    }
}
