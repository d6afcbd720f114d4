/*
 * Tests ordinary enemies' chasing, knock-away flight and fleeing by measuring distances over timed
 * runs, so speeds are set explicitly. Ennemi builds the enemy, and FrappeEtEnvol checks a hit, the
 * flight at the knock-away speed and the removal for two of the tests. The cannon test instead
 * counts shells in flight frame by frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class EnnemisTests : Jeu
{
    /// <summary>An enemy as a scene holds it, with a hit effect that goes away by itself.</summary>
    private static T Ennemi<T>(Vector3 position, float velocite) where T : ConstructeurEnnemi
    {
        GameObject go = new GameObject(typeof(T).Name, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(T));
        go.tag = "EnemyStrong1";
        go.transform.position = position;
        T ennemi = go.GetComponent<T>();
        // Speed is an argument because each test checks distance against speed × time.
        Moteur.Champ(ennemi, "velocite", velocite);
        Moteur.Champ(ennemi, "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
        Moteur.Remplir(ennemi);
        return ennemi;
    }

    /// <summary>
    /// The enemy's home is 8 units right of Alex's spawn. Within 0.5 s it must move more than 1
    /// unit toward him, and 6 s after Alex walks away it must be back exactly at home. Walking back
    /// to it costs one heart, and one hit sends it flying.
    /// </summary>
    [Fact]
    public void UnEnnemiPoursuitAlexRentreChezLuiCouteUnCoeurEtTombeAuPremierCoup()
    {
        EnnemiStandard ennemi = null;
        Vector3 maison = Vector3.zero;
        Scene("Test", contenu: () =>
        {
            maison = Prefabs.Alex.transform.position + new Vector3(8f, 0f, 0f);
            ennemi = Ennemi<EnnemiStandard>(maison, 3f);
            Moteur.Champ(ennemi, "valdingueVelocite", 10f);
        });
        Moteur.Secondes(0.5f);
        Assert.True(ennemi.transform.position.x < maison.x - 1f);

        Marcher(-1f, 3f);
        Moteur.Secondes(6f);
        Assert.Equal(maison, ennemi.transform.position);

        int coeurs = Alex.Donnees.PointsCoeur;
        Marcher(1f, 3f);
        Moteur.Secondes(3f);
        Assert.Equal(coeurs - 1, Alex.Donnees.PointsCoeur);
        Assert.True(ennemi != null);

        // A knock-away speed of 10 over 0.2 s gives 2 units, inside the 1.5 to 2.5 range.
        FrappeEtEnvol(ennemi, 0.2f, 1.5f, 2.5f);
        SansErreur();
    }

    /// <summary>Alex hits the enemy, which flies away at its knock-away speed (that far in that time), then goes.</summary>
    private static void FrappeEtEnvol(ConstructeurEnnemi ennemi, float secondes, float min, float max)
    {
        PlayerInput.Declencher("Frappe");
        // Timing starts only from the frame the enemy reports Vaincu, so the delay before the hit
        // lands is not counted.
        Attendre(() => ennemi.Vaincu);
        Vector3 frappe = ennemi.transform.position;
        Moteur.Secondes(secondes);
        Assert.InRange(Vector3.Distance(frappe, ennemi.transform.position), min, max);
        Moteur.Secondes(1f);
        // One more second must be enough for the enemy to be destroyed; Unity's == sees that as
        // null.
        Assert.True(ennemi == null);
    }

    [Fact]
    public void UnLasticotFrappeSEnvoleUneDemiSecondeASaVitesseDeValdingueEtDisparait()
    {
        LasticotSPC lasticot = null;
        Scene("Test", contenu: () =>
        {
            lasticot = Ennemi<LasticotSPC>(Prefabs.Alex.transform.position, 3f);
            Moteur.Champ(lasticot, "valdingueVelocite", 5f);
        });
        // Speed 5 over 0.3 s gives 1.5 units, inside 0.5 to 1.6.
        FrappeEtEnvol(lasticot, 0.3f, 0.5f, 1.6f);
        SansErreur();
    }

    /// <summary>
    /// The first hit leaves the MoussTique alive and undefeated. The second sets the animator's
    /// Vaincu flag, and Destruction removes it within a frame.
    /// </summary>
    [Fact]
    public void UnMoussTiqueSurvitAuPremierCoupEtTombeAuSecond()
    {
        MoussTique moussTique = null;
        Scene("Test", contenu: () =>
        {
            moussTique = Ennemi<MoussTique>(Prefabs.Alex.transform.position, 3f);
            Moteur.Champ(moussTique, "velociteDegat", 3f);
            Moteur.Champ(moussTique, "velociteFuite", 10f);
            Moteur.Champ(moussTique, "destinationFuite", new Vector3(0f, 5f, 0f));
            Moteur.Champ(moussTique, "destinationMort", new Vector3(0f, 8f, 0f));
        });
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(4f);
        Assert.True(moussTique != null);
        Assert.False(moussTique.Vaincu);

        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(3f);
        Assert.True(moussTique.GetComponent<Animator>().GetBool("Vaincu"));
        moussTique.gameObject.SendMessage("Destruction");
        Moteur.Frames(1);
        Assert.True(moussTique == null);
        SansErreur();
    }

    /// <summary>
    /// Starting 20 units away at speed 2, the enemy covers about 1 unit in 0.5 s. After a hit, 0.2
    /// s at damage speed 6 gives 1.2 units, inside 1 to 1.4.
    /// </summary>
    [Fact]
    public void UnMoussTiqueDeVagueChasseASaVitesseEtFuitFrappeASaVitesseDeDegat()
    {
        MoussTiqueSPC moussTique = null;
        Scene("Test", contenu: () =>
        {
            moussTique = Ennemi<MoussTiqueSPC>(Prefabs.Alex.transform.position + new Vector3(20f, 0f, 0f), 2f);
            Moteur.Champ(moussTique, "velociteDegat", 6f);
        });
        Vector3 depart = moussTique.transform.position;
        Moteur.Secondes(0.5f);
        Assert.InRange(Vector3.Distance(depart, moussTique.transform.position), 0.8f, 1.2f);

        Attendre(() => Vector3.Distance(moussTique.transform.position, Alex.transform.position) < 0.3f);
        PlayerInput.Declencher("Frappe");
        // Distance is measured from the first frame PriseDegat is set, so only the fleeing
        // movement is counted.
        Attendre(() => moussTique.GetComponent<Animator>().GetBool("PriseDegat"));
        depart = moussTique.transform.position;
        Moteur.Secondes(0.2f);
        Assert.InRange(Vector3.Distance(depart, moussTique.transform.position), 1f, 1.4f);
        SansErreur();
    }

    /// <summary>
    /// A 20 × 20 trigger on Alex's spawn fires every 0.1 s. Over 500 frames the most shells seen at
    /// once must be exactly 3, which also proves that 3 is reached.
    /// </summary>
    [Fact]
    public void LesCanonsNOntJamaisPlusDeMaximumObusEnVol()
    {
        Scene("Test", contenu: () =>
        {
            GameObject systeme = new GameObject("SystemeCanon", typeof(BoxCollider2D), typeof(AudioSource), typeof(CanonsRegiment));
            systeme.GetComponent<BoxCollider2D>().isTrigger = true;
            systeme.GetComponent<BoxCollider2D>().size = new Vector2(20f, 20f);
            systeme.transform.position = Prefabs.Alex.transform.position;
            GameObject obus = Moteur.Prefab("Obus", typeof(BoxCollider2D), typeof(Missile));
            Moteur.Remplir(obus.GetComponent<Missile>());
            Moteur.Champ(systeme.GetComponent<CanonsRegiment>(), "obus", obus);
            Moteur.Champ(systeme.GetComponent<CanonsRegiment>(), "cadence", 0.1f);
        });
        // The short walk is what makes Alex enter the trigger.
        Marcher(1f, 0.2f);
        int plus = 0;
        for (int i = 0; i < 500; i++)
        {
            Moteur.Frames(1);
            plus = Mathf.Max(plus, Object.FindObjectsOfType<Missile>().Length);
        }
        Assert.Equal(3, plus);
        SansErreur();
    }
}
