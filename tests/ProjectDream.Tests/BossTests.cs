/*
 * Two xUnit tests drive boss fights through scenes built in code: each creates the arena and its
 * reward, walks Alex into the boss's trigger zone, advances simulated time and checks the fight
 * flags, where the reward ends up and what was saved. The manor test also registers its builder
 * under the scene name "Manoir", so the later SceneManager.LoadScene rebuilds the same contents
 * and can show that a beaten mini-boss stays gone. The Capital Boun test skips the long fight by
 * setting phase and hit counters directly, then sends by hand the messages the boss's animation
 * events would send.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : Jeu
{
    /// <summary>The Nonoss horde of the manor (one Nonoss in the first wave, none in the second), its zone on
    /// Alex's right, and the reward fairy.</summary>
    private static void ManoirHorde()
    {
        // The horde is given two dialogues at the end of this method, so a dialogue box is built
        // first.
        BoiteDialogue();
        GameObject fee = new GameObject("Fee", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Identificateur), typeof(Fee));
        fee.tag = "Fee";
        // The fairy starts far off at (30, 30); the test expects it moved to positionFee, (10, 5),
        // once the horde is beaten.
        fee.transform.position = new Vector3(30f, 30f, 0f);
        fee.GetComponent<BoxCollider2D>().isTrigger = true;
        Moteur.Enfant(fee, "Eclat", typeof(Light2D));
        // Nine default colours fill the array; no test here checks their values.
        Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
        Moteur.Remplir(fee.GetComponent<Fee>());

        GameObject horde = new GameObject("HordeNonoss", typeof(BoxCollider2D), typeof(AudioSource), typeof(HordeNonossGeneral));
        horde.transform.position = new Vector3(4f, 0f, 0f);
        // Centred at x = 4, the 2×2 collider covers x from 3 to 5, on Alex's right, where Marcher
        // takes him to start the fight.
        horde.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        HordeNonossGeneral general = horde.GetComponent<HordeNonossGeneral>();
        Moteur.Remplir(Moteur.Enfant(horde, "EffetDisco", typeof(ParticleSystem), typeof(EffetDiscoManoir)).GetComponent<EffetDiscoManoir>());

        GameObject nonoss = Moteur.Enfant(horde, "Nonoss", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Nonoss), typeof(HordeNonoss));
        nonoss.tag = "EnemyStrong1";
        nonoss.transform.position = new Vector3(4f, 4f, 0f);
        Moteur.Champ(nonoss.GetComponent<Nonoss>(), "velocite", 3f);
        Moteur.Champ(nonoss.GetComponent<Nonoss>(), "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
        Moteur.Remplir(nonoss.GetComponent<Nonoss>());
        // Wave 1 matches nonossVague1 below, which holds this single Nonoss.
        Moteur.Champ(nonoss.GetComponent<HordeNonoss>(), "vague", 1);

        // The general's fields are set after Remplir, so these values win over anything it put in
        // the same fields.
        Moteur.Remplir(general);
        Moteur.Champ(general, "feeGagnee", fee);
        Moteur.Champ(general, "positionFee", new Vector3(10f, 5f, 0f));
        Moteur.Champ(general, "nonossVague1", new[] { nonoss });
        // Both second-wave arrays are empty, so beating the one first-wave Nonoss is the whole
        // fight.
        Moteur.Champ(general, "nonossVague2", new GameObject[0]);
        Moteur.Champ(general, "nonossVague2Ombre", new GameObject[0]);
        Moteur.Champ(general, "dialogues", DialoguesVides(2));
    }

    [Fact]
    public void UnMiniBossVaincuEnregistreSonDrapeauPlaceLaFeeSauvegardeEtNeRevientPas()
    {
        // Registering the builder lets SceneManager.LoadScene("Manoir") rebuild the scene later;
        // Scene then builds it now as the current scene.
        Moteur.EnregistrerScene("Manoir", () => { Prefabs.Scene("Manoir", SceneBase.TypeScene.Gameplay, SceneBase.Monde.ManoirDeBlacktruve); ManoirHorde(); });
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: ManoirHorde);
        HordeNonossGeneral general = UnityEngine.Object.FindFirstObjectByType<HordeNonossGeneral>();
        Nonoss nonoss = general.GetComponentInChildren<Nonoss>();

        Marcher(1f, 0.5f);
        Moteur.Secondes(1f);
        Assert.True(general.CombatEngage);
        Assert.True(nonoss.enabled);

        // After two more seconds one strike is expected to leave the only Nonoss beaten.
        Moteur.Secondes(2f);
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(0.5f);
        Assert.True(nonoss.Vaincu);
        // The end of the defeat animation is signalled with the message an animation event would
        // send.
        nonoss.gameObject.SendMessage("AnimationFinie");
        Moteur.Secondes(1f);

        // The flag is checked three ways: in memory, by the fairy at positionFee, and in the world
        // data read back from MondesData0.json.
        Assert.True(Mondes.ManoirDeBlacktruve().MiniBoss1Vaincu);
        Assert.Equal(new Vector3(10f, 5f, 0f), UnityEngine.Object.FindFirstObjectByType<Fee>().transform.position);
        Assert.True(JsonUtility.FromJson<Mondes>(Sauvegarde("MondesData0.json")).ManoirDeBlacktruve().MiniBoss1Vaincu);

        // The rebuilt scene has a horde again, so its absence one second later means the saved
        // flag made it go; the fairy reappears at its reward place.
        SceneManager.LoadScene("Manoir");
        Moteur.Secondes(1f);
        Assert.Null(UnityEngine.Object.FindFirstObjectByType<HordeNonossGeneral>());
        Assert.Equal(new Vector3(10f, 5f, 0f), UnityEngine.Object.FindFirstObjectByType<Fee>().transform.position);
        SansErreur();
    }

    [Fact]
    public void LaFinDeCapitalBounAttendLaFinDuPlongeonPuisPoseLaCleEtEnregistreBossVaincu()
    {
        // These locals are assigned inside the scene builder so the test body can reach the
        // objects it made.
        GameObject boun = null, soleil = null, cle = null;
        CapitalBounGeneral general = null;
        Scene("Archipel", monde: SceneBase.Monde.ArchipelPacifique, contenu: () =>
        {
            BoiteDialogue();
            // Named as an instantiated copy would be; the test expects it hidden while the fight
            // runs and shown again once the boss is beaten.
            soleil = new GameObject("Soleil(Clone)");
            cle = new GameObject("Cle", typeof(Animator), typeof(AudioSource), typeof(Cle));
            // The key waits at (30, 30) and must end within 0.1 of positionCleSecondPlacement, (6,
            // 2).
            cle.transform.position = new Vector3(30f, 30f, 0f);
            Moteur.Remplir(cle.GetComponent<Cle>());

            GameObject arene = new GameObject("CapitalBounGeneral", typeof(BoxCollider2D), typeof(CapitalBounGeneral));
            arene.transform.position = new Vector3(4f, 0f, 0f);
            arene.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            general = arene.GetComponent<CapitalBounGeneral>();
            boun = Moteur.Enfant(arene, "CapitalBoun", typeof(BoxCollider2D), typeof(Animator), typeof(CapitalBoun));
            boun.transform.position = new Vector3(3f, 1f, 0f);
            Moteur.Remplir(boun.GetComponent<CapitalBoun>());
            boun.GetComponent<CapitalBoun>().enabled = false;

            GameObject nom = Moteur.Prefab("NomBoss", typeof(Animator));
            Moteur.Enfant(nom, "Texte", typeof(RectTransform), typeof(TMPro.TextMeshProUGUI));
            Moteur.Champ(general, "affichageNomBoss", nom);
            Moteur.Champ(general, "cleGagnee", cle);
            Moteur.Champ(general, "capitalBoun", boun);
            Moteur.Champ(general, "capitalBounAnimator", boun.GetComponent<Animator>());
            // Seven hits end a stun; the test sets CoupsRecus to this count to stand at the last
            // one.
            Moteur.Champ(general, "coupsNecessaires", 7);
            Moteur.Champ(general, "positionCleSecondPlacement", new Vector3(6f, 2f, 0f));
            Moteur.Remplir(general);
            Moteur.Champ(general, "dialogues", DialoguesVides(4));
            Moteur.Champ(general, "dialoguesFinCombat", DialoguesVides(1));
        });

        Marcher(1f, 0.5f);
        // The wait is capped at 500 frames, so a fight that never starts fails the assert below
        // instead of hanging.
        for (int i = 0; i < 500 && !general.CombatEngage; i++) Moteur.Frames(1);
        Assert.True(general.CombatEngage);
        Assert.False(soleil.activeSelf);

        // The phases run on the hits Alex lands and on animation events for minutes; the test takes the
        // fight up at its last stun, where the final blow ends it.
        general.Phase = 2;
        general.CoupsRecus = general.CoupsNecessaires;
        general.Vulnerable = true;
        Moteur.Secondes(0.1f);
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(0.5f);
        Assert.Equal(3, general.Phase);
        boun.SendMessage("ActiveCoursVersLaMer");
        Moteur.Secondes(13f);
        Assert.True(boun.transform.position.y > 78f);
        Assert.False(soleil.activeSelf);
        Assert.Equal(new Vector3(30f, 30f, 0f), cle.transform.position);
        // After the run to the sea the key hasn't moved and the boss isn't yet recorded beaten:
        // both wait for the end of the dive.
        Assert.False(Mondes.ArchipelPacifique().BossVaincu);

        // The dive's end is signalled by hand; twelve seconds later the sun is back, the key is at
        // (6, 2) and BossVaincu is set.
        boun.SendMessage("ActivePlongeonFini");
        Moteur.Secondes(12f);
        Assert.True(soleil.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(6f, 2f, 0f), cle.transform.position) < 0.1f);
        Assert.True(Mondes.ArchipelPacifique().BossVaincu);
        SansErreur();
    }
}
