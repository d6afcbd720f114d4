/*
 * Runs the game's floor mechanisms in test scenes and checks what a ground slam from Alex does to
 * them: a jungle cage, a chapel grille on a timer, temple and baron switches, a cannon, cracked
 * floors and several platforms. Each test builds its scene through a content callback that wires
 * components with Moteur.Champ. It then slams with ChargeSol, lets game time pass with
 * Moteur.Secondes or Attendre, and asserts positions, tags, flags and the text of the saved
 * MondesData0.json. Tests that check what is kept across a reload use SceneRechargeable, so
 * loading the scene by name runs the same callback again and points the captured variables at the
 * new objects.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The floor switches, cracked floors and platforms that MecanismesTests does not run.</summary>
public class MecanismesSuiteTests : Jeu
{
    /// <summary>A switch, a platform or a floor as a scene holds it: its fields set, the others wired to blank objects.</summary>
    private static T Objet<T>(string nom, Vector3 position, params (string champ, object valeur)[] champs) where T : Component
    {
        // Every mechanism object gets the same sprite, animator, particle system and box collider,
        // whatever T is, so one helper serves switches, platforms and floors alike.
        GameObject go = new GameObject(nom, typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem), typeof(BoxCollider2D), typeof(T));
        go.transform.position = position;
        // With isTrigger set, the box reports overlaps instead of physically blocking bodies that
        // touch it.
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        T composant = go.GetComponent<T>();
        // The named values are set before Remplir runs, so Remplir only deals with the fields
        // still left and does not overwrite a named value with a blank object.
        foreach (var (champ, valeur) in champs) Moteur.Champ(composant, champ, valeur);
        Moteur.Remplir(composant);
        return composant;
    }

    /// <summary>The scene, registered so that Recharger loads it again with the same objects.</summary>
    private static void SceneRechargeable(string nom, SceneBase.Monde monde, Action contenu)
    {
        // The registered builder first makes the base gameplay scene for this world and then runs
        // contenu. Because contenu assigns the test's captured variables, each reload points them
        // at the freshly built objects, and the asserts after a reload read those.
        Moteur.EnregistrerScene(nom, () => { Prefabs.Scene(nom, SceneBase.TypeScene.Gameplay, monde); contenu(); });
        // This builds the first load directly. The registration above only serves later loads by
        // name.
        Scene(nom, monde: monde, contenu: contenu);
    }

    /// <summary>
    /// Half a second of game time lets the reloaded scene start up before the test reads its
    /// objects.
    /// </summary>
    private static void Recharger(string nom) { SceneManager.LoadScene(nom); Moteur.Secondes(0.5f); }

    [Fact]
    public void LaCageOuverteLacheLaFeeEtResteOuverteAuChargement()
    {
        // The fairy starts at (-30, 10) and is expected to come to rest here after the cage opens.
        Vector3 chute = new Vector3(-30.5f, 1.5f, 0f);
        GameObject fee = null, priorite = null;
        SceneRechargeable("JungleSud", SceneBase.Monde.ArchipelPacifique, () =>
        {
            fee = Objet<Fee>("Fee", new Vector3(-30f, 10f, 0f), ("enHauteur", true), ("couleurLight", new Color[9])).gameObject;
            // The fairy's collider starts disabled, so a later enabled collider shows the cage
            // released it.
            fee.GetComponent<BoxCollider2D>().enabled = false;
            Moteur.Champ(fee.GetComponent<Fee>(), "ombre", Moteur.Enfant(fee, "Ombre", typeof(SpriteRenderer)));
            Moteur.Enfant(fee, "Eclat", typeof(Light2D), typeof(TrailRenderer));
            priorite = new GameObject("Priorite");
            // The priority object starts inactive, so its activation can be asserted once the cage
            // opens.
            priorite.SetActive(false);
            Objet<CageJungleSud>("Cage", Vector3.zero, ("fee", fee), ("feeChangementPriorite", priorite), ("elementsCage", new[] { new GameObject("Barreau") }));
        });

        ChargeSol();
        // Four seconds covers the whole opening sequence: by then Alex is free, the fairy has
        // landed and no longer returns to its height.
        Moteur.Secondes(4f);
        Assert.False(Alex.Blocage);
        Assert.Equal(chute, fee.transform.position);
        Assert.True(fee.GetComponent<BoxCollider2D>().enabled && !fee.GetComponent<Fee>().RetourneEnHauteur);
        Assert.True(priorite.activeSelf);
        // The opened flag must be in the save text, because the reload below depends on it.
        Assert.Contains("\"cageJungleSudOuverte\": true", Sauvegarde("MondesData0.json"));

        // Within Recharger's half second, the fairy is already at its landing point and the bar
        // object no longer exists.
        Recharger("JungleSud");
        Assert.Equal(chute, fee.transform.position);
        Assert.Null(GameObject.Find("Barreau"));
        SansErreur();
    }

    [Fact]
    public void LaGrilleSOuvrePuisSeRefermeALaFinDuChronoEtLesInterrupteursRemontent()
    {
        GrilleChapelle a = null, b = null;
        Scene("Chapelle", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            Animation grille = new GameObject("Grille", typeof(Animation)).GetComponent<Animation>();
            grille.AddClip(AnimationClip.Creer("Ouverture", 1f), "ManoirDeBlacktruveOuvertureGrille");
            grille.AddClip(AnimationClip.Creer("Fermeture", 1f), "ManoirDeBlacktruveFermetureGrille");
            // Only switch A is given a time limit (3). Each switch refers to the other, so A's
            // link to B can only be set once B exists.
            a = Objet<GrilleChapelle>("InterrupteurA", Vector3.zero, ("grille", grille), ("tempsImparti", 3));
            b = Objet<GrilleChapelle>("InterrupteurB", new Vector3(10f, 0f, 0f), ("grille", grille), ("autreInterrupteur", a));
            Moteur.Champ(a, "autreInterrupteur", b);
            // The camera placement object is read back from A and moved, so the cutscene has a
            // point to frame.
            Moteur.Lire<Transform>(a, "placementCamera").position = new Vector3(5f, 5f, 0f);
        });

        ChargeSol();
        // One slam from the origin is expected to press both switches, even with B at x = 10.
        Attendre(() => !Alex.Blocage);
        Assert.True(a.DejaEnfonce && b.DejaEnfonce);
        Assert.True(ProjectDreamGeneral.ChronoRetourneActivation());
        // Five seconds passes the 3-second limit plus the one-second closing clip, so both
        // switches are up again and the chrono is off.
        Moteur.Secondes(5f);
        Assert.False(a.DejaEnfonce || b.DejaEnfonce);
        Assert.False(ProjectDreamGeneral.ChronoRetourneActivation());
        SansErreur();
    }

    [Fact]
    public void LaPorteDuTempleSOuvreAuSecondInterrupteurEtUneTroisiemeChargeNeChangeRien()
    {
        GameObject porte = null, teleporteur = null;
        SceneRechargeable("TempleBiku", SceneBase.Monde.ArchipelPacifique, () =>
        {
            porte = new GameObject("Porte", typeof(BoxCollider2D));
            porte.transform.position = new Vector3(5f, 59f, 0f);
            teleporteur = new GameObject("Teleporteur");
            teleporteur.SetActive(false);
            // Two switches, numbered 0 and 1 and set 3 units apart, share one door and one
            // teleporter.
            for (int i = 0; i < 2; i++)
            {
                OuvertureTempleBiku interrupteur = Objet<OuvertureTempleBiku>("Interrupteur", new Vector3(3f * i, 0f, 0f), ("interrupteur", i), ("porteBiku", porte), ("teleporteurTemple", teleporteur));
                Moteur.Lire<Transform>(interrupteur, "centrageCamera").position = new Vector3(5f, 10f, 0f);
            }
        });

        ChargeSol();
        // The first slam presses only switch 0 and records step 1.
        Assert.Equal(1, Mondes.ArchipelPacifique().EtapesInterrupteurTempleBiku);
        // Marcher moves Alex to the second switch before the next slam.
        Marcher(1f, 0.4f);
        ChargeSol();
        Attendre(() => !Alex.Blocage);
        // The door has risen from y = 59 to y = 63.5.
        Assert.Equal(63.5f, porte.transform.position.y);
        Assert.True(teleporteur.activeSelf);
        Assert.Contains("\"etapesInterrupteurTempleBiku\": 2", Sauvegarde("MondesData0.json"));
        // A third slam on a switch that is already pressed leaves the step count at 2.
        ChargeSol();
        Assert.Equal(2, Mondes.ArchipelPacifique().EtapesInterrupteurTempleBiku);

        Recharger("TempleBiku");
        // After a reload, the saved step 2 hides the door outright instead of replaying its rise,
        // and both switches come back pressed.
        Assert.False(porte.activeSelf);
        Assert.True(teleporteur.activeSelf);
        Assert.All(UnityEngine.Object.FindObjectsOfType<OuvertureTempleBiku>(), t => Assert.True(t.DejaEnfonce));
        SansErreur();
    }

    [Fact]
    public void LeCanonTireUnBouletQuiFrappeLaPotencePuisSeRecharge()
    {
        CapitalBounCanon canon = null; GameObject potence = null;
        Scene("CapitalBoun", monde: SceneBase.Monde.ArchipelPacifique, contenu: () =>
        {
            // The ball is a prefab that the cannon instantiates. A kinematic body ignores gravity
            // and forces, and a trigger collider reports overlaps instead of bouncing.
            GameObject boulet = Moteur.Prefab("Boulet", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CapitalBounBoulet));
            boulet.GetComponent<Rigidbody2D>().isKinematic = true;
            boulet.GetComponent<BoxCollider2D>().isTrigger = true;
            Moteur.Champ(boulet.GetComponent<CapitalBounBoulet>(), "effetExplosion", Moteur.Prefab("Explosion"));
            potence = new GameObject("Potence", typeof(BoxCollider2D));
            potence.transform.position = new Vector3(10f, 5f, 0f);
            // The cannon fires from (2, 5) toward the gallows' position, (10, 5).
            canon = Objet<CapitalBounCanon>("Canon", Vector3.zero, ("positionTir", new Vector3(2f, 5f, 0f)), ("destinationBoulet", potence.transform.position), ("bouletCanon", boulet));
        });

        ChargeSol();
        Assert.True(canon.DejaEnfonce);
        // Hitting the gallows tags it PlayerBlow. Half a second later it is Untagged again and no
        // ball clone is left.
        Attendre(() => potence.tag == "PlayerBlow");
        Moteur.Secondes(0.5f);
        Assert.Equal("Untagged", potence.tag);
        Assert.Null(GameObject.Find("Boulet(Clone)"));
        // Three more seconds and the cannon switch is up again, ready to fire another ball.
        Moteur.Secondes(3f);
        Assert.False(canon.DejaEnfonce);
        SansErreur();
    }

    [Fact]
    public void ChaqueInterrupteurDuBaronCompteUneFoisEtTousArretentSaToupie()
    {
        BaronVonBlacktruve baron = null; BaronVonBlacktruveGeneral general = null; BaronInterrupteurs[] interrupteurs = null;
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            GameObject arene = new GameObject("Arene", typeof(BoxCollider2D), typeof(BaronVonBlacktruveGeneral));
            arene.transform.position = new Vector3(-50f, 0f, 0f);
            general = arene.GetComponent<BaronVonBlacktruveGeneral>();
            // The baron is a child of the arena, and the general component holds both it and the
            // Kaiser child.
            baron = Moteur.Enfant(arene, "Baron", typeof(Animator), typeof(BoxCollider2D), typeof(BaronVonBlacktruve)).GetComponent<BaronVonBlacktruve>();
            baron.transform.position = new Vector3(37.5f, 76.5f, 0f);
            Moteur.Champ(general, "baronVonBlacktruve", baron.gameObject);
            Moteur.Champ(general, "kaiserVonDisko", Moteur.Enfant(arene, "Kaiser", typeof(Animator)));
            Moteur.Remplir(general);
            interrupteurs = new[] { Objet<BaronInterrupteurs>("I0", Vector3.zero, ("baron", baron)), Objet<BaronInterrupteurs>("I1", new Vector3(3f, 0f, 0f), ("baron", baron)) };
        });
        // What the fight's second phase does: the switches shown, the spin started (its animation event).
        foreach (BaronInterrupteurs interrupteur in interrupteurs) interrupteur.gameObject.SetActive(true);
        // Starts the phase-2 spin coroutine and sends the animation event by hand. Two frames
        // later the spinning baron carries the strong-enemy tag.
        baron.StartCoroutine(baron.TournoiePhase2());
        baron.SendMessage("ActiveTournoie");
        Moteur.Frames(2);
        Assert.Equal("EnemyStrong1", baron.tag);

        // Two slams on the same switch count only once.
        ChargeSol();
        ChargeSol();
        Assert.Equal(1, baron.InterrupteursCompte);
        Marcher(1f, 0.4f);
        // A slam on the second switch stops the spin, and the baron's tag drops to Untagged.
        ChargeSol();
        Assert.Equal("Untagged", baron.tag);
        // Ending the stop animation by hand lets the general record exactly one hit.
        baron.SendMessage("AnimationFinie");
        Moteur.Secondes(0.5f);
        Assert.Equal(1, general.CoupsRecus);
        SansErreur();
    }

    [Fact]
    public void LaChargeSolBriseLeSolFissureOuvreSaSortieEtLeGardeAuChargement()
    {
        Sprite trou = new Sprite { name = "Trou" }; SolFissure sol = null;
        SceneRechargeable("BlackEye", SceneBase.Monde.ArchipelPacifique, () =>
        {
            sol = Objet<SolFissure>("Sol", Vector3.zero, ("trou", trou));
            // The exit is a ChangeurScene child of the floor.
            Moteur.Enfant(sol.gameObject, "Sortie", typeof(ChangeurScene));
        });
        // GameObject.Find skips inactive objects, so null here means the exit starts hidden.
        Assert.Null(GameObject.Find("Sortie"));

        ChargeSol();
        Assert.Equal(trou, sol.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(GameObject.Find("Sortie"));
        Assert.Contains("\"blackEyeSolFissure\": true", Sauvegarde("MondesData0.json"));

        // After the reload, the saved flag shows the hole sprite and the exit without another
        // slam.
        Recharger("BlackEye");
        Assert.Equal(trou, sol.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(GameObject.Find("Sortie"));
        SansErreur();
    }

    [Fact]
    public void LaChargeSolBriseLeSolDuCimetiereDontLaSortieEstCacheeDansLaScene()
    {
        Sprite trou = new Sprite { name = "Trou" }; SolFissureCimetiere sol = null;
        Scene("Cimetiere", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            sol = Objet<SolFissureCimetiere>("Sol", Vector3.zero, ("trou", trou));
            // Here the scene itself deactivates the exit, and the slam has to activate it.
            Moteur.Enfant(sol.gameObject, "Sortie", typeof(ChangeurScene)).SetActive(false);
        });

        ChargeSol();
        Assert.Equal(trou, sol.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(GameObject.Find("Sortie"));
        Assert.Contains("\"cimetiereSolFissure\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }

    [Fact]
    public void LePontFragileTrembleTombeSiAlexResteDessusPuisRevient()
    {
        PontFragile pont = null;
        // The bridge is set to fall after 3 s, move at speed 2 and wait 1 s.
        Scene("Test", contenu: () => pont = Objet<PontFragile>("Pont", Vector3.zero, ("delaisAvantChute", 3f), ("vitesse", 2f), ("tempsAttente", 1f)));
        Animator animator = pont.GetComponent<Animator>();
        // Alex starts on the bridge at the origin, so it trembles at once and becomes his parent.
        Assert.True(animator.GetBool("Tremble"));
        Assert.Equal(pont.transform, Alex.transform.parent);

        Moteur.Secondes(3f);
        Assert.False(animator.GetBool("Tremble"));
        // After the 3-second delay, the bridge has stopped trembling and dropped below y = -2.4.
        Assert.True(pont.transform.position.y < -2.4f);
        Moteur.Secondes(1.5f);
        // 1.5 s later it is back at the origin.
        Assert.Equal(Vector3.zero, pont.transform.position);
        SansErreur();
    }

    [Fact]
    public void LaGrosseCaisseCouleSousAlexLePontArcEnCielNeLePorteQuActifEtLeBoursainFaitSaBoucle()
    {
        GrosseCaisse caisse = null; PontArcEnCiel inactif = null, actif = null; Boursain boursain = null;
        Scene("Test", contenu: () =>
        {
            caisse = Objet<GrosseCaisse>("Caisse", Vector3.zero);
            inactif = Objet<PontArcEnCiel>("PontInactif", new Vector3(3f, 0f, 0f), ("tailleX", 5f));
            // Only the second bridge is active. The loop below gives both bridges an Apparence
            // child with a mesh renderer.
            actif = Objet<PontArcEnCiel>("PontActif", new Vector3(7f, 0f, 0f), ("tailleX", 5f), ("pontActif", true));
            foreach (PontArcEnCiel pont in new[] { inactif, actif }) Moteur.Enfant(pont.gameObject, "Apparence", typeof(MeshRenderer));
            boursain = new GameObject("Boursain", typeof(Boursain)).GetComponent<Boursain>();
            boursain.transform.position = new Vector3(20f, 0f, 0f);
            // No LineRenderer is added here; the one read comes with Boursain, and its two points
            // set a path 4 units straight up.
            LineRenderer ligne = boursain.GetComponent<LineRenderer>();
            ligne.positionCount = 2;
            ligne.SetPosition(0, boursain.transform.position);
            ligne.SetPosition(1, new Vector3(20f, 4f, 0f));
            Moteur.Champ(boursain, "vitesse", 2f);
        });
        Assert.True(caisse.GetComponent<Animator>().GetBool("Coule"));
        Assert.Equal(caisse.transform, Alex.transform.parent);
        // The inactive bridge's appearance has zero width, and the active one's material alpha is
        // 0.85.
        Assert.Equal(0f, inactif.TransformApparence.localScale.x);
        Assert.Equal(0.85f, actif.Apparence.material.GetFloat("_Alpha"));

        // Walking off the crate stops its sinking and unparents Alex. A further walk lands him on
        // the active bridge, which takes him as its child.
        Marcher(1f, 0.4f);
        Assert.False(caisse.GetComponent<Animator>().GetBool("Coule"));
        Assert.Null(Alex.transform.parent);
        Marcher(1f, 0.5f);
        Assert.Equal(actif.transform, Alex.transform.parent);
        // Up its line in 2 s, back down to its first point in 2 s, then up again: 1 unit up after 4.5 s.
        Moteur.Secondes(2.1f);
        // The last argument compares to three decimal places, which absorbs frame-step drift.
        Assert.Equal(1f, boursain.transform.position.y, 3);
        SansErreur();
    }
}
