/*
 * Runs Alex's death sequence. GestionMort stops a running chrono, sets Alex's state to Mort,
 * starts fading the music and ambience, then launches RechargementScene. That coroutine closes the
 * screen fade, spawns a death cinematic at the camera after half a second, and waits until
 * something sets RetourneCinematiqueMort back to false. It then revives Alex and reloads, or sends
 * him to GameOver when his lives are at -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMortGestion : MonoBehaviour
{
    #region Variables
    private bool cinematiqueMort = false;
    [SerializeField] private GameObject cinematique;
    public bool RetourneCinematiqueMort { get { return cinematiqueMort; } set { cinematiqueMort = value; } }
    #endregion

    #region Coroutines
    IEnumerator RechargementScene()
    {
        // DontDestroyOnLoad only applies to root objects, so the object is detached first to keep
        // this coroutine running through the reload.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);       

        ProjectDreamGeneral.SceneActive.DesactiveSortie = false;
        cinematiqueMort = true;
        ProjectDreamGeneral.FonduFermant();
        
        yield return new WaitForSeconds(0.5f);
        Instantiate(cinematique, ProjectDreamGeneral.CameraPosition(), Quaternion.identity);
        
        while (cinematiqueMort)
        {
            yield return null;
        }

        // Any count other than -1 reloads the scene; at -1 the count is first set to 0, then
        // RetourVie runs and GameOver is loaded.
        if (ProjectDreamGeneral.Alex().Donnees.Vies != -1)
        {
            ProjectDreamGeneral.Alex().RetourVie();            

            // A scene with a SceneGroupe reloads through it, to its return scene and position;
            // otherwise the active scene is reloaded by name.
            if(ProjectDreamGeneral.SceneActive.RetourneGroupeScene != null) 
            {
                ProjectDreamGeneral.SceneActive.RetourneGroupeScene.RechargementDeScene();
            }
            else 
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        else
        {          
            ProjectDreamGeneral.Alex().Donnees.Vies = 0;
            ProjectDreamGeneral.Alex().RetourVie();
            ProjectDreamGeneral.ChangementDeScene("GameOver", ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
        }
    }
    #endregion

    #region Gestion de mort
    public void GestionMort() 
    {
        if (ProjectDreamGeneral.ChronoRetourneActivation())
        {
            ProjectDreamGeneral.ChronoDesactive();
        }
        
        ProjectDreamGeneral.Alex().RetourneEtat = PlayerBehavior.Etat.Mort;
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1f));
        
        AudioSource sonAmbiance = null;
        GameObject ambiance = GameObject.Find("Ambiance");
        if (ambiance != null) ambiance.TryGetComponent<AudioSource>(out sonAmbiance);
        if (sonAmbiance != null && sonAmbiance.enabled)
        {
            StartCoroutine(ProjectDreamGeneral.FonduBGS(1.5f));
        }
        StartCoroutine(RechargementScene());
    }
    #endregion
}
