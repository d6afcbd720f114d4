/*
 * Opens a gate for a limited time when either of two linked floor switches is pressed. Effet
 * starts OuvertureGrille, which blocks the player, pans the camera to the gate, plays the opening
 * animation and pans back. It then marks both switches pressed and starts a countdown of
 * tempsImparti seconds. TempsImparti waits for the countdown to reach zero, closes the gate and
 * resets both switches.
 */
using System.Collections;
using UnityEngine;

public class GrilleChapelle : ConstructeurInterrupteur
{
    /// <summary>
    /// Countdown length in seconds, passed to ChronoActive.
    /// </summary>
    [SerializeField]
    private int tempsImparti = 15;

    [SerializeField]
    private Transform placementCamera;

    [SerializeField]
    private Animation grille;

    [SerializeField]
    private AudioClip grilleClaque;

    [SerializeField]
    private AudioClip grilleCoulisse;

    [SerializeField]
    private GrilleChapelle autreInterrupteur;

    private IEnumerator OuvertureGrille()
    {
        ProjectDreamGeneral.Alex().Blocage = true;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), placementCamera);

        while (ProjectDreamGeneral.Distance(Camera.main.transform, placementCamera, 0.1f) == false)
        {
            yield return null;    
        }

        yield return new WaitForSeconds(0.5f);

        ProjectDreamGeneral.EffetSonore(0.3f, grilleCoulisse);
        grille.Play("ManoirDeBlacktruveOuvertureGrille");

        // One frame passes after Play before isPlaying is polled; the loop ends when the animation
        // stops.
        yield return null;

        while (grille.isPlaying)
        {
            yield return null;
        }

        ProjectDreamGeneral.EffetSonore(0.3f, grilleClaque);

        yield return new WaitForSeconds(0.5f);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        
        while (ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f) == false)
        {
            yield return null;    
        }

        DejaEnfonce = true;
        // The partner switch is pressed both visually and in state, since either one opens the
        // same gate.
        autreInterrupteur.Animator.SetTrigger("Enfonce");
        autreInterrupteur.DejaEnfonce = true;
        ProjectDreamGeneral.Alex().Blocage = false;
        ProjectDreamGeneral.ChronoActive(tempsImparti);

        yield return null;

        // TempsImparti starts one frame after the countdown begins.
        StartCoroutine(TempsImparti());
    }

    private IEnumerator TempsImparti()
    {
        while (ProjectDreamGeneral.ChronoRetourneTemps() > 0)
        {
            yield return null;
        }

        ProjectDreamGeneral.EffetSonore(0.3f, grilleCoulisse);
        grille.Play("ManoirDeBlacktruveFermetureGrille");

        yield return null;

        while (grille.isPlaying)
        {
            yield return null;
        }

        ProjectDreamGeneral.EffetSonore(0.3f, grilleClaque);

        ProjectDreamGeneral.ChronoDesactive();

        // Both switches are reset together, mirroring how they were pressed together.
        DejaEnfonce = false;
        Animator.SetTrigger("Retour");
        autreInterrupteur.Animator.SetTrigger("Retour");
        autreInterrupteur.DejaEnfonce = false;
    }

    public override void Effet()
    {
        StartCoroutine(OuvertureGrille());
    }
}
