/*
 * Checks switch-driven mechanisms (a jungle switch that starts a moving platform, a two-switch
 * footbridge and the shed crate puzzle) and how a moving platform carries Alex. One helper builds
 * a switch of a given ConstructeurInterrupteur type with its enHauteur flag; another builds a
 * BasePlateformeMobile whose path is the points of its LineRenderer. Scenes that are reloaded
 * register a local Contenu function with Moteur.EnregistrerScene and also pass it to Scene. That
 * way the first build and the reload wire the same objects, and the captured variables are
 * reassigned to the new ones. Assertions read Alex's state, object positions and the
 * MondesData0.json save text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class MecanismesTests : Jeu
{
    private static T Interrupteur<T>(Vector3 position, bool enHauteur = false) where T : ConstructeurInterrupteur
    {
        GameObject go = new GameObject("Interrupteur", typeof(SpriteRenderer), typeof(Animator), typeof(T));
        go.transform.position = position;
        T interrupteur = go.GetComponent<T>();
        // enHauteur marks a raised switch. The first test expects a floor-level slam to press only
        // the switch without this flag.
        Moteur.Champ(interrupteur, "enHauteur", enHauteur);
        return interrupteur;
    }

    private static BasePlateformeMobile Plateforme(float vitesse, float attente, params Vector3[] points)
    {
        GameObject go = new GameObject("Plateforme", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BasePlateformeMobile));
        // The platform starts on its first point.
        go.transform.position = points[0];
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        // No LineRenderer is added above; the one read here comes with BasePlateformeMobile, and
        // the positions written into it form the path.
        LineRenderer ligne = go.GetComponent<LineRenderer>();
        ligne.positionCount = points.Length;
        for (int i = 0; i < points.Length; i++) ligne.SetPosition(i, points[i]);
        BasePlateformeMobile plateforme = go.GetComponent<BasePlateformeMobile>();
        plateforme.Vitesse = vitesse;
        plateforme.TempsAttente = attente;
        return plateforme;
    }

    [Fact]
    public void LaChargeSolEnfonceLInterrupteurDeSaHauteurQuiDemarreLaPlateformeEtSauvegardeEtResteEnfonceAuChargement()
    {
        BasePlateformeMobile auSol = null, enHauteur = null;
        MecanismeJungleSud interrupteurAuSol = null;
        void Contenu()
        {
            // Both platforms run 4 units along x, one at floor height and one at y = 5.
            auSol = Plateforme(2f, 0f, new Vector3(20f, 0f, 0f), new Vector3(24f, 0f, 0f));
            enHauteur = Plateforme(2f, 0f, new Vector3(20f, 5f, 0f), new Vector3(24f, 5f, 0f));
            foreach (var (plateforme, haut) in new[] { (auSol, false), (enHauteur, true) })
            {
                // Both switches sit at the origin under Alex and differ only in enHauteur.
                MecanismeJungleSud interrupteur = Interrupteur<MecanismeJungleSud>(Vector3.zero, haut);
                Moteur.Champ(interrupteur, "mecanisme", plateforme);
                // A 3-second press sound, named so the reload check can look for it.
                Moteur.Champ(interrupteur, "sonEnfoncement", AudioClip.Creer("Enfoncement", 3f));
                Moteur.Remplir(interrupteur);
                Moteur.Lire<Transform>(interrupteur, "centrageCamera").position = new Vector3(5f, 3f, 0f);
                if (!haut) interrupteurAuSol = interrupteur;
            }
        }
        Moteur.EnregistrerScene("JungleSud", () => { Prefabs.Scene("JungleSud", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ArchipelPacifique); Contenu(); });
        Scene("JungleSud", monde: SceneBase.Monde.ArchipelPacifique, contenu: Contenu);

        ChargeSol();
        // The press blocks Alex for its camera sequence, and five seconds is long enough for it to
        // end.
        Assert.True(Alex.Blocage);
        Moteur.Secondes(5f);

        Assert.False(Alex.Blocage);
        Assert.True(auSol.SeDeplace);
        Assert.NotEqual(new Vector3(20f, 0f, 0f), auSol.transform.position);
        Assert.False(enHauteur.SeDeplace);
        Assert.Equal(new Vector3(20f, 5f, 0f), enHauteur.transform.position);
        Assert.Contains("\"plateformeMobileJungleSud\": true", Sauvegarde("MondesData0.json"));

        // On reload, the saved flag restarts the low platform and shows its switch pressed. A new
        // slam must not play the press sound again.
        SceneManager.LoadScene("JungleSud");
        Moteur.Secondes(1.5f);
        Assert.True(auSol.SeDeplace);
        Assert.True(interrupteurAuSol.DejaEnfonce);
        ChargeSol();
        // No AudioSource may hold the Enfoncement clip, so the press is not replayed.
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.clip != null && a.clip.name == "Enfoncement");
        SansErreur();
    }

    [Fact]
    public void LesDeuxInterrupteursAbaissentLaPasserelleEtUneTroisiemeChargeNeChangeRien()
    {
        Animator passerelle = null;
        void Contenu()
        {
            passerelle = new GameObject("Passerelle", typeof(Animator)).GetComponent<Animator>();
            // Two switches, numbered 0 and 1 and set 3 units apart, share the footbridge animator.
            for (int i = 0; i < 2; i++)
            {
                PasserelleIleEstInterrupteur interrupteur = Interrupteur<PasserelleIleEstInterrupteur>(new Vector3(3f * i, 0f, 0f));
                Moteur.Champ(interrupteur, "interrupteur", i);
                Moteur.Champ(interrupteur, "animatorPasserelle", passerelle);
                Moteur.Remplir(interrupteur);
            }
        }
        Moteur.EnregistrerScene("IleEst", () => { Prefabs.Scene("IleEst", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ArchipelPacifique); Contenu(); });
        Scene("IleEst", monde: SceneBase.Monde.ArchipelPacifique, contenu: Contenu);

        ChargeSol();
        Assert.Equal(1, Mondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst);
        // Twenty frames of right input carry Alex from the first switch to the second.
        Input.DefinirAxe("Horizontal", 1f);
        Moteur.Frames(20);
        Input.DefinirAxe("Horizontal", 0f);
        ChargeSol();
        Moteur.Secondes(4f);
        Assert.False(Alex.Blocage);
        Assert.Contains("\"etapesInterrupteurPasserelleEst\": 2", Sauvegarde("MondesData0.json"));

        // A third slam leaves the step count at 2 and does not block Alex again.
        ChargeSol();
        Moteur.Secondes(1f);
        Assert.Equal(2, Mondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst);
        Assert.False(Alex.Blocage);

        SceneManager.LoadScene("IleEst");
        Moteur.Secondes(0.5f);
        // After the reload, the animator's Fini flag is already set from the saved step count.
        Assert.True(passerelle.GetBool("Fini"));
        SansErreur();
    }

    /// <summary>The shed: a crate under Alex and another aside, the goal zone under the first one, and the fairy.</summary>
    private static GameObject Cabanon()
    {
        GameObject fee = null;
        Scene("Cabanon", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () =>
        {
            GameObject effetFrappe = Moteur.Prefab("EffetFrappe");
            // The first crate sits just under Alex at y = -1.5, and the second is set aside at (6,
            // 6).
            foreach (Vector3 position in new[] { new Vector3(0f, -1.5f, 0f), new Vector3(6f, 6f, 0f) })
            {
                GameObject caisse = new GameObject("Caisse", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CabanonCaisse));
                caisse.transform.position = position;
                Moteur.Champ(caisse.GetComponent<CabanonCaisse>(), "effetFrappe", effetFrappe);
            }
            // The goal zone is drawn with two boxes that a crate entering from above crosses together.
            GameObject but = new GameObject("But", typeof(CabanonPuzzle));
            // The goal lies 7 units below the first crate.
            but.transform.position = new Vector3(0f, -8.5f, 0f);
            foreach (float largeur in new[] { 2f, 4f })
            {
                BoxCollider2D zone = but.AddComponent<BoxCollider2D>();
                zone.isTrigger = true;
                // The two boxes are 2 and 4 wide and both 3 tall, on the same center.
                zone.size = new Vector2(largeur, 3f);
            }
            fee = new GameObject("Fee");
            Moteur.Champ(but.GetComponent<CabanonPuzzle>(), "fee", fee);
            Moteur.Champ(but.GetComponent<CabanonPuzzle>(), "feeEffet", Moteur.Prefab("FeeEffet"));
        });
        // Returned so that tests can check where the fairy ends up.
        return fee;
    }

    [Fact]
    public void UneCaisseFrappeeDansLeButDonneLaFeeUneFois()
    {
        GameObject fee = Cabanon();
        // The strike sends the crate under Alex down toward the goal, and seven seconds covers the
        // fall and the reward.
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(7f);

        // The crates remain as bodies, all kinematic, but none still has a CabanonCaisse
        // component.
        Assert.Empty(Object.FindObjectsOfType<CabanonCaisse>());
        Assert.True(Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == "Caisse").All(r => r.isKinematic));
        Assert.Equal(new Vector3(-0.5f, 16f, 0f), fee.transform.position);
        // Exactly one effect clone means the reward ran once, even though the crate crossed both
        // goal boxes.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "FeeEffet(Clone)");
        Assert.Contains("\"cabanonReussi\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }

    [Fact]
    public void AlexQuiTraverseLeButOuReposeLaCaisseNAnnulePasLaFee()
    {
        GameObject fee = Cabanon();
        PlayerInput.Declencher("Frappe");
        // Holding down for 2 s takes Alex below y = -11, through the goal zone at y = -8.5, while
        // the crate falls.
        Input.DefinirAxe("Vertical", -1f);
        Moteur.Secondes(2f);
        Input.DefinirAxe("Vertical", 0f);
        Assert.True(Alex.transform.position.y < -11f);
        Moteur.Secondes(5f);

        Assert.Equal(new Vector3(-0.5f, 16f, 0f), fee.transform.position);
        Assert.Contains("\"cabanonReussi\": true", Sauvegarde("MondesData0.json"));
        SansErreur();
    }

    [Fact]
    public void UnePlateformeEmporteAlexLeLongDeSesPointsEtLeLacheQuandIlEnSort()
    {
        BasePlateformeMobile plateforme = null;
        Scene("Test", contenu: () =>
        {
            // The path is (0,0) → (4,0) → (4,4), at speed 2 with a 1 s pause at each point.
            plateforme = Plateforme(2f, 1f, Vector3.zero, new Vector3(4f, 0f, 0f), new Vector3(4f, 4f, 0f));
            plateforme.SeDeplace = true;
        });

        // The 4 units at speed 2 take 2 s, so at 3 s the platform is still pausing on (4, 0), with
        // Alex on it at the same position.
        Moteur.Secondes(3f);
        Assert.Equal(plateforme.transform, Alex.transform.parent);
        Assert.True(Alex.RetourneSurPlateformeMobile);
        // Vector3 == compares within Unity's small tolerance, unlike the exact comparison of
        // Assert.Equal.
        Assert.True(new Vector3(4f, 0f, 0f) == plateforme.transform.position);
        Assert.True(plateforme.transform.position == Alex.transform.position);

        // After 1.5 s more, the pause is over and the platform has climbed past y = 0.5, still
        // carrying Alex.
        Moteur.Secondes(1.5f);
        Assert.True(plateforme.transform.position.y > 0.5f);
        Assert.True(plateforme.transform.position == Alex.transform.position);

        // Ten frames of left input walk Alex off the platform. He is then unparented, and his
        // position stays the same for the next second.
        Input.DefinirAxe("Horizontal", -1f);
        Moteur.Frames(10);
        Input.DefinirAxe("Horizontal", 0f);
        Assert.Null(Alex.transform.parent);
        Assert.False(Alex.RetourneSurPlateformeMobile);
        Vector3 lache = Alex.transform.position;
        Moteur.Secondes(1f);
        Assert.Equal(lache, Alex.transform.position);
        SansErreur();
    }
}
