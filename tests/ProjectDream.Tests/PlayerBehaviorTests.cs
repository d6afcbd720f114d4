using UnityEngine;
using Xunit;

public class PlayerBehaviorTests : Jeu
{
    [Fact]
    public void UnAxeDeplaceAlexEtTourneSaDirectionSaufBloque()
    {
        Scene("Test");
        Vector3 depart = Alex.transform.position;
        Input.DefinirAxe("Horizontal", -1f);
        Moteur.Frames(10);
        Assert.True(Alex.transform.position.x < depart.x - 1f);
        Assert.Equal(4, Alex.RetourneDirection);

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
        GameObject ennemi = new GameObject("Ennemi", typeof(BoxCollider2D));
        ennemi.tag = "EnemyStrong1";
        ennemi.transform.position = Alex.transform.position;
        Moteur.Frames(2);
        Assert.Equal(7, Alex.Donnees.PointsCoeur);
        Assert.True(Alex.RetourneDegat());

        Alex.Donnees.PointsCoeur = 0;
        Moteur.Frames(2);
        Assert.Equal(PlayerBehavior.Etat.Mort, Alex.RetourneEtat);
        Assert.Equal(2, Alex.Donnees.Vies);
        Assert.True(Alex.GetComponent<PlayerMortGestion>().RetourneCinematiqueMort);
    }
}
