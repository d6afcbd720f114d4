/*
 * Two cutscene tests on scenes built in code. The end-of-demo test sets localized dialogue and
 * credit strings, reads each line as its next button appears, and checks the music change, the
 * credits, the save, the fade out and Alex's place in the hub that loads next. The intro test
 * follows actor 13 as it flies off and checks that the roof-hole sprite changes only once the
 * actor passes the hole's height.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CinematiquesTests : Jeu
{
    [Fact]
    public void FinDemoJoueSesDialoguesEtSesCreditsSauvegardePlaceAlexEtChargeLaSceneSuivante()
    {
        AudioClip theme = AudioClip.Creer("ThemeTrydoms", 60f);
        Animation credits = null;
        GameObject suivant = null;
        var lignes = new List<string>();
        // Five entries, "fin0" to "fin4", read "Ligne 0" to "Ligne 4"; the test expects them shown
        // once each, in order.
        for (int i = 0; i < 5; i++) LocalizationSettings.StringDatabase.DefinirEntree("dialogues", "fin" + i, "Ligne " + i);
        LocalizationSettings.StringDatabase.DefinirEntree("credits", "creditDemo", "Merci d'avoir joué");
        Moteur.EnregistrerScene("Hub", () => Prefabs.Scene("Hub", SceneBase.TypeScene.Gameplay));

        SceneBase scene = Scene("FinDemo", SceneBase.TypeScene.Cinematique, contenu: () =>
        {
            GameObject.Find("GeneralScene").GetComponent<AudioSource>().clip = AudioClip.Creer("MusiqueScene", 60f);
            new GameObject("CameraCinematique", typeof(Camera)).tag = "MainCamera";
            // The dialogue box's next button is active only while a line waits to be read, so the
            // loop below watches it.
            suivant = Moteur.Lire<GameObject>(BoiteDialogue(), "nextBoutton");
            GameObject finDemo = new GameObject("FinDemo", typeof(Animator), typeof(FinDemo));
            FinDemo script = finDemo.GetComponent<FinDemo>();
            var acteurs = new GameObject[8];
            for (int i = 0; i < 8; i++) acteurs[i] = new GameObject("Garde" + i, typeof(Animator));
            Moteur.Champ(script, "acteurs", acteurs);
            var dialogues = new ProjectDreamDialogues[5];
            // Each dialogue holds one key and one face slot, so each shows one line.
            for (int i = 0; i < 5; i++) dialogues[i] = new ProjectDreamDialogues { table = "dialogues", cle = new[] { "fin" + i }, face = new Sprite[1] };
            Moteur.Champ(script, "dialogues", dialogues);
            Moteur.Champ(script, "introTrydoms", AudioClip.Creer("IntroTrydoms", 2f));
            Moteur.Champ(script, "themeTrydoms", theme);
            Moteur.Champ(script, "prochaineScene", "Hub");
            credits = Moteur.Enfant(finDemo, "Credits", typeof(Animation)).GetComponent<Animation>();
            credits.clip = AnimationClip.Creer("Credits", 3f);
            credits.gameObject.SetActive(false);
            Moteur.Champ(script, "credit", credits);
            Moteur.Remplir(script);
        });
        AudioSource musique = scene.AudioSource();

        // At the start Alex is disabled and the scene music is muted; one second later the Trydoms
        // theme plays unmuted at full volume.
        Assert.False(Alex.enabled);
        Assert.True(musique.mute);
        Assert.Equal("Merci d'avoir joué", Moteur.Lire<TMP_Text>(Object.FindFirstObjectByType<FinDemo>(), "creditText").text);
        Moteur.Secondes(1f);
        Assert.Same(theme, musique.clip);
        Assert.True(musique.isPlaying && !musique.mute && musique.volume == 1f);

        // The loop runs until Alex reaches his place in the hub, (42.5, 79.5), with 60 seconds of
        // game time as a cap.
        while (Alex.transform.position != new Vector3(42.5f, 79.5f, 0f) && Time.time < 60f)
        {
            Moteur.Frames(1);
            if (suivant.activeInHierarchy)
            {
                // The line's text is read from the button's parent before the button is pressed,
                // so each line is recorded once.
                lignes.Add(suivant.transform.parent.GetComponentInChildren<TMP_Text>().text);
                EventSystem.current.Valider();
            }
        }
        Assert.Equal(new[] { "Ligne 0", "Ligne 1", "Ligne 2", "Ligne 3", "Ligne 4" }, lignes);
        // The credits end up active but no longer playing.
        Assert.True(credits.gameObject.activeSelf && !credits.isPlaying);
        Assert.Contains("\"vies\"", Sauvegarde("AlexData0.json"));

        // At 1.5 seconds the music is silent and FinDemo is still active; one second later the hub
        // is.
        Moteur.Secondes(1.5f);
        Assert.Equal(0f, musique.volume);
        Assert.Equal("FinDemo", SceneManager.GetActiveScene().name);
        Moteur.Secondes(1f);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        Moteur.Frames(2);
        Assert.True(Alex.enabled);
        Assert.Equal(new Vector3(42.5f, 79.5f, 0f), Alex.transform.position);
        SansErreur();
    }

    [Fact]
    public void DansLIntroLeTrouDuToitNApparaitQuAuPassageDuLutinQuiSEnvole()
    {
        IntroScene1 intro = null;
        // Fifteen actors; only 8, 9, 10, 12 and 13 matter to this test.
        GameObject[] acteurs = new GameObject[15];
        Scene("IntroScene1", SceneBase.TypeScene.Cinematique, contenu: () =>
        {
            new GameObject("CameraCinematique", typeof(Camera)).tag = "MainCamera";
            BoiteDialogue();
            intro = new GameObject("IntroScene1", typeof(IntroScene1)).GetComponent<IntroScene1>();
            for (int i = 0; i < acteurs.Length; i++) acteurs[i] = new GameObject("Acteur" + i, typeof(Animator));
            // Each actor stands where the cutscene first sends it (actor 9 then walks on); actor 13 flies off from
            // the origin towards (0, 120, 120), through the hole in the roof.
            acteurs[8].transform.position = new Vector3(-0.5f, 0.55f, 0.2f);
            acteurs[9].transform.position = new Vector3(34.5f, 0.88f, 2.8f);
            acteurs[10].transform.position = new Vector3(-0.5f, 0.88f, -0.75f);
            acteurs[12].transform.position = new Vector3(68f, 1.25f, 1.75f);
            GameObject trou = new GameObject("Trou", typeof(SpriteRenderer));
            // The hole stands at height 10; the sprite should change once actor 13 climbs above
            // it.
            trou.transform.position = new Vector3(0f, 10f, 10f);
            Moteur.Champ(intro, "acteurs", acteurs);
            Moteur.Champ(intro, "dialogues", DialoguesVides(13));
            Moteur.Champ(intro, "trou", trou);
            // Only the first camera destination is set; the other five are zero.
            Moteur.Champ(intro, "destinationCamera", new Vector3[] { new Vector3(0f, -2.6f, -70f), Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero });
            Moteur.Champ(intro, "rotationCamera", new Vector3[4]);
            Moteur.Remplir(intro, 3);
        });
        SpriteRenderer trou = Moteur.Lire<GameObject>(intro, "trou").GetComponent<SpriteRenderer>();
        Sprite apparence = Moteur.Lire<Sprite>(intro, "trouApparence");

        // As soon as actor 13 has left the origin, the hole doesn't show its broken look yet and
        // the roof-break particles aren't playing.
        Attendre(() => acteurs[13].transform.position != Vector3.zero);
        Assert.NotSame(apparence, trou.sprite);
        Assert.False(Moteur.Lire<ParticleSystem>(intro, "cassureToit").isPlaying);
        Attendre(() => acteurs[13].transform.position.y > 10f);
        Assert.Same(apparence, trou.sprite);
        SansErreur();
    }
}
