/*
 * Tests enemies and hazards by building the objects a scene would hold, running the game for set
 * seconds or frames, then asserting on Alex's hearts, positions, tags, enabled flags and destroyed
 * objects. Two helpers supply the pieces. Ennemi makes an enemy with a hit effect, and Piege makes
 * a hazard prefab with a trigger explosion child. Methods that the game's animations would call
 * are sent here with SendMessage, in the order each test needs. Every test ends with SansErreur,
 * so an exception the game logged fails it even when every assertion passed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class EnnemisPiegesTests : Jeu
{
    /// <summary>An enemy as a scene holds it (in a parent if given), with a hit effect that goes away by itself.</summary>
    private static T Ennemi<T>(Vector3 position, GameObject parent = null) where T : ConstructeurEnnemi
    {
        System.Type[] types = { typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(T) };
        // With a parent, the enemy is made as that object's child. The coffin test relies on this:
        // its Ghoulin starts inside the coffin and is expected to have no parent once released.
        GameObject go = parent == null ? new GameObject(typeof(T).Name, types) : Moteur.Enfant(parent, typeof(T).Name, types);
        // The mini-boss test expects this tag to come back after a hit that does not defeat it.
        go.tag = "EnemyStrong1";
        go.transform.position = position;
        T ennemi = go.GetComponent<T>();
        // Speed is fixed at 3 here, whereas EnnemisTests' helper takes it as an argument because
        // those tests measure distances.
        Moteur.Champ(ennemi, "velocite", 3f);
        Moteur.Champ(ennemi, "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
        Moteur.Remplir(ennemi);
        return ennemi;
    }

    /// <summary>A falling or thrown hazard's prefab, with its explosion child (a trigger tagged as given, hidden if asked).</summary>
    private static GameObject Piege<T>(string tagExplosion, bool cachee = true, params System.Type[] autres) where T : MonoBehaviour
    {
        GameObject piege = Moteur.Prefab(typeof(T).Name, typeof(SpriteRenderer), typeof(T));
        foreach (System.Type t in autres) piege.AddComponent(t);
        // The explosion is a trigger child so it can touch Alex without blocking him.
        GameObject explosion = Moteur.Enfant(piege, "Explosion", typeof(ParticleSystem), typeof(BoxCollider2D));
        explosion.GetComponent<BoxCollider2D>().isTrigger = true;
        ParticleSystem.MainModule main = explosion.GetComponent<ParticleSystem>().main;
        main.duration = 0.5f;
        explosion.tag = tagExplosion;
        // Hidden by default; the disco ball passes false, so its explosion is active as soon as it
        // is instantiated.
        explosion.SetActive(!cachee);
        // Every hazard type except BouleDiscoTombante gets this child in its "explosion" field.
        if (typeof(T) != typeof(BouleDiscoTombante)) Moteur.Champ(piege.GetComponent<T>(), "explosion", explosion);
        Moteur.Remplir(piege.GetComponent<T>());
        return piege;
    }

    /// <summary>
    /// A Ghoulin waits, inactive, inside a coffin at x = 12 until ActiveGameObjectEnnemie. Three
    /// seconds later it must have left the coffin, stand exactly on Alex and have cost one heart,
    /// and a ground charge must defeat it.
    /// </summary>
    [Fact]
    public void UnCercueilLibereSonGhoulinQuiBlesseAlexEtTombeSousLaChargeAuSol()
    {
        Cercueil cercueil = null;
        Ghoulin ghoulin = null;
        Scene("Test", contenu: () =>
        {
            cercueil = new GameObject("Cercueil", typeof(Animation), typeof(Cercueil)).GetComponent<Cercueil>();
            cercueil.transform.position = new Vector3(12f, 0f, 0f);
            cercueil.GetComponent<Animation>().AddClip(AnimationClip.Creer("Ouverture", 1f), "Cercueil_Ouverture");
            ghoulin = Ennemi<Ghoulin>(cercueil.transform.position, cercueil.gameObject);
            Moteur.Champ(cercueil, "ennemisCercueil", new ConstructeurEnnemi[] { ghoulin });
            Moteur.Remplir(cercueil);
        });
        Assert.False(ghoulin.gameObject.activeSelf);
        Marcher(1f, 1f);
        Moteur.Secondes(0.5f);
        // The heart count is read after the release and after Alex's walk, so only the Ghoulin's
        // hit is counted.
        cercueil.gameObject.SendMessage("ActiveGameObjectEnnemie");
        int coeurs = Alex.Donnees.PointsCoeur;
        Moteur.Secondes(3f);
        Assert.True(ghoulin.enabled);
        Assert.Null(ghoulin.transform.parent);
        Assert.Equal(Alex.transform.position, ghoulin.transform.position);
        Assert.Equal(coeurs - 1, Alex.Donnees.PointsCoeur);

        ChargeSol();
        Assert.True(ghoulin.Vaincu);
        // The head detaches first, then the end of the animation removes the body. After two
        // frames the head's clone must exist and the Ghoulin must be gone.
        ghoulin.gameObject.SendMessage("DetachementTete");
        ghoulin.gameObject.SendMessage("AnimationFinie");
        Moteur.Frames(2);
        // Unity's == reports a destroyed object as null, which Assert.Null on the C# reference
        // would not see.
        Assert.True(ghoulin == null);
        Assert.NotNull(GameObject.Find("tete(Clone)"));
        SansErreur();
    }

    /// <summary>
    /// Alex starts with 8 hearts. With a 9-second timer, the falling stones must have hurt him by
    /// 6.5 s, and he must be dead with 0 hearts at 10 s, with the volcano disabled. Five seconds
    /// later no stone may remain.
    /// </summary>
    [Fact]
    public void LeVolcanFaitTomberDesPierresSurAlexEtLeTueALaFinDuChrono()
    {
        VolcanQuiPeteUneDurite volcan = null;
        Scene("Test", contenu: () =>
        {
            volcan = new GameObject("Volcan", typeof(VolcanQuiPeteUneDurite)).GetComponent<VolcanQuiPeteUneDurite>();
            Moteur.Champ(volcan, "cailloux", Piege<PierreTombante>("Piege1"));
            Moteur.Champ(volcan, "autresColonnesLaves", new[] { Moteur.Enfant(volcan.gameObject, "Lave") });
            // The lava column starts hidden so the test can check that ActivePieges shows it.
            Moteur.Lire<GameObject[]>(volcan, "autresColonnesLaves")[0].SetActive(false);
        });
        ProjectDreamGeneral.ChronoActive(9);
        volcan.ActivePieges();
        Assert.True(GameObject.Find("Lave").activeSelf);
        Moteur.Secondes(6.5f);
        Assert.True(Alex.Donnees.PointsCoeur < 8);
        Moteur.Secondes(3.5f);
        Assert.Equal(0, Alex.Donnees.PointsCoeur);
        Assert.Equal(PlayerBehavior.Etat.Mort, Alex.RetourneEtat);
        Assert.False(volcan.enabled);
        Moteur.Secondes(5f);
        Assert.Empty(Object.FindObjectsOfType<PierreTombante>());
        SansErreur();
    }

    /// <summary>
    /// Three hazards are dropped one after another at (-5, 3). Each must reach Alex, cost exactly
    /// one heart and destroy itself. The heart count is read afresh before each one.
    /// </summary>
    [Fact]
    public void LaBouleDiscoLeMissileEtLeProjectileDuKaiserTombentSurAlexLeBlessentEtDisparaissent()
    {
        Scene("Test");
        // The Kaiser's projectile is built inline because the trigger, the Piege1 tag and the
        // landing clip sit on the projectile itself, not on an explosion child.
        GameObject kaiser = Moteur.Prefab("Projectile", typeof(SpriteRenderer), typeof(Animation), typeof(BoxCollider2D), typeof(ProjectileKaiserVonDisko));
        kaiser.tag = "Piege1";
        kaiser.GetComponent<BoxCollider2D>().isTrigger = true;
        kaiser.GetComponent<Animation>().AddClip(AnimationClip.Creer("Atterri", 0.5f), "Projectile_Atterri");
        Moteur.Remplir(kaiser.GetComponent<ProjectileKaiserVonDisko>());
        // The disco ball's explosion is Untagged and shown from the start; the missile's explosion
        // is hidden and tagged Piege1.
        foreach (GameObject prefab in new[] { Piege<BouleDiscoTombante>("Untagged", false), Piege<MissileKernel>("Piege1"), kaiser })
        {
            int coeurs = Alex.Donnees.PointsCoeur;
            GameObject piege = Object.Instantiate(prefab, new Vector3(-5f, 3f, 0f), Quaternion.identity);
            Attendre(() => piege == null);
            Assert.Equal(coeurs - 1, Alex.Donnees.PointsCoeur);
            Moteur.Secondes(1f);
        }
        SansErreur();
    }

    /// <summary>
    /// Frame by frame, while its sprite is shown, the missile's x may stay the same or grow but
    /// never go back toward its start. When the sprite goes off it must be within 0.1 of Alex.
    /// </summary>
    [Fact]
    public void LeMissileSuitSaCourbeJusquAAlexSansRevenirASonDepart()
    {
        Scene("Test");
        GameObject missile = Object.Instantiate(Piege<MissileKernel>("Piege1"), new Vector3(-5f, 3f, 0f), Quaternion.identity);
        SpriteRenderer sprite = missile.GetComponent<SpriteRenderer>();
        float x = missile.transform.position.x;
        // A frame runs before each check, so the first comparison is against the spawn x.
        for (Moteur.Frames(1); sprite.enabled; Moteur.Frames(1))
        {
            Assert.True(missile.transform.position.x >= x, "revenu vers son départ");
            x = missile.transform.position.x;
        }
        Assert.True(ProjectDreamGeneral.Distance(missile.transform, Alex.transform, 0.1f));
        SansErreur();
    }

    /// <summary>
    /// The plant's 6 × 2 trigger at x = 5 is reached after 0.3 s of walking. At that point the
    /// mouth is tagged Piege2 but Alex still has all 8 hearts. Walking 0.6 s more costs two hearts,
    /// and the two closing methods must set the tag back to Untagged.
    /// </summary>
    [Fact]
    public void LaPlanteCarnivoreMordAlexQuandIlEntreEtSaGueuleSeRendortALaFinDeLAnimation()
    {
        PlanteCarnivore plante = null;
        GameObject gueule = null;
        Scene("Test", contenu: () =>
        {
            plante = new GameObject("Plante", typeof(BoxCollider2D), typeof(Animator), typeof(PlanteCarnivore)).GetComponent<PlanteCarnivore>();
            plante.transform.position = new Vector3(5f, 0f, 0f);
            plante.GetComponent<BoxCollider2D>().isTrigger = true;
            plante.GetComponent<BoxCollider2D>().size = new Vector2(6f, 2f);
            gueule = Moteur.Enfant(plante.gameObject, "Gueule", typeof(BoxCollider2D));
            gueule.GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Champ(plante, "gueule", gueule);
            Moteur.Enfant(plante.gameObject, "Particules", typeof(ParticleSystem));
            Moteur.Remplir(plante);
        });
        Marcher(1f, 0.3f);
        Assert.Equal("Piege2", gueule.tag);
        Assert.Equal(8, Alex.Donnees.PointsCoeur);
        Marcher(1f, 0.6f);
        Assert.Equal(6, Alex.Donnees.PointsCoeur);
        plante.gameObject.SendMessage("MorsureAudioParticules");
        plante.gameObject.SendMessage("DesactiveMorsure");
        Assert.Equal("Untagged", gueule.tag);
        SansErreur();
    }

    /// <summary>
    /// Hashel needs two hits. After the first, and 4.6 s later, it has one hit, is not defeated and
    /// has moved off Alex. The two potions then land where Alex stood, and 2.5 s later the tag is
    /// back so the second hit defeats it.
    /// </summary>
    [Fact]
    public void HashelSeTeleporteEtLancePotionsSurAlexApresUnCoupEtTombeAuDeuxieme()
    {
        Hashel hashel = null;
        Scene("Test", contenu: () =>
        {
            hashel = Ennemi<Hashel>(new Vector3(-27f, 52f, 0f));
            GameObject potion = Moteur.Prefab("Potion", typeof(SpriteRenderer), typeof(Animation), typeof(TrailRenderer), typeof(BoxCollider2D), typeof(HashelProjectile));
            potion.GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Remplir(potion.GetComponent<HashelProjectile>(), 4);
            Moteur.Champ(hashel, "potion", potion);
            Moteur.Champ(hashel, "coupsNecessaires", 2);
        });
        Alex.transform.position = new Vector3(-27f, 54f, 0f);
        Moteur.Secondes(2f);
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(4.6f);
        Assert.Equal(1, hashel.CoupsRecus);
        Assert.False(hashel.Vaincu);
        Assert.NotEqual(Alex.transform.position, hashel.transform.position);

        // Each potion is made, thrown and counted in that order. The next potion starts only once
        // the previous projectile is gone.
        for (int i = 0; i < 2; i++)
        {
            hashel.gameObject.SendMessage("InstancePotion");
            hashel.gameObject.SendMessage("ActivePotionLancement");
            hashel.gameObject.SendMessage("IncrementeNombrePotion");
            Attendre(() => Object.FindFirstObjectByType<HashelProjectile>() == null);
        }
        // The engine's seed draws the two potions that call a Nonoss and a Ghoulin where Alex stood
        foreach (string appele in new[] { "nonoss(Clone)", "ghoulin(Clone)" }) Assert.Equal(Alex.transform.position, GameObject.Find(appele).transform.position);

        Moteur.Secondes(2.5f);
        // The tag coming back to EnemyStrong1 is what makes the second hit count.
        Assert.Equal("EnemyStrong1", hashel.tag);
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(0.6f);
        Assert.True(hashel.Vaincu);
        SansErreur();
    }

    /// <summary>
    /// Biku sits 4 units below Alex. In each round it turns its collider off for the first 3 s and
    /// drops a stone at Alex's x, and a hit then changes nothing. Once the collider is back, a hit
    /// counts: round 1 goes 0 to 1, and round 2 goes 1 to 2, which defeats it.
    /// </summary>
    [Fact]
    public void BikuFaitTomberDesPierresSurAlexDepuisLePlafondPuisTombeAuSecondCoupAuSol()
    {
        Biku biku = null;
        Scene("Test", contenu: () =>
        {
            biku = Ennemi<Biku>(new Vector3(0f, 46f, 0f));
            Moteur.Champ(biku, "coupsNecessaires", 2);
            // Unlike the volcano's stones, these explosions are Untagged.
            Moteur.Champ(biku, "cailloux", Piege<PierreTombante>("Untagged"));
        });
        Alex.transform.position = new Vector3(0f, 50f, 0f);
        for (int coup = 1; coup <= 2; coup++)
        {
            Moteur.Secondes(3f);
            Assert.False(biku.ColliderPrincipal.enabled);
            Assert.Equal(Alex.transform.position.x, Object.FindFirstObjectByType<PierreTombante>().transform.position.x);
            PlayerInput.Declencher("Frappe");
            Moteur.Secondes(9.5f);
            Assert.Equal(coup - 1, biku.CoupsRecus);
            Assert.True(biku.ColliderPrincipal.enabled);
            PlayerInput.Declencher("Frappe");
            Moteur.Secondes(0.6f);
            Assert.Equal(coup, biku.CoupsRecus);
            Assert.Equal(coup == 2, biku.Vaincu);
        }
        SansErreur();
    }

    /// <summary>
    /// The tutorial component is disabled but still counts defeats. The Zonion must have reached
    /// Alex during the scene's opening, and a single hit must remove it within 5 frames, leave its
    /// defeat effect and add one to the count.
    /// </summary>
    [Fact]
    public void UnZonionDuTutorielExploseAuPremierCoupEtCompteCommeVaincu()
    {
        ZonionSPC zonion = null;
        ReineDesFeesTutoriel tutoriel = null;
        Scene("Test", contenu: () =>
        {
            tutoriel = new GameObject("Reine", typeof(ReineDesFeesTutoriel)).GetComponent<ReineDesFeesTutoriel>();
            tutoriel.enabled = false;
            zonion = Ennemi<ZonionSPC>(new Vector3(4f, 0f, 0f));
        });
        Assert.Equal(Alex.transform.position, zonion.transform.position);
        PlayerInput.Declencher("Frappe");
        Moteur.Frames(5);
        Assert.True(zonion == null);
        Assert.NotNull(GameObject.Find("vaincuEffet(Clone)"));
        Assert.Equal(1, tutoriel.EnnemisVaincus);
        SansErreur();
    }

    /// <summary>
    /// Each hit sends the mini-boss more than 1 unit away with its tag cleared. After 3 s the hit
    /// count equals the round, and the tag is back to EnemyStrong1 except after the second hit,
    /// which defeats it.
    /// </summary>
    [Fact]
    public void UnMiniBossFuitQuandIlEstFrappeEtNEstVaincuQuAuCoupQuIlLuiFaut()
    {
        MiniBossStandard caporal = null;
        Scene("Test", contenu: () => { caporal = Ennemi<MiniBossStandard>(new Vector3(4f, 0f, 0f)); Moteur.Champ(caporal, "coupsNecessaires", 2); });
        for (int coup = 1; coup <= 2; coup++)
        {
            PlayerInput.Declencher("Frappe");
            Moteur.Secondes(0.4f);
            Assert.Equal("Untagged", caporal.tag);
            Assert.True(Vector3.Distance(Alex.transform.position, caporal.transform.position) > 1f);
            Moteur.Secondes(2.6f);
            Assert.Equal(coup, caporal.CoupsRecus);
            Assert.Equal(coup == 2, caporal.Vaincu);
            Assert.Equal(coup == 2 ? "Untagged" : "EnemyStrong1", caporal.tag);
        }
        SansErreur();
    }
}
