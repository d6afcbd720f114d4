/*
 * Shows a world's title card once, with no outside calls: Start reads the child Image and
 * TMP_Text, picks the localized place name from the Image object's name, and swaps in the world
 * music. It then fades the artwork in, then the name, holds for 2.5 seconds, fades both out and
 * destroys its own object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization.Settings;

public class AffichageArtwork : MonoBehaviour
{
    private Image artwork;
    private TMP_Text nomMonde;

    [SerializeField] private AudioClip musiqueMonde;

    void Awake()
    {
        gameObject.name = "AffichageArtwork";
    }

    IEnumerator Start()
    {
        artwork = GetComponentInChildren<Image>();
        nomMonde = GetComponentInChildren<TMP_Text>();
        // The name starts fully transparent so it only appears after the artwork has faded in.
        nomMonde.color = new Color(1f,1f,1f,0f);

        // A code not listed below leaves the text as it was.
        switch(artwork.gameObject.name)
        {
            case "MV" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "montagneVerte"); break;
            case "AP" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "archipelPacifique"); break;
            case "MB" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "manoirBlacktruve"); break;
            case "DT" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "desertToupouri"); break;
            case "AB" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "alpesBlanches"); break;
            case "BP" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "boisPome"); break;
            case "CTF" :    nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "custinesToysFactor"); break;
            case "PL" :     nomMonde.text = LocalizationSettings.StringDatabase.GetLocalizedString("nomLieux", "parkisLand"); break;
        }

        Color couleurAlpha = new Color(1f, 1f, 1f, 0f);
        ProjectDreamGeneral.SceneActive.AudioSource().clip = musiqueMonde;
        StartCoroutine(ProjectDreamGeneral.RepriseBGM(1.5f));

        while(artwork.color.a < 1f) 
        {
            // Alpha rises by 2 per second: at 60 frames per second each step adds about 0.033, so
            // each fade lasts about half a second.
            couleurAlpha.a += Time.deltaTime * 2f;
            artwork.color = couleurAlpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        couleurAlpha = new Color(1f, 1f, 1f, 0f);

        while(nomMonde.color.a < 1f) 
        {
            couleurAlpha.a += Time.deltaTime * 2f;
            nomMonde.color = couleurAlpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return new WaitForSeconds(2.5f);

        couleurAlpha = new Color(1f, 1f, 1f, 1f);

        // Both elements get the same colour here, so the name and artwork fade out together; the
        // loop tests only the artwork alpha.
        while(artwork.color.a > 0f) 
        {
            couleurAlpha.a -= Time.deltaTime * 2f;
            nomMonde.color = couleurAlpha;
            artwork.color = couleurAlpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Destroy(gameObject);
    }
}
