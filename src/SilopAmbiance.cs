/*
 * Loops a lightning effect while the object is enabled. Orage waits a random 3.5 to 5.5 seconds,
 * then ramps the shader float "_Rendu" up and back down on two renderers. At the peak it starts
 * Tonnere, which plays the AudioSource and fades a white UI image's alpha up to 0.35 and back to
 * 0. OnDisable puts both renderers and the flash back to their hidden values. It needs an
 * AudioSource on the same object and at least two eclair renderers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SilopAmbiance : MonoBehaviour
{
    #region Attributs

    private Vector2 intervaleAleatoire = new Vector2(3.5f, 5.5f);
    private float expositionBase;
    [SerializeField] private Renderer[] eclair;
    private AudioSource audioSource;
    [SerializeField] private Image flash;

    #endregion

    #region Méthodes

    private IEnumerator Orage()
    {
        while (true)
        {
            // The second bolt starts 0.1 lower so it trails the first. At 8.5 per second, rising
            // from -0.3 to 1 (1.3 units) takes about 0.15 seconds.
            float eclairApparition1 = -0.3f,
                  eclairApparition2 = -0.4f,
                  tempsAleatoire = Random.Range(intervaleAleatoire.x, intervaleAleatoire.y);

            yield return new WaitForSeconds(tempsAleatoire);

            while (eclairApparition1 < 1)
            {
                eclairApparition1 += Time.deltaTime * 8.5f;
                eclairApparition2 += Time.deltaTime * 8.5f;

                eclair[0].material.SetFloat("_Rendu", eclairApparition1);
                eclair[1].material.SetFloat("_Rendu", eclairApparition2);

                yield return new WaitForSeconds(Time.deltaTime);
            }

            // Not awaited, so the flash and sound play while the bolts fade out.
            StartCoroutine(Tonnere());

            // The loop ends on the first value, so the second value finishes about 0.1 below it.
            while (eclairApparition1 > -0.3f)
            {
                eclairApparition1 -= Time.deltaTime * 8.5f;
                eclairApparition2 -= Time.deltaTime * 8.5f;

                eclair[0].material.SetFloat("_Rendu", eclairApparition1);
                eclair[1].material.SetFloat("_Rendu", eclairApparition2);

                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    private IEnumerator Tonnere()
    {
        Color alpha = new Color(1f, 1f, 1f, 0f);
        audioSource.Play();

        while (flash.color.a < 0.35f)
        {
            // The compound assignment updates alpha.a before the new Color is built. Reaching 0.35
            // at 8.5 per second takes about 0.04 seconds.
            alpha = new Color(1f, 1f, 1f, alpha.a += Time.deltaTime * 8.5f);
            flash.color = alpha;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (flash.color.a > 0)
        {
            alpha = new Color(1f, 1f, 1f, alpha.a -= Time.deltaTime * 8.5f);
            flash.color = alpha;

            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        StartCoroutine(Orage());
    }

    private void OnDisable()
    {
        // Resets both bolts to the starting value and clears the flash, so the next OnEnable
        // begins from a hidden state.
        eclair[0].material.SetFloat("_Rendu", -0.3f);
        eclair[1].material.SetFloat("_Rendu", -0.3f);
        flash.color = new Color(1f, 1f, 1f, 0f);
    }

    #endregion
}
