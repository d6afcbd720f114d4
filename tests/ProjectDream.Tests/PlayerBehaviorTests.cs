/*
 * Tests that horizontal input moves Alex and sets his facing unless he is blocked, that contact
 * with an enemy costs heart points and that zero hearts starts the death state, and that bare
 * function tiles make him fall back to the zone respawn unless he is jumping or on a bridge. Each
 * test builds the "Test" scene, drives input and advances frames or seconds through `Moteur`, then
 * checks state on `Alex`.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;
using UnityEngine.U2D;
using Xunit;

public class PlayerBehaviorTests : Jeu
{
    [Fact]
    public void UnAxeDeplaceAlexEtTourneSaDirectionSaufBloque()
    {
        Scene("Test");
        Vector3 depart = Alex.transform.position;
        // A negative axis should move Alex by more than one unit to the left within 10 frames and
        // set his facing to `Orientations.Gauche`.
        Input.DefinirAxe("Horizontal", -1f);
        Moteur.Frames(10);
        Assert.True(Alex.transform.position.x < depart.x - 1f);
        Assert.Equal((int)Orientations.Gauche, Alex.RetourneDirection);

        // While `Blocage` is set, the same held input must leave the position exactly unchanged.
        Alex.Blocage = true;
        Vector3 bloque = Alex.transform.position;
        Moteur.Frames(10);
        Assert.Equal(bloque, Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void UnEnnemiCouteDesPointsDeCoeurEtZeroLanceLaMort()
    {
        Scene("Test");
        // The collider is placed on Alex, so the tag alone decides the damage: the test expects 7
        // heart points and a damage flag after 2 frames.
        GameObject ennemi = new GameObject("Ennemi", typeof(BoxCollider2D));
        ennemi.tag = "EnemyStrong1";
        ennemi.transform.position = Alex.transform.position;
        Moteur.Frames(2);
        Assert.Equal(7, Alex.Donnees.PointsCoeur);
        Assert.True(Alex.RetourneDegat());

        // Forcing hearts to zero should switch the state to `Mort`, leave 2 lives and start the
        // death cinematic.
        Alex.Donnees.PointsCoeur = 0;
        Moteur.Frames(2);
        Assert.Equal(PlayerBehavior.Etat.Mort, Alex.RetourneEtat);
        Assert.Equal(2, Alex.Donnees.Vies);
        Assert.True(Alex.GetComponent<PlayerMortGestion>().RetourneCinematiqueMort);
    }

    [Fact]
    public void UneTuileDeFonctionFaitChuterAlexAuRespawnDeLaZoneSaufEnSautOuSurUnePasserelle()
    {
        Scene("Test", contenu: () =>
        {
            Moteur.Champ(GameObject.Find("GeneralScene").GetComponent<SceneBase>(), "respawnChute", new Vector3(-5f, 0f, 0f));
            Tilemap fonctions = new GameObject("Fonctions", typeof(Tilemap)).GetComponent<Tilemap>();
            // Tile 3 is bare, while tiles 7, 8 and 9 lie under the bridge, which is centred at 8.5
            // and 4 wide, so it covers x from 6.5 to 10.5.
            foreach (int x in new[] { 3, 7, 8, 9 }) fonctions.SetTile(new Vector3Int(x, 0, 0), ScriptableObject.CreateInstance<TileBase>());
            GameObject passerelle = new GameObject("Passerelle", typeof(BoxCollider2D), typeof(PasserelleIleEst));
            passerelle.transform.position = new Vector3(8.5f, 0f, 0f);
            passerelle.GetComponent<BoxCollider2D>().isTrigger = true;
            passerelle.GetComponent<BoxCollider2D>().size = new Vector2(4f, 1f);
            Moteur.Remplir(passerelle.GetComponent<PasserelleIleEst>());
            // The zone at x = -7 moves the respawn to (1, 0, 0) once Alex reaches it, replacing
            // the scene default of (-5, 0, 0).
            GameObject zone = new GameObject("Zone", typeof(PolygonCollider2D), typeof(SpriteShapeController), typeof(SpriteShapeRenderer), typeof(SceneBaseModificateur));
            zone.transform.position = new Vector3(-7f, 0f, 0f);
            Moteur.Champ(zone.GetComponent<SceneBaseModificateur>(), "changePositionRespawn", true);
            Moteur.Champ(zone.GetComponent<SceneBaseModificateur>(), "nouvellePositionRespawn", new Vector3(1f, 0f, 0f));
        });
        Marcher(1f, 0.5f);
        // Reaching tile 3 blocks Alex during the fall, and half a second later he should stand at
        // the default respawn, free to move.
        Assert.True(Alex.Blocage);
        Moteur.Secondes(0.5f);
        Assert.Equal(new Vector3(-5f, 0f, 0f), Alex.transform.position);
        Assert.False(Alex.Blocage);

        // Walking left from -5 enters the zone, so the next fall on tile 3 should land him at the
        // zone respawn, x = 1.
        Marcher(-1f, 0.3f);
        Marcher(1f, 1.5f);
        Moteur.Secondes(0.5f);
        Assert.Equal(new Vector3(1f, 0f, 0f), Alex.transform.position);

        // A jump started before crossing tile 3 should carry him past x = 4 with no fall once
        // `RetourSol` lands him.
        PlayerInput.Declencher("Saut");
        Marcher(1f, 0.5f);
        ProjectDreamGeneral.AnimatorAlex().SendMessage("RetourSol");
        Moteur.Frames(2);
        Assert.False(Alex.Blocage);
        Assert.True(Alex.transform.position.x > 4f);

        // Tiles 7 to 9 lie under the bridge trigger, so crossing past x = 9 must not block him.
        Marcher(1f, 0.6f);
        Assert.False(Alex.Blocage);
        Assert.True(Alex.transform.position.x > 9f);
        SansErreur();
    }
}
