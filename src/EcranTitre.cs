/*
 * Runs the title screen. After a short delay the logo animation places the logo, then the
 * press-a-key prompt starts pulsing and logoPlace is set. The first key press after that, checked
 * in Update, stops the pulse, hides the prompt, plays a sound and a second logo animation. Only
 * when that animation ends does it activate the fichiers object. Animation events can call
 * LettreTombee and EtoileFracas to play their clips.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;
using System.Collections;
using UnityEngine.UI;

public class EcranTitre : MonoBehaviour
{
    /// <summary>
    /// validation latches the first accepted key press so Validation starts only once, while
    /// logoPlace blocks input until Start has finished placing the logo.
    /// </summary>
    private bool validation, logoPlace;

    [SerializeField] private GameObject fichiers;

    private Animation logo;

    [SerializeField] private TMP_Text appuieBoutton, manetteRequise;
    [SerializeField] private AudioClip lettreTombee, etoileFracas, sonValidation;

    private Coroutine clignotement;

    private IEnumerator AppuieBoutton()
    {
        Color alpha = new Color(1, 1, 1, 0);

        while (true)
        {
            // Alpha rises at 2.5 per second, so each fade in or out takes about 0.4 s; the loop
            // ends once alpha reaches or passes 1.
            while (appuieBoutton.color.a < 1)
            {
                alpha.a += Time.deltaTime * 2.5f;

                appuieBoutton.color = alpha;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            while (appuieBoutton.color.a > 0)
            {
                alpha.a -= Time.deltaTime * 2.5f;

                appuieBoutton.color = alpha;

                yield return new WaitForSeconds(Time.deltaTime);
            }

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    private IEnumerator Validation()
    {
        yield return null;

        if (clignotement != null)
        {
            StopCoroutine(clignotement);
        }
        appuieBoutton.enabled = false;

        ProjectDreamGeneral.EffetSonore(0.3f, sonValidation);

        logo.Play("EcranTitre_DeplacementLogo");

        // fichiers stays inactive until the move animation has stopped, so the next menu does not
        // appear while the logo is still moving.
        while(logo.isPlaying)
        {
            yield return null;
        }

        logo.Stop();

        fichiers.SetActive(true);
    }

    public void LettreTombee()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, lettreTombee);
    }

    public void EtoileFracas()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, etoileFracas);
    }

    private void Awake()
    {
        if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            manetteRequise.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "manetteRequise");
        }

        appuieBoutton.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "appuieTouche");

        logo = GetComponent<Animation>();
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1.25f);

        logo.Play("EcranTitre_PlacementLogo");

        while (logo.isPlaying)
        {
            yield return null;
        }

        logo.Stop();

        yield return new WaitForSeconds(0.5f);
        clignotement = StartCoroutine(AppuieBoutton());
        logoPlace = true;
    }

    private void Update()
    {
        if(Input.anyKeyDown && !validation && logoPlace)
        {
            validation = true;
            StartCoroutine(Validation());
        }
    }
}
