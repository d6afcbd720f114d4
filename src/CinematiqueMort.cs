/*
 * Plays a death cutscene and picks its sequence from the type of the active scene. Start resets a
 * few world flags, moves this object to the camera position, fills the localized texts, caches
 * components and finds the PlayerMortGestion on the object named "Alex". In a Gameplay scene it
 * randomly starts MegaProut, Wamobile or Eclair, and each of these ends by starting
 * AffichageTexte, which then starts SoustractionVie. In a MiniJeu scene AffichageMiniJeux runs the
 * same text and lives steps in one coroutine and may then show a retry choice. Both endings clear
 * RetourneCinematiqueMort after FonduFermant and a 1.5 s wait, while Update keeps the gameplay
 * camera aimed at this object.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class CinematiqueMort : MonoBehaviour
{
    /// <summary>
    /// MegaProut activates entry 0; Eclair activates entry 1 and reads a Renderer material, a child
    /// ParticleSystem and an AudioSource from it.
    /// </summary>
    [SerializeField]
    GameObject[] effetsMort;

    [SerializeField]
    GameObject alexCinematique;
    [SerializeField]
    GameObject wamobile;

    /// <summary>
    /// Activated only on the mini-game path when lives remain; it must hold a Choix component among
    /// its children.
    /// </summary>
    [SerializeField]
    GameObject retenteGroupe;

    SpriteRenderer alexSprite;
    Animator alexAnimator;
    Animator wamobileAnimator;

    [SerializeField]
    Image fondNoir;
    [SerializeField]
    TMP_Text dommage;
    /// <summary>
    /// Entries 0, 1 and 2 are read directly, so at least three are needed: 1 shows the lives before
    /// the loss and 2 the lives after it.
    /// </summary>
    [SerializeField]
    TMP_Text[] soustractionVie;
    [SerializeField]
    TMP_Text retenterMiniJeux;
    [SerializeField]
    TMP_Text retenterOui, retenterNon;

    /// <summary>
    /// Taken from this object in Start and played when the damage text appears.
    /// </summary>
    AudioSource mortJingle;
    AudioSource alexAudioSource;
    /// <summary>
    /// Entry 0 is the MegaProut sound, entry 1 the Wamobile impact and entry 2 the sound of the
    /// falling numbers, so three clips are needed.
    /// </summary>
    [SerializeField]
    AudioClip[] effetsSonores;

    PlayerMortGestion mort;

    CameraGameplay cameraGameplay;

    /// <summary>
    /// Grows dommage up to 90 and then shrinks it to 80 at 200 points per second, holds it for 2 s,
    /// fades it out in about one second and then starts SoustractionVie. A font already above 90
    /// skips the growth step.
    /// </summary>
    IEnumerator AffichageTexte()
    {
        mortJingle.Play();

        while (dommage.fontSize < 90)
        {
            dommage.fontSize += Time.deltaTime * 200;
            // Waiting Time.deltaTime takes about one frame, and because each step is scaled by
            // deltaTime the speeds are per second.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (dommage.fontSize > 80)
        {
            dommage.fontSize -= Time.deltaTime * 200;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(2);

        // Only the alpha is changed and the text keeps its own RGB; the loop stops once alpha
        // reaches 0 or below.
        Color alpha = new Color(1, 1, 1, 1);
        while (dommage.color.a > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime);
            dommage.color = new Color(dommage.color.r, dommage.color.g, dommage.color.b, alpha.a);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        StartCoroutine(SoustractionVie());
    }

    IEnumerator SoustractionVie()
    {
        for (int i = 0; i < soustractionVie.Length; i++)
        {
            soustractionVie[i].color = new Color(1, 1, 1, 0);
            soustractionVie[i].enabled = true;
        }
        // Vies + 1 is shown as the old count and Vies as the new one, so Vies 2 shows 3 falling to
        // 2. At Vies -1 the old label reads 0 and the new label is left empty.
        soustractionVie[1].text = (ProjectDreamGeneral.Alex().Donnees.Vies + 1).ToString();
        if (ProjectDreamGeneral.Alex().Donnees.Vies > -1)
        {
            soustractionVie[2].text = ProjectDreamGeneral.Alex().Donnees.Vies.ToString();
        }
        else
        {
            soustractionVie[2].text = "";
        }

        // At 2 per second fondNoir turns opaque black while labels 0 and 1 fade in, which takes
        // about half a second.
        Color alpha = new Color(1, 1, 1, 0);
        while (alpha.a < 1)
        {
            alpha = new Color(1, 1, 1, alpha.a += Time.deltaTime * 2);
            fondNoir.color = new Color(0, 0, 0, alpha.a);
            soustractionVie[0].color = alpha;
            soustractionVie[1].color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(1.5f);

        alpha = new Color(1, 1, 1, 1);
        Color alpha2 = new Color(1, 1, 1, 0);
        alexAudioSource.clip = effetsSonores[2];
        alexAudioSource.Play();

        // The loop runs while label 2's local y stays above 0. Both labels move down 200 units per
        // second, label 1 fades out and label 2 fades in at 6 per second. If label 2 starts at a
        // local y of 0 or below, the loop is skipped.
        while (soustractionVie[2].rectTransform.localPosition.y > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime * 6);
            alpha2 = new Color(1, 1, 1, alpha2.a += Time.deltaTime * 6);
            if (alpha.a > 1)
            {
                alpha = new Color(1, 1, 1, 1);
            }

            if (alpha2.a < 0)
            {
                alpha = new Color(1, 1, 1, 0);
            }

            soustractionVie[1].color = alpha;
            soustractionVie[2].color = alpha2;

            soustractionVie[1].rectTransform.position = new Vector2(
                soustractionVie[1].rectTransform.position.x,
                soustractionVie[1].rectTransform.position.y - (Time.deltaTime * 200)
            );
            soustractionVie[2].rectTransform.position = new Vector2(
                soustractionVie[2].rectTransform.position.x,
                soustractionVie[2].rectTransform.position.y - (Time.deltaTime * 200)
            );

            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The flag is cleared only after the 1.5 s wait that follows FonduFermant.
        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1.5f);
        mort.RetourneCinematiqueMort = false; //Indique au joueur à replacer lorsqu'il retourne d'une cinématique
    }

    /// <summary>
    /// Same steps as AffichageTexte followed by SoustractionVie, except that fondNoir is made
    /// opaque at once instead of fading. A retry prompt then follows.
    /// </summary>
    IEnumerator AffichageMiniJeux()
    {
        fondNoir.color = new Color(0, 0, 0, 1);
        mortJingle.Play();

        while (dommage.fontSize < 90)
        {
            dommage.fontSize += Time.deltaTime * 200;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (dommage.fontSize > 80)
        {
            dommage.fontSize -= Time.deltaTime * 200;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(2);

        Color alpha = new Color(1, 1, 1, 1);
        while (dommage.color.a > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime);
            dommage.color = new Color(dommage.color.r, dommage.color.g, dommage.color.b, alpha.a);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        for (int i = 0; i < soustractionVie.Length; i++)
        {
            soustractionVie[i].color = new Color(1, 1, 1, 0);
            soustractionVie[i].enabled = true;
        }
        soustractionVie[1].text = (ProjectDreamGeneral.Alex().Donnees.Vies + 1).ToString();
        if (ProjectDreamGeneral.Alex().Donnees.Vies > -1)
        {
            soustractionVie[2].text = ProjectDreamGeneral.Alex().Donnees.Vies.ToString();
        }
        else
        {
            soustractionVie[2].text = "";
        }

        alpha = new Color(1, 1, 1, 0);
        while (alpha.a < 1)
        {
            alpha = new Color(1, 1, 1, alpha.a += Time.deltaTime * 2);
            soustractionVie[0].color = alpha;
            soustractionVie[1].color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(1.5f);

        alpha = new Color(1, 1, 1, 1);
        Color alpha2 = new Color(1, 1, 1, 0);
        alexAudioSource.clip = effetsSonores[2];
        alexAudioSource.Play();

        while (soustractionVie[2].rectTransform.localPosition.y > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime * 6);
            alpha2 = new Color(1, 1, 1, alpha2.a += Time.deltaTime * 6);
            if (alpha.a > 1)
            {
                alpha = new Color(1, 1, 1, 1);
            }

            if (alpha2.a < 0)
            {
                alpha = new Color(1, 1, 1, 0);
            }

            soustractionVie[1].color = alpha;
            soustractionVie[2].color = alpha2;

            soustractionVie[1].rectTransform.position = new Vector2(
                soustractionVie[1].rectTransform.position.x,
                soustractionVie[1].rectTransform.position.y - (Time.deltaTime * 200)
            );
            soustractionVie[2].rectTransform.position = new Vector2(
                soustractionVie[2].rectTransform.position.x,
                soustractionVie[2].rectTransform.position.y - (Time.deltaTime * 200)
            );

            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(1f);
        // With Vies above -1 the three labels are hidden by zero alpha and the group is shown. The
        // loop then checks each frame until Choix returns a nonzero result. A result of 1 sets
        // RetourneGroupeScene to null, and any other nonzero value leaves it as it is.
        if (ProjectDreamGeneral.Alex().Donnees.Vies > -1)
        {
            soustractionVie[0].color = new Color(0, 0, 0, 0);
            soustractionVie[1].color = new Color(0, 0, 0, 0);
            soustractionVie[2].color = new Color(0, 0, 0, 0);

            retenteGroupe.SetActive(true);
            Choix choix = retenteGroupe.GetComponentInChildren<Choix>();

            while (choix.RetourneResultat() == 0)
            {
                yield return null;
            }
            if (choix.RetourneResultat() == 1)
            {
                ProjectDreamGeneral.SceneActive.RetourneGroupeScene = null;
            }
        }

        ProjectDreamGeneral.FonduFermant();
        yield return new WaitForSeconds(1.5f);
        mort.RetourneCinematiqueMort = false; //Indique au joueur à replacer lorsqu'il retourne d'une cinématique
    }

    /// <summary>
    /// About 5 s in total: the effect appears at 2.5 s, then half a second later Alex's clip
    /// switches to effetsSonores[0] and the pose is set to 0.1, and after 2 more seconds the text
    /// starts.
    /// </summary>
    IEnumerator MegaProut()
    {
        yield return new WaitForSeconds(2.5f);
        effetsMort[0].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        alexAudioSource.Stop();
        alexAudioSource.clip = effetsSonores[0];
        alexAudioSource.Play();
        alexAnimator.SetFloat("PosesSpeciales", 0.1f);
        yield return new WaitForSeconds(2);
        StartCoroutine(AffichageTexte());
    }

    /// <summary>
    /// Moves wamobile toward local x -26.4 at 30 units per second. MoveTowards lands exactly on the
    /// target, so the loop ends there. The clamp flag makes the sound and WamobileBougeAlex start
    /// only once, on the first frame x reaches 3.5 or below.
    /// </summary>
    IEnumerator Wamobile()
    {
        bool clamp = false;
        yield return new WaitForSeconds(2.5f);
        wamobileAnimator.SetBool("IsMove", true);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Gauche, wamobileAnimator);
        while (wamobile.transform.localPosition.x > -26.4f)
        {
            wamobile.transform.localPosition = Vector3.MoveTowards(
                wamobile.transform.localPosition,
                new Vector3(-26.4f, 1.65f, 0),
                30 * Time.deltaTime
            );
            if (wamobile.transform.localPosition.x <= 3.5f && !clamp)
            {
                clamp = true;
                alexAudioSource.Stop();
                alexAudioSource.clip = effetsSonores[1];
                alexAudioSource.Play();
                StartCoroutine(WamobileBougeAlex());
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(AffichageTexte());
    }

    /// <summary>
    /// For about one second Alex moves toward a point 12 left and 12 up from where it is at that
    /// moment. Since that point is worked out again each frame, every step is a full 60 *
    /// deltaTime, so Alex covers about 60 units up and to the left in total.
    /// </summary>
    IEnumerator WamobileBougeAlex()
    {
        float duree = 0;
        while (duree < 1)
        {
            alexAnimator.SetFloat("PosesSpeciales", 0.2f);
            alexCinematique.transform.position = Vector3.MoveTowards(
                alexCinematique.transform.position,
                new Vector3(alexCinematique.transform.position.x - 12, alexCinematique.transform.position.y + 12, 0),
                60 * Time.deltaTime
            );
            duree += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// After 2.5 s, _Rendu goes from -0.3 to at least 1 at 7.5 per second, which takes about 0.17
    /// s. Then the flash starts, Alex's audio stops, the particles play and the pose becomes 0.3.
    /// _Rendu then goes back to -0.3, and 1.5 s later the text starts.
    /// </summary>
    IEnumerator Eclair()
    {
        effetsMort[1].SetActive(true);

        float eclairApparition = -.3f;
        Material eclair = effetsMort[1].GetComponent<Renderer>().material;
        ParticleSystem impactEclair = effetsMort[1].GetComponentInChildren<ParticleSystem>();
        // Needs an object named "Flash" with a SpriteRenderer in the scene.
        SpriteRenderer flash = GameObject.Find("Flash").GetComponent<SpriteRenderer>();
        yield return new WaitForSeconds(2.5f);

        while (eclairApparition < 1)
        {
            eclairApparition += Time.deltaTime * 7.5f;
            eclair.SetFloat("_Rendu", eclairApparition);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        StartCoroutine(EclairFlash(flash));
        alexAudioSource.Stop();
        impactEclair.Play();

        alexAnimator.SetFloat("PosesSpeciales", 0.3f);

        while (eclairApparition > -.3)
        {
            eclairApparition -= Time.deltaTime * 7.5f;
            eclair.SetFloat("_Rendu", eclairApparition);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(AffichageTexte());
    }

    /// <summary>
    /// Plays effect 1's AudioSource, raises the flash alpha to 0.5 and then lowers it to 0 at 7.5
    /// per second, so each half lasts about 0.07 s. It runs alongside Eclair.
    /// </summary>
    IEnumerator EclairFlash(SpriteRenderer flash)
    {
        Color alpha = new Color(1, 1, 1, 0);
        effetsMort[1].GetComponent<AudioSource>().Play();
        while (flash.color.a < 0.5f)
        {
            alpha = new Color(1, 1, 1, alpha.a += Time.deltaTime * 7.5f);
            flash.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (flash.color.a > 0)
        {
            alpha = new Color(1, 1, 1, alpha.a -= Time.deltaTime * 7.5f);
            flash.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Runs first in Start and resets three ArchipelPacifique values and one ManoirDeBlacktruve
    /// value.
    /// </summary>
    void RemiseEtatInitial()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTrosho = false;
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlongeeSousMarine = false;
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes = 0;
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().DaveDanceFloor = false;
    }

    /// <summary>
    /// The camera is aimed at this object only when the main camera has a CameraGameplay. Update
    /// uses the same null check.
    /// </summary>
    void Awake()
    {
        Camera.main.TryGetComponent(out cameraGameplay);
        if (cameraGameplay != null)
        {
            ProjectDreamGeneral.CameraChangerCible(0, transform);
            ProjectDreamGeneral.CameraRecentrageCible();
        }
    }

    /// <summary>
    /// The order matters: the component lookups must happen before any effect coroutine, because
    /// those coroutines use the cached fields. Scene types other than Gameplay and MiniJeu start
    /// nothing after the 0.75 s wait, so the flag is not cleared here.
    /// </summary>
    IEnumerator Start()
    {
        RemiseEtatInitial();

        transform.position = new Vector3(
            ProjectDreamGeneral.CameraPosition().x,
            ProjectDreamGeneral.CameraPosition().y,
            0
        );

        mortJingle = gameObject.GetComponent<AudioSource>();
        dommage.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "mort");
        retenterMiniJeux.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "echecMiniJeux1");
        retenterOui.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "echecMiniJeux2");
        retenterNon.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "echecMiniJeux3");

        alexAnimator = alexCinematique.GetComponent<Animator>();
        alexSprite = alexCinematique.GetComponent<SpriteRenderer>();
        alexAudioSource = alexCinematique.GetComponent<AudioSource>();
        wamobileAnimator = wamobile.GetComponent<Animator>();

        // GameObject.Find returns null when no object is named "Alex", and the GetComponent call
        // then throws.
        mort = GameObject.Find("Alex").GetComponent<PlayerMortGestion>();
        alexAnimator.SetBool("Mort", true);
        alexAnimator.SetFloat("PosesSpeciales", 0f);
        yield return new WaitForSeconds(.75f);
        switch (ProjectDreamGeneral.SceneActive.TypeDeScene())
        {
            case SceneBase.TypeScene.Gameplay:
                ProjectDreamGeneral.FonduOuvrant();
                alexAudioSource.Play();
                // The int overload excludes the upper bound, so the results are 0, 1 or 2, one for
                // each case.
                switch (Random.Range(0, 3))
                {
                   case 0:
                    StartCoroutine(MegaProut());
                    break;
                case 1:
                    StartCoroutine(Wamobile());
                    break;
                case 2:
                    StartCoroutine(Eclair());
                    break;
                }
                break;
            // The black background is set before FonduOuvrant, with half a second on each side.
            case SceneBase.TypeScene.MiniJeu:
                fondNoir.color = new Color(0, 0, 0, 1);
                yield return new WaitForSeconds(.5f);
                ProjectDreamGeneral.FonduOuvrant();
                yield return new WaitForSeconds(.5f);
                StartCoroutine(AffichageMiniJeux());
                break;
        }
    }

    /// <summary>
    /// Whenever another target takes the camera, this aims it back at this object and recenters it.
    /// </summary>
    private void Update()
    {
        if (cameraGameplay != null && ProjectDreamGeneral.CameraCibleActuelle() != transform)
        {
            ProjectDreamGeneral.CameraChangerCible(0, transform);
            ProjectDreamGeneral.CameraRecentrageCible();
        }
    }
}
