/*
 * Older title screen. Start drops each letter image in turn through its Animator, 0.15 s apart,
 * and each letter plays the fall sound a quarter second after its trigger. Once the seventh letter
 * has landed, the star image gets its own trigger and the crash sound plays. A second later the
 * prompt starts pulsing. Any key press, even mid-sequence, fades out the music and the screen and
 * loads the SelectionFichier scene two seconds later.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Localization.Settings;
using System.Collections;
using UnityEngine.UI;

public class EcranTitreANCIEN : MonoBehaviour
{
    /// <summary>
    /// Counts letters whose sound has played; it is shared by all the PlacementLettre coroutines
    /// that run at the same time.
    /// </summary>
    private int placementLettre;

    private bool validation;

    [SerializeField] private GameObject alexCinematique, hopdrop, lasticot, etoilesFond;
    private Animator alexAnimator, hopdropAnimator, lasticotAnimator;
    [SerializeField] private Image[] lettre; 
    [SerializeField] private Image etoiles;
    [SerializeField] private TMP_Text appuieBoutton, manetteRequise;
    private AudioSource audioSource;
    [SerializeField] private AudioClip lettreTombee, etoileFracas;

    private Coroutine clignotement;

    /// <summary>
    /// Runs once per letter, overlapping with the other letters, and replays the single shared
    /// AudioSource for each one.
    /// </summary>
    private IEnumerator PlacementLettre(int lettreID, Image lettre)
    {
        Animator animator = lettre.gameObject.GetComponent<Animator>();

        animator.SetInteger("LettreID", lettreID);

        animator.SetTrigger("Placement");

        yield return new WaitForSeconds(0.25f);
        audioSource.Play();

        placementLettre++;
        // Letters start 0.15 s apart, so the seventh (index 6) reaches this check at 6 × 0.15 +
        // 0.25 = 1.15 s. That letter and any later one start the star sequence. The clip swap
        // stays on the shared AudioSource, so any sound it plays afterwards uses etoileFracas.
        if(placementLettre >= 7)
        {
            etoiles.gameObject.GetComponent<Animator>().SetTrigger("Placement");
            
            audioSource.clip = etoileFracas;

            yield return new WaitForSeconds(0.25f);
            etoilesFond.SetActive(true);

            audioSource.Play();
        }
    }

    private IEnumerator AppuieBoutton()
    {
        Color alpha = new Color(1, 1, 1, 0);

        while (true)
        {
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
        // The null check is needed because Update accepts a key before Start has begun the pulse,
        // which leaves clignotement unset.
        if (clignotement != null)
        {
            StopCoroutine(clignotement);
        }
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1.5f));
        
        ProjectDreamGeneral.FonduFermantForme();

        yield return new WaitForSeconds(2);

        ProjectDreamGeneral.ChangementDeScene("SelectionFichier", alexAnimator, (int)Orientations.Devant);
    }

    private void Awake()
    {
        alexAnimator = alexCinematique.GetComponent<Animator>();
        hopdropAnimator = hopdrop.GetComponent<Animator>();
        lasticotAnimator = lasticot.GetComponent<Animator>();

        lasticotAnimator.SetFloat("X", -1);

        if(Application.platform == RuntimePlatform.WebGLPlayer)
        {
            manetteRequise.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "manetteRequise");
        }

        appuieBoutton.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "appuieTouche");

        // The AudioSource starts on the letter-fall clip; PlacementLettre swaps it after the
        // seventh letter.
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = lettreTombee;
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(1.25f);

        for(int i = 0; i < lettre.Length; i++)
        {
            StartCoroutine(PlacementLettre(i, lettre[i]));            
            yield return new WaitForSeconds(0.15f);
        }

        yield return new WaitForSeconds(1);

        clignotement = StartCoroutine(AppuieBoutton());

        yield return new WaitForSeconds(1.5f);
    }

    private void Update()
    {
        if(Input.anyKeyDown && !validation)
        {
            validation = true;
            StartCoroutine(Validation());
        }
    }
}
