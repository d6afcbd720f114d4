/*
 * Runs mini-boss and boss encounters from start to finish. Each test's scene callback places a
 * fight zone to Alex's right and wires its enemies, dialogues and reward into the zone's general,
 * then Alex walks in. Rencontre polls, one frame at a time, until the general reports the fight
 * engaged, and keeps the text of any name banner it sees. Frapper waits until a foe is active and
 * within 0.3 units, then triggers a strike. Tests then wait for the world's MiniBoss1Vaincu or
 * BossVaincu flag and check where the fairy or key landed. Baron and NonossDuBaron build one
 * shared dance floor, and one test reaches the last baron hit by setting Phase and CoupsRecus
 * directly.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;
using Xunit;

/// <summary>The mini-bosses and bosses that BossTests does not run: each from Alex entering its zone.</summary>
public class CombatsBossTests : Jeu
{
    /// <summary>The fight's zone on Alex's right, with the dialogue box and the reward (fairy or key).</summary>
    private static T Zone<T>(string nom) where T : Component
    {
        // The dialogue box is created with the zone because every fight built here is given a
        // dialogues array.
        BoiteDialogue();
        GameObject zone = new GameObject(nom, typeof(BoxCollider2D), typeof(AudioSource), typeof(T));
        // At x = 4 with the 2×2 box set below, the zone spans x from 3 to 5, so Alex meets it by
        // walking right.
        zone.transform.position = new Vector3(4f, 0f, 0f);
        zone.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        return zone.GetComponent<T>();
    }

    /// <summary>
    /// Creates a child of the parent's object at a world position and gives velocite 3 and a
    /// hit-effect prefab to every ConstructeurEnnemi component on it; other components are left for
    /// the caller to set up.
    /// </summary>
    private static GameObject Ennemi(Component parent, string nom, Vector3 position, params Type[] types)
    {
        GameObject ennemi = Moteur.Enfant(parent.gameObject, nom, types);
        ennemi.transform.position = position;
        // GetComponents returns each matching component, so an object carrying more than one
        // ConstructeurEnnemi gets each of them configured.
        foreach (ConstructeurEnnemi c in ennemi.GetComponents<ConstructeurEnnemi>())
        {
            Moteur.Champ(c, "velocite", 3f);
            Moteur.Champ(c, "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
        }
        return ennemi;
    }

    /// <summary>
    /// Builds the fairy reward and hands it to the general as feeGagnee, together with the spot
    /// (10, 5) where it should end up.
    /// </summary>
    private static GameObject Fee(ConstructeurMiniBoss general)
    {
        GameObject fee = new GameObject("Fee", typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Identificateur), typeof(Fee));
        fee.tag = "Fee";
        // The fairy starts at (30, 30), away from positionFee, so a later assertion that it sits
        // at (10, 5) proves it was moved.
        fee.transform.position = new Vector3(30f, 30f, 0f);
        Moteur.Enfant(fee, "Eclat", typeof(Light2D));
        // The fairy is given a nine-entry light colour array before Remplir runs on it.
        Moteur.Champ(fee.GetComponent<Fee>(), "couleurLight", new Color[9]);
        Moteur.Remplir(fee.GetComponent<Fee>());
        Moteur.Champ(general, "feeGagnee", fee);
        Moteur.Champ(general, "positionFee", new Vector3(10f, 5f, 0f));
        return fee;
    }

    /// <summary>
    /// Builds the key reward and the boss-name banner, a prefab with a child named "Texte" that
    /// Rencontre reads by name.
    /// </summary>
    private static GameObject Cle(ConstructeurBoss general, string nom, string texte)
    {
        GameObject cle = new GameObject("Cle", typeof(Animator), typeof(AudioSource), typeof(Cle));
        Moteur.Remplir(cle.GetComponent<Cle>());
        GameObject banniere = Moteur.Prefab("NomBoss", typeof(Animator));
        Moteur.Enfant(banniere, "Texte", typeof(RectTransform), typeof(TextMeshProUGUI));
        // The entry is registered under the "system" table with the same key passed as nomBoss, so
        // the banner text the tests assert comes from this texte argument.
        LocalizationSettings.StringDatabase.DefinirEntree("system", nom, texte);
        Moteur.Champ(general, "nomBoss", nom);
        Moteur.Champ(general, "affichageNomBoss", banniere);
        Moteur.Champ(general, "cleGagnee", cle);
        return cle;
    }

    /// <summary>Walks into the zone and runs the encounter until the fight is engaged; returns the banner's text.</summary>
    private static string Rencontre(Func<bool> engage)
    {
        // Walking right for half a second carries Alex into the zone placed on his right.
        Marcher(1f, 0.5f);
        string banniere = null;
        // engage is checked before each frame, so an encounter that is already engaged returns at
        // once and leaves banniere null.
        for (int i = 0; !engage(); i++)
        {
            // Caps the wait at 3000 frames so a fight that never starts fails the test instead of
            // hanging it.
            Assert.True(i < 3000, "combat jamais engagé");
            Moteur.Frames(1);
            GameObject texte = GameObject.Find("Texte");
            // Only the last banner text seen is kept, so a banner that appears and then vanishes
            // is still reported.
            if (texte != null) banniere = texte.GetComponent<TMP_Text>().text;
        }
        return banniere;
    }

    /// <summary>Alex strikes once the foe is on him (or, when it flies out of reach, once Alex is put beside it).</summary>
    private static void Frapper(Component ennemi, bool rejoindre = false)
    {
        // Teleporting Alex onto the foe first lets the distance check below pass for foes that
        // would never come down to him.
        if (rejoindre) Alex.transform.position = ennemi.transform.position;
        Attendre(() => ennemi.gameObject.activeInHierarchy && Vector3.Distance(ennemi.transform.position, Alex.transform.position) < 0.3f);
        PlayerInput.Declencher("Frappe");
        // The 1.6-second pause lets the strike resolve before the caller checks phases or waits
        // for the next vulnerable window.
        Moteur.Secondes(1.6f);
    }

    [Fact]
    public void LeCaporalDescendApresSesLasticotsEtVaincuPoseLaFee()
    {
        // The caporal waits passively while a single lasticot of wave 1 fights. Striking that
        // lasticot has to make the caporal's MiniBossStandard come on, and one hit on the caporal
        // then defeats it.
        CaporalCorposticotGeneral general = null; GameObject fee = null, caporal = null, lasticot = null;
        Scene("Montagne", monde: SceneBase.Monde.MontagneVerte, contenu: () =>
        {
            general = Zone<CaporalCorposticotGeneral>("GroupeOriental");
            // The zone is moved to (87, 27) and Alex is later put at (85, 27), two units to its
            // left, so Rencontre's walk reaches it.
            general.transform.position = new Vector3(87f, 27f, 0f);
            caporal = Ennemi(general, "Caporal", new Vector3(87.5f, 40f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(MiniBossStandard));
            // With coupsNecessaires at 1, the single Frapper on the caporal further down is enough
            // to defeat it.
            Moteur.Champ(caporal.GetComponent<MiniBossStandard>(), "coupsNecessaires", 1);
            Moteur.Remplir(caporal.GetComponent<MiniBossStandard>());
            // The behaviour starts disabled, so the test can wait for it to come on as the sign
            // that the caporal has joined the fight.
            caporal.GetComponent<MiniBossStandard>().enabled = false;
            lasticot = Ennemi(general, "Lasticot", new Vector3(90f, 35f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(LasticotSPC), typeof(LasticotCorposticot));
            Moteur.Champ(lasticot.GetComponent<LasticotSPC>(), "valdingueVelocite", 5f);
            Moteur.Champ(lasticot.GetComponent<LasticotCorposticot>(), "vague", 1);
            Moteur.Champ(general, "caporalCorposticot", caporal);
            Moteur.Champ(general, "caporalCorposticotAnimator", caporal.GetComponent<Animator>());
            Moteur.Champ(general, "dialogues", DialoguesVides(5));
            Moteur.Champ(general, "lasticotsVague1", new[] { lasticot });
            Moteur.Champ(general, "lasticotRassemblement1", new[] { new Vector3(86f, 29f, 0f) });
            fee = Fee(general);
            // The wave-2 arrays are set after Remplir, so these empty arrays are what the fight
            // sees and no second wave follows.
            Moteur.Remplir(general);
            Moteur.Champ(general, "lasticotsVague2", new GameObject[0]);
            Moteur.Champ(general, "lasticotsVague2Ombre", new GameObject[0]);
        });
        Alex.transform.position = new Vector3(85f, 27f, 0f);
        Rencontre(() => general.CombatEngage);
        Frapper(lasticot.GetComponent<LasticotSPC>());
        // Unity's overloaded == makes a destroyed object compare equal to null, so this asserts
        // that the strike destroyed the lasticot.
        Assert.True(lasticot == null);
        Attendre(() => caporal.GetComponent<MiniBossStandard>().enabled);
        Frapper(caporal.GetComponent<MiniBossStandard>());
        Attendre(() => Mondes.MontagneVerte().MiniBoss1Vaincu);
        Assert.False(caporal.activeSelf);
        // The fairy is expected at the general's positionFee (10, 5), set up in Fee.
        Assert.Equal(new Vector3(10f, 5f, 0f), fee.transform.position);
        SansErreur();
    }

    [Fact]
    public void AdjudantKernelMontreSonNomSesDeuxPhasesSurLesCoupsPuisPoseLaCle()
    {
        // Kernel starts high at (5, 60) with his behaviour off. Two allies get a disabled talking
        // character with one empty dialogue, and a third plain "Caporal" object must be gone once
        // the fight is engaged.
        AdjudantKernelGeneral general = null; GameObject kernel = null, cle = null;
        Scene("Montagne", monde: SceneBase.Monde.MontagneVerte, contenu: () =>
        {
            general = Zone<AdjudantKernelGeneral>("AdjudantKernelGeneral");
            kernel = Ennemi(general, "AdjudantKernel", new Vector3(5f, 60f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AdjudantKernel));
            Moteur.Champ(kernel.GetComponent<AdjudantKernel>(), "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
            Moteur.Champ(kernel.GetComponent<AdjudantKernel>(), "groupeSprite", kernel.transform);
            Moteur.Remplir(kernel.GetComponent<AdjudantKernel>());
            kernel.GetComponent<AdjudantKernel>().enabled = false;
            // The first two slots are filled by the loop below; the third is a bare object with
            // only an Animator.
            GameObject[] allies = { null, null, new GameObject("Caporal", typeof(Animator)) };
            for (int i = 0; i < 2; i++)
            {
                // Index 0 becomes SergentBibi and index 1 SoldatBeezbi, both at (-3, 45).
                allies[i] = Ennemi(general, i == 0 ? "SergentBibi" : "SoldatBeezbi", new Vector3(-3f, 45f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator));
                SimplePNJ pnj = Moteur.Enfant(allies[i], "Pnj", typeof(BoxCollider2D), typeof(SimplePNJ)).GetComponent<SimplePNJ>();
                Moteur.Enfant(pnj.gameObject, "DialoguePossible", typeof(SpriteRenderer), typeof(Animation));
                Moteur.Champ(pnj, "dialogue", DialoguesVides(1)[0]);
                Moteur.Remplir(pnj);
                pnj.enabled = false;
            }
            cle = Cle(general, "AdjudantKernel", "Adjudant Kernel");
            Moteur.Champ(general, "adjudantKernel", kernel);
            Moteur.Champ(general, "adjudantKernelAnimator", kernel.GetComponent<Animator>());
            Moteur.Champ(general, "sprite", kernel.GetComponent<SpriteRenderer>());
            Moteur.Champ(general, "sergentBibi", allies[0]);
            Moteur.Champ(general, "soldatBeezbi", allies[1]);
            Moteur.Champ(general, "caporalCorposticot", allies[2]);
            Moteur.Champ(general, "caporalCorposticotAnimator", allies[2].GetComponent<Animator>());
            // With coupsNecessaires at 2, the loop below expects phase 2 after the first and
            // second hits and phase 3 after the third.
            Moteur.Champ(general, "coupsNecessaires", 2);
            Moteur.Champ(general, "positionCleSecondPlacement", new Vector3(0f, 38f, 0f));
            Moteur.Champ(general, "dialogues", DialoguesVides(6));
            Moteur.Champ(general, "dialoguesFinCombat", DialoguesVides(4));
            Moteur.Remplir(general);
        });
        // The banner text comes from the entry Cle registered for the key "AdjudantKernel".
        Assert.Equal("Adjudant Kernel", Rencontre(() => general.CombatEngage));
        // GameObject.Find skips inactive objects, so this passes whether the caporal was
        // deactivated or destroyed.
        Assert.Null(GameObject.Find("Caporal"));

        // Phase 1 at the ground, then phase 2 in the air, where only Alex on a raised floor (sprite order 4) reaches him.
        AdjudantKernel comportement = kernel.GetComponent<AdjudantKernel>();
        // The assertion traces the phases: hit 0 expects 2, hit 1 expects 2 + 1/2 = 2, and hit 2
        // expects 2 + 2/2 = 3.
        for (int coup = 0; coup < 3; coup++)
        {
            Attendre(() => general.Vulnerable);
            // The sorting order is chosen from the phase current before each hit, so the third
            // hit, made in phase 2, is dealt from order 4.
            Alex.GetComponentInChildren<SpriteRenderer>().sortingOrder = general.Phase == 2 ? 4 : 1;
            Frapper(comportement, true);
            Assert.Equal(coup == 0 ? 2 : 2 + coup / 2, general.Phase);
        }
        Attendre(() => Mondes.MontagneVerte().BossVaincu);
        // The key must settle within 0.1 units of positionCleSecondPlacement (0, 38).
        Assert.True(Vector3.Distance(new Vector3(0f, 38f, 0f), cle.transform.position) < 0.1f);
        SansErreur();
    }

    /// <summary>The baron's dance floor: the baron and Kaiser von Disko (behaviours off), the crowd and the key; the
    /// Nonoss waves and the switches empty.</summary>
    private static BaronVonBlacktruveGeneral Baron(out GameObject baron, out GameObject kaiser, out GameObject cle)
    {
        // The zone keeps its default spot at x = 4, while the baron and the kaiser stand far above
        // at y = 70 and y = 76.5.
        BaronVonBlacktruveGeneral general = Zone<BaronVonBlacktruveGeneral>("BaronVonBlacktruveGeneral");
        baron = Moteur.Enfant(general.gameObject, "Baron", typeof(BoxCollider2D), typeof(Animator), typeof(BaronVonBlacktruve));
        baron.transform.position = new Vector3(37.5f, 70f, 0f);
        Moteur.Remplir(baron.GetComponent<BaronVonBlacktruve>());
        baron.GetComponent<BaronVonBlacktruve>().enabled = false;
        kaiser = Ennemi(general, "Kaiser", new Vector3(37.5f, 76.5f, 0f), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(KaiserVonDisko));
        KaiserVonDisko kaiserComportement = kaiser.GetComponent<KaiserVonDisko>();
        // The kaiser's sprite lives on a child, and the same child's transform serves as
        // spritePrincipal for the behaviour and as the sprite for the priority changer.
        SpriteRenderer sprite = Moteur.Enfant(kaiser, "Sprite", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Moteur.Champ(Moteur.Enfant(kaiser, "Priorite", typeof(BoxCollider2D), typeof(ChangementPriorite)).GetComponent<ChangementPriorite>(), "sprite", sprite);
        Moteur.Champ(kaiserComportement, "spritePrincipal", sprite.transform);
        Moteur.Champ(kaiserComportement, "placementProjectile", Moteur.Enfant(kaiser, "Tir", typeof(ParticleSystem)).transform);
        Moteur.Champ(kaiserComportement, "effetFrappe", Moteur.Prefab("EffetFrappe", typeof(EnnemiParticuleAutoDestroy)));
        Moteur.Remplir(kaiserComportement);
        kaiserComportement.enabled = false;
        // The crowd holds one Animator-bearing spectator, given to the general as publicDisco.
        GameObject foule = new GameObject("Public");
        Moteur.Enfant(foule, "Spectateur", typeof(Animator));
        Moteur.Champ(general, "publicDisco", foule);
        Moteur.Champ(general, "baronVonBlacktruve", baron);
        Moteur.Champ(general, "kaiserVonDisko", kaiser);
        cle = Cle(general, "BaronVonBlacktruve", "Baron von Blacktruve");
        // Nine hits are needed; the baron test starts at CoupsRecus 8 so that one hit finishes the
        // fight.
        Moteur.Champ(general, "coupsNecessaires", 9);
        Moteur.Champ(general, "positionCleSecondPlacement", new Vector3(37.5f, 60f, 0f));
        Moteur.Champ(general, "dialogues", DialoguesVides(7));
        Moteur.Remplir(general);
        // These arrays are set after Remplir, so the empty arrays are what the fight sees: no
        // Nonoss waves and no switches.
        foreach (string vague in new[] { "nonossVague1", "nonossVague2", "nonossVague3", "nonossVague1Ombre", "nonossVague2Ombre", "nonossVague3Ombre", "interrupteurs" })
            Moteur.Champ(general, vague, new GameObject[0]);
        return general;
    }

    [Fact]
    public void BaronVonBlacktruveMontreSonNomEtKaiserVonDiskoVaincuPoseLaCle()
    {
        BaronVonBlacktruveGeneral general = null; GameObject baron = null, kaiser = null, cle = null;
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () => general = Baron(out baron, out kaiser, out cle));
        Assert.Equal("Baron von Blacktruve", Rencontre(() => general.CombatEngage));

        // The Nonoss waves and the baron's spins run for minutes on hits, switches and animation events; the test
        // takes the fight up where the waves are beaten (empty here) and one hit remains.
        general.Phase = 5;
        // With CoupsNecessaires at 9, this sets CoupsRecus to 8, leaving exactly the one hit dealt
        // below.
        general.CoupsRecus = general.CoupsNecessaires - 1;
        Attendre(() => kaiser.activeSelf);
        // The baron is expected to be inactive once the kaiser has appeared.
        Assert.False(baron.activeSelf);
        Moteur.Secondes(2f);
        // After two seconds, ActiveApparitionFinie is sent to the kaiser's components, and the
        // test then waits for the general to become vulnerable.
        kaiser.SendMessage("ActiveApparitionFinie");
        Attendre(() => general.Vulnerable);
        // This single hit raises the received count to the nine needed, and the test then waits
        // for the manor's BossVaincu flag.
        Frapper(kaiser.GetComponent<KaiserVonDisko>(), true);
        Attendre(() => Mondes.ManoirDeBlacktruve().BossVaincu);
        // The key must end within 0.1 units of positionCleSecondPlacement (37.5, 60).
        Assert.True(Vector3.Distance(new Vector3(37.5f, 60f, 0f), cle.transform.position) < 0.1f);
        SansErreur();
    }

    /// <summary>A wave of one Nonoss, hidden and dancing at the start, and its shadow.</summary>
    private static GameObject NonossDuBaron(BaronVonBlacktruveGeneral general)
    {
        // The Nonoss stands at (29, 66) with both a plain Nonoss behaviour and a NonossBoss one,
        // and only the latter gets Remplir.
        GameObject nonoss = Ennemi(general, "Nonoss", new Vector3(29f, 66f, 0f), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(Nonoss), typeof(NonossBoss));
        Moteur.Remplir(nonoss.GetComponent<NonossBoss>());
        Moteur.Champ(general, "nonossVague1", new[] { nonoss });
        // The single shadow is named "Ombre" so the wave test can look it up by name.
        Moteur.Champ(general, "nonossVague1Ombre", new[] { new GameObject("Ombre") });
        return nonoss;
    }

    [Fact]
    public void UneVagueDeMoinsDeQuatreNonossAtterritEtDevientActive()
    {
        BaronVonBlacktruveGeneral general = null; GameObject nonoss = null;
        // general is assigned inside the argument expression, so Baron runs before NonossDuBaron
        // uses its result, and the test keeps the general for Rencontre.
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () => nonoss = NonossDuBaron(general = Baron(out _, out _, out _)));
        Rencontre(() => general.CombatEngage);

        // The wave of one jumps to the first rally point; once there, its shadow goes and the Nonoss ends its dance.
        Moteur.Secondes(2f);
        // A null from Find means the shadow was destroyed or deactivated within the two seconds.
        Assert.Null(GameObject.Find("Ombre"));
        nonoss.SendMessage("ActiveDanseFinie");
        Moteur.Secondes(0.1f);
        // The Nonoss behaviour must be enabled once the dance-finished message has been handled.
        Assert.True(nonoss.GetComponent<Nonoss>().enabled);
        SansErreur();
    }

    [Fact]
    public void UnNonossDuBaronEncoreCacheNeTombePasSousUnCoup()
    {
        GameObject nonoss = null;
        // This test never calls Rencontre, so the fight is not engaged and the Nonoss is still
        // hidden when struck.
        Scene("Manoir", monde: SceneBase.Monde.ManoirDeBlacktruve, contenu: () => nonoss = NonossDuBaron(Baron(out _, out _, out _)));
        // Alex is placed right on the Nonoss, so the strike cannot miss for lack of reach.
        Alex.transform.position = nonoss.transform.position;
        PlayerInput.Declencher("Frappe");
        Moteur.Secondes(0.5f);
        // Half a second after the strike, the Nonoss must still not be defeated.
        Assert.False(nonoss.GetComponent<Nonoss>().Vaincu);
        SansErreur();
    }
}
