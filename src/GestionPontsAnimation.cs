/*
 * Hook methods for the star in the bridge cutscene. Grossisement plays a growth sound. EffetEntree
 * plays the basin-entry sound, fires the entry particles, starts a camera effect and runs
 * FlashEcran, which pulses the global 2D light.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class GestionPontsAnimation : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem particulesEntree;

    [SerializeField]
    private AudioClip grossisement;
    [SerializeField]
    private AudioClip entreeBassin;

    /// <summary>
    /// Uses the light on the first Ambiance object. Its intensity rises by the frame time until it
    /// reaches 1.3, then falls back to where it started; from a base of 1.0, that is about 0.3
    /// seconds each way. The final assignment restores the exact base, because the falling loop can
    /// step below it.
    /// </summary>
    private IEnumerator FlashEcran()
    {
        Light2D lumiereGlobale = FindFirstObjectByType<Ambiance>().gameObject.GetComponent<Light2D>();
        float intensiteBase = lumiereGlobale.intensity;
        while (lumiereGlobale.intensity < 1.3)
        {
            lumiereGlobale.intensity += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return null;
        while (lumiereGlobale.intensity > intensiteBase)
        {
            lumiereGlobale.intensity -= Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        lumiereGlobale.intensity = intensiteBase;
    }

    public void Grossisement()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, grossisement);
    }

    public void EffetEntree()
    {
        ProjectDreamGeneral.EffetSonore(0.3f, entreeBassin);
        particulesEntree.Play();
        StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
        StartCoroutine(FlashEcran());
    }
}
