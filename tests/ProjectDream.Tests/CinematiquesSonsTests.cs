/*
 * Tests for cutscenes, ambience changes and sounds, each on a scene built in code. Cinematique<T>
 * builds a cutscene scene and returns its script, and Jouer then plays it frame by frame, clicking
 * "Suivant" to get through each line and running a per-frame hook until the next scene is active.
 * The hooks send the animation-event messages that the cutscenes wait for, and they record what
 * changes along the way. The other tests cover a system sound's lifetime, an ambience swap, a
 * storm's reset when it is switched off, and the music fade when Alex enters a world.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class CinematiquesSonsTests : Jeu
{
    /// <summary>A cutscene scene: camera, dialogue box, actors, and the cutscene (its dialogues one line each).</summary>
    private static T Cinematique<T>(int nbActeurs, string suite, Action<T, GameObject[]> reglages, params Type[] autres) where T : ConstructeurCinematique
    {
        T script = null;
        var acteurs = new GameObject[nbActeurs];
        // The scene is named after the cutscene type, e.g. "IntroScene2".
        Scene(typeof(T).Name, SceneBase.TypeScene.Cinematique, contenu: () =>
        {
            // A 600-second clip gives the scene's music source a long clip, longer than any
            // cutscene here runs.
            GameObject.Find("GeneralScene").GetComponent<AudioSource>().clip = AudioClip.Creer("Musique", 600f);
            // MainCamera is the tag Unity's Camera.main looks for.
            new GameObject("CameraCinematique", typeof(Camera), typeof(Animation)).tag = "MainCamera";
            BoiteDialogue();
            for (int i = 0; i < nbActeurs; i++) acteurs[i] = new GameObject("Acteur" + i, typeof(Animator), typeof(SpriteRenderer));
            // The extra types in autres join the fixed components, e.g. IntroScene2Surplus for the
            // intro test.
            script = new GameObject(typeof(T).Name, new[] { typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource), typeof(T) }.Concat(autres).ToArray()).GetComponent<T>();
            Moteur.Champ(script, "acteurs", acteurs);
            Moteur.Champ(script, "prochaineScene", suite);
            ProjectDreamDialogues ligne = Dialogue("...");
            // Type.GetField with no binding flags finds only public fields, so each dialogue field
            // T declares publicly gets sixteen copies of the same one-line dialogue and the others
            // are skipped.
            foreach (string champ in new[] { "dialogues", "dialoguesDeuxiemeEtape", "dialoguesTroisiemeEtape" })
                if (typeof(T).GetField(champ) != null) Moteur.Champ(script, champ, Enumerable.Repeat(ligne, 16).ToArray());
            // reglages runs after the shared fields, so a test can overwrite them, and before
            // Remplir.
            reglages(script, acteurs);
            Moteur.Remplir(script);
        });
        // script is assigned only inside the builder, so returning it relies on Scene having run
        // the builder already.
        return script;
    }

    /// <summary>Reads each line once shown, as a player would, until that scene is loaded.</summary>
    private static void Jouer(string scene, Action parFrame)
    {
        // i counts frames; the assert stops the test after 10000 frames with the name of the scene
        // that never loaded.
        for (int i = 0; SceneManager.GetActiveScene().name != scene; i++)
        {
            Assert.True(i < 10000, "scène " + scene + " jamais chargée");
            Moteur.Frames(1);
            // Clicking "Suivant" every frame advances whichever dialogue line is showing, as a
            // player would.
            Prefabs.Clic("Suivant");
            parFrame();
        }
    }

    [Fact]
    public void IntroScene2JoueSonDocumentaireLocaliseEtPasseALaCinematiqueSuivante()
    {
        // The video is expected to stay on screen between 12 and 12.5 seconds, the length given
        // here.
        VideoClip documentaire = VideoClip.Creer("Documentaire", 12);
        // The cutscene's player is expected to end up with this localized asset as its clip.
        LocalizationSettings.AssetDatabase.DefinirAsset("Assets", "documentaireAnimalier1", documentaire);
        LocalizationSettings.StringDatabase.DefinirEntree("cinematiqueIntroduction", "transition1", "Pendant ce temps");
        // The cutscene's next scene must be registered for it to load.
        Moteur.EnregistrerScene("IntroScene3", () => Prefabs.Scene("IntroScene3", SceneBase.TypeScene.Cinematique));
        GameObject video = null, fee = null;
        IntroScene2 intro = Cinematique<IntroScene2>(11, "IntroScene3", (script, acteurs) =>
        {
            Moteur.Champ(script, "destinationCamera", new Vector3[16]);
            Moteur.Champ(script, "rotationCamera", new Vector3[6]);
            // Actor 8 gets the animation whose Fini flag the per-frame hook watches.
            acteurs[8].AddComponent<IntroScene2TrydomsAnimation>();
            video = Moteur.Enfant(script.gameObject, "Video");
            Moteur.Enfant(video, "Ecran", typeof(VideoPlayer));
            // The video starts inactive; its first active frame marks the start of the
            // documentary.
            video.SetActive(false);
            Moteur.Champ(script, "video", video);
            fee = new GameObject("Fee", typeof(Animator), typeof(IntroScene2Fees));
        }, typeof(IntroScene2Surplus));
        VideoPlayer lecteur = video.GetComponentInChildren<VideoPlayer>(true);
        // Once the scene is built, the fairy's IntroScene2Fees component is expected gone and its
        // Animator's Y parameter at -1.
        Assert.Null(fee.GetComponent<IntroScene2Fees>());
        Assert.Equal(-1f, fee.GetComponent<Animator>().GetFloat("Y"));

        float debutVideo = 0f, finVideo = 0f;
        Jouer("IntroScene3", () =>
        {
            // After the scene changes intro is destroyed, and Unity's bool conversion of a
            // destroyed object is false, hence the check.
            GameObject trydoms = intro ? intro.Acteur(8) : null;
            // While actor 8 is active and its animation not finished, AnimationFinie is sent each
            // frame in place of the animation event.
            if (trydoms && trydoms.activeInHierarchy && !trydoms.GetComponent<IntroScene2TrydomsAnimation>().Fini) trydoms.SendMessage("AnimationFinie");
            // The first active frame records the start time and checks the player is already
            // playing; the first inactive frame after it records the end, e.g. start 5.0 and end
            // 17.2 give 12.2, inside the range asserted below.
            if (video && video.activeSelf && debutVideo == 0f) { debutVideo = Time.time; Assert.True(lecteur.isPlaying); }
            if (video && !video.activeSelf && debutVideo > 0f && finVideo == 0f) finVideo = Time.time;
        });
        Assert.Same(documentaire, lecteur.clip);
        Assert.InRange(finVideo - debutVideo, 12f, 12.5f);
        Assert.Equal("Pendant ce temps", Moteur.Lire<TMP_Text>(intro, "textTransition").text);
        // Two frames into IntroScene3 Alex is expected to be disabled.
        Moteur.Frames(2);
        Assert.False(Alex.enabled);
        SansErreur();
    }

    [Fact]
    public void Intervale12Scene2FaitPaniquerLaFouleSauvegardeEtPlaceAlex()
    {
        Moteur.EnregistrerScene("Hub", () => Prefabs.Scene("Hub", SceneBase.TypeScene.Gameplay));
        Intervale12Scene2Surplus[] foule = null;
        // Nineteen actors each get an Intervale12Scene2Surplus linked back to the script; actors 2
        // to 17, sixteen of them, are the crowd.
        Intervale12Scene2 scene = Cinematique<Intervale12Scene2>(19, "Hub", (script, acteurs) =>
        {
            Moteur.Champ(script, "destinationsCamera", new Vector3[3]);
            foreach (GameObject acteur in acteurs) Moteur.Champ(acteur.AddComponent<Intervale12Scene2Surplus>(), "intervale12Scene2", script);
            foule = acteurs.Skip(2).Take(16).Select(a => a.GetComponent<Intervale12Scene2Surplus>()).ToArray();
            Moteur.Champ(script, "intervale12Scene2Surplus", foule);
        });
        Vector3[] origines = foule.Select(f => f.transform.position).ToArray();
        // positions starts as the same array as origines and is replaced each frame while the
        // crowd still exists.
        Vector3[] positions = origines;
        bool panique = false;
        Jouer("Hub", () =>
        {
            // The phone is taken by an animation event of actor 0, once actor 1 holds it out.
            if (scene && scene.AnimatorActeur(1).GetFloat("PosesSpeciales") == 0.4f && !scene.TelephonePris) scene.Acteur(0).SendMessage("TelephonePris");
            // The crowd is destroyed with the scene, so once foule[0] is gone the last recorded
            // positions are kept.
            if (!foule[0]) return;
            positions = foule.Select(f => f.transform.position).ToArray();
            // |= keeps panique true once any crowd member has panicked while the crowd stood away
            // from its starting places.
            panique |= foule.Any(f => f.Panique) && !positions.SequenceEqual(origines);
        });
        Assert.True(panique);
        // By the end every crowd member is back within 0.1 of where it started.
        Assert.All(positions.Zip(origines), p => Assert.True((p.First - p.Second).magnitude < 0.1f));
        Assert.Contains("\"vies\"", Sauvegarde("AlexData0.json"));
        Moteur.Frames(2);
        Assert.True(Alex.enabled);
        // In the hub Alex is enabled and placed at (-32.5, 77).
        Assert.Equal(new Vector3(-32.5f, 77f, 0f), Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void CinematiqueTestMeneSonActeurADestinationPuisDialogueEtEcranTitre()
    {
        Moteur.EnregistrerScene("EcranTitre", () => Prefabs.Scene("EcranTitre", SceneBase.TypeScene.Systeme));
        GameObject acteur = null;
        Scene("Test", SceneBase.TypeScene.Cinematique, contenu: () =>
        {
            BoiteDialogue();
            acteur = new GameObject("Acteur", typeof(Animator), typeof(CinematiqueTest));
            CinematiqueTest script = acteur.GetComponent<CinematiqueTest>();
            Moteur.Champ(script, "destination", new Vector3(3f, 2f, 0f));
            Moteur.Champ(script, "dialoguesTest", Dialogue("Bonjour"));
        });
        // Reading the one dialogue lets the cutscene carry on; by then the actor is within 0.1 of
        // its destination.
        LireDialogue();
        Assert.True(ProjectDreamGeneral.Distance(acteur.transform, new Vector3(3f, 2f, 0f), 0.1f));
        // 2.1 seconds later the title screen is the active scene.
        Moteur.Secondes(2.1f);
        Assert.Equal("EcranTitre", SceneManager.GetActiveScene().name);
        SansErreur();
    }

    [Fact]
    public void UnSonSystemeJoueUnEffetSonoreDetruitApresSonClip()
    {
        Scene("Foret");
        SonsSysteme sons = new GameObject("Sons", typeof(SonsSysteme)).GetComponent<SonsSysteme>();
        Moteur.Champ(sons, "curseur", AudioClip.Creer("Curseur", 1f));
        sons.JouerCurseur();
        Moteur.Secondes(0.5f);
        // Single fails unless exactly one EffetSonore exists half a second after the sound is
        // played.
        AudioSource effet = UnityEngine.Object.FindObjectsOfType<EffetSonore>().Single().GetComponent<AudioSource>();
        // The effect plays the cursor clip at volume 0.3.
        Assert.True(effet.isPlaying && effet.clip.name == "Curseur" && effet.volume == 0.3f);
        // After 1.1 seconds in all, past the clip's one second, the effect is gone; == null uses
        // Unity's comparison, which is true for destroyed objects.
        Moteur.Secondes(0.6f);
        Assert.True(effet == null);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EffetSonore>());
    }

    [Fact]
    public void InterversionAmbiancePasseUneFoisAuCrepusculeAvecSesParticules()
    {
        GameObject baseAmbiance = null, crepuscule = null, zone = null;
        Scene("Foret", contenu: () =>
        {
            baseAmbiance = GameObject.Find("Ambiance");
            // The base scene already has an object named "Ambiance"; its particle prefab shows up
            // as a child named "Pluie(Clone)".
            Moteur.Champ(baseAmbiance.AddComponent<Ambiance>(), "effetParticules", Moteur.Prefab("Pluie", typeof(ParticleSystem)));
            crepuscule = new GameObject("AmbianceCrepuscule", typeof(Ambiance));
            Moteur.Champ(crepuscule.GetComponent<Ambiance>(), "effetParticules", Moteur.Prefab("Lucioles", typeof(ParticleSystem)));
            crepuscule.SetActive(false);
            zone = new GameObject("Crepuscule", typeof(BoxCollider2D), typeof(InterversionAmbiance));
            // The trigger zone sits at x = 2, in Alex's path when he walks right.
            zone.transform.position = new Vector3(2f, 0f, 0f);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            InterversionAmbiance interversion = zone.GetComponent<InterversionAmbiance>();
            Moteur.Champ(interversion, "ambianceBase", baseAmbiance);
            Moteur.Champ(interversion, "ambianceCrepuscule", crepuscule);
        });
        Assert.Equal("Pluie(Clone)", baseAmbiance.GetComponentInChildren<ParticleSystem>().name);
        Marcher(1f, 0.5f);
        // Crossing the zone hands the name "Ambiance" to the twilight ambience, renames the old
        // one "AmbianceANCIENNE" and deactivates it, and destroys the zone, so the swap can't run
        // twice.
        Assert.Same(crepuscule, GameObject.Find("Ambiance"));
        Assert.Equal("Lucioles(Clone)", crepuscule.GetComponentInChildren<ParticleSystem>().name);
        Assert.True(!baseAmbiance.activeSelf && baseAmbiance.name == "AmbianceANCIENNE" && zone == null);
        SansErreur();
    }

    [Fact]
    public void SilopAmbianceFaitTonnerEtRemetEclairsEtFlashQuandElleSEteint()
    {
        GameObject orage = null;
        Image flash = null;
        Renderer[] eclairs = null;
        Scene("Silop", contenu: () =>
        {
            orage = new GameObject("Orage", typeof(AudioSource), typeof(SilopAmbiance));
            orage.GetComponent<AudioSource>().clip = AudioClip.Creer("Tonnerre", 2f);
            // With playOnAwake off, the thunder playing below must be started by SilopAmbiance.
            orage.GetComponent<AudioSource>().playOnAwake = false;
            eclairs = new[] { "Eclair1", "Eclair2" }.Select(n => Moteur.Enfant(orage, n, typeof(MeshRenderer)).GetComponent<Renderer>()).ToArray();
            flash = new GameObject("Flash", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            // The flash starts fully transparent; the test waits for its alpha to reach 0.35.
            flash.color = new Color(1f, 1f, 1f, 0f);
            Moteur.Champ(orage.GetComponent<SilopAmbiance>(), "eclair", eclairs);
            Moteur.Champ(orage.GetComponent<SilopAmbiance>(), "flash", flash);
        });
        Attendre(() => eclairs[0].material.GetFloat("_Rendu") >= 1f);
        Attendre(() => flash.color.a >= 0.35f);
        Assert.True(orage.GetComponent<AudioSource>().isPlaying);
        // SetActive(false) runs OnDisable at once, so the reset values can be read on the next
        // line: -0.3 on both lightning materials and alpha 0 on the flash.
        orage.SetActive(false);
        Assert.Equal(new[] { -0.3f, -0.3f, 0f }, new[] { eclairs[0].material.GetFloat("_Rendu"), eclairs[1].material.GetFloat("_Rendu"), flash.color.a });
        SansErreur();
    }

    [Fact]
    public void EntrerDansUnMondeFondLaMusiqueEtVideLAmbiancePuisRepriseAvecLeThemeDuMonde()
    {
        AudioClip theme = AudioClip.Creer("ThemeMonde", 120f);
        AudioSource musique = null, ambiance = null;
        Moteur.EnregistrerScene("MontagneVerte", () => Prefabs.Scene("MontagneVerte", SceneBase.TypeScene.Gameplay));
        Scene("Hub", monde: SceneBase.Monde.Hub, contenu: () =>
        {
            musique = GameObject.Find("GeneralScene").GetComponent<AudioSource>();
            musique.clip = AudioClip.Creer("ThemeHub", 120f);
            ambiance = GameObject.Find("Ambiance").GetComponent<AudioSource>();
            ambiance.clip = AudioClip.Creer("Vent", 120f);
            GameObject artwork = Moteur.Prefab("Artwork", typeof(RectTransform), typeof(AffichageArtwork));
            Moteur.Enfant(artwork, "MV", typeof(RectTransform), typeof(Image));
            Moteur.Enfant(artwork, "Nom", typeof(RectTransform), typeof(TextMeshProUGUI));
            Moteur.Champ(artwork.GetComponent<AffichageArtwork>(), "musiqueMonde", theme);
            // The entrance sits at x = 2, on Alex's path; penetrationMonde marks it as entering
            // the world whose artwork is given here.
            ChangeurScene entree = new GameObject("Entree", typeof(BoxCollider2D), typeof(ChangeurScene)).GetComponent<ChangeurScene>();
            entree.transform.position = new Vector3(2f, 0f, 0f);
            Moteur.Champ(entree, "penetrationMonde", true);
            Moteur.Champ(entree, "scene", "MontagneVerte");
            Moteur.Champ(entree, "artworkMonde", artwork);
        });
        Marcher(1f, 0.3f);
        // First the hub music fades to silence and the ambience loses its clip while its volume is
        // set back to 1.
        Attendre(() => musique.volume == 0f);
        Attendre(() => ambiance.clip == null);
        Assert.Equal(1f, ambiance.volume);
        Attendre(() => GameObject.Find("AffichageArtwork"));
        Moteur.Frames(1);
        // A frame after the artwork appears, the music source plays the world theme and fades up
        // from below full volume to 1 before MontagneVerte loads.
        Assert.Same(theme, musique.clip);
        Assert.True(musique.isPlaying && musique.volume < 1f);
        Attendre(() => musique.volume == 1f);
        Attendre(() => SceneManager.GetActiveScene().name == "MontagneVerte");
        SansErreur();
    }
}
