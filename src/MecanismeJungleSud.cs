/*
 * Handles a switch that starts a moving platform and shows it with a camera move. Effet acts only
 * while PlateformeMobileJungleSud is unset. It sets that flag, marks the switch pressed and runs
 * AnimationDeFin. That coroutine locks Alex, sends the camera to centrageCamera and waits for it
 * to arrive. It starts the platform between two 1.5 s pauses, sends the camera back to Alex, waits
 * again, unlocks Alex and saves.
 */
using System.Collections;
using UnityEngine;

public class MecanismeJungleSud : ConstructeurInterrupteur
{
    [SerializeField] private Transform centrageCamera;
    [SerializeField] private ConstructeurPlateformesMobiles mecanisme;

    private IEnumerator AnimationDeFin()
    {
        // The target keeps the camera's own z, so the arrival test compares only the x and y the
        // camera actually moves toward.
        Vector3 destinationTempo = new Vector3(centrageCamera.position.x, centrageCamera.position.y, Camera.main.transform.position.z);

        ProjectDreamGeneral.Alex().Blocage = true;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), centrageCamera);

        while (!ProjectDreamGeneral.Distance(Camera.main.transform, destinationTempo, 0.1f)) yield return null;

        yield return new WaitForSeconds(1.5f);
        mecanisme.SeDeplace = true;
        yield return new WaitForSeconds(1.5f);

        // Both camera moves reuse the speed from CameraMemoireVitesse, and both arrival tests use
        // a 0.1 tolerance.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());

        while (!ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f)) yield return null;

        ProjectDreamGeneral.Alex().Blocage = false;

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }
    public override void Effet()
    {
        // The flag guard makes later presses do nothing once the platform is running.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlateformeMobileJungleSud)
        {
            DejaEnfonce = true;
            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlateformeMobileJungleSud = true;
            StartCoroutine(AnimationDeFin());
        }
    }

    /// <summary>
    /// Waits 0.2 s for world data, then restores a platform already moving and its switch pressed
    /// from the save.
    /// </summary>
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlateformeMobileJungleSud)
        {
            mecanisme.SeDeplace = true;
            Animator.SetTrigger("Enfonce");
            DejaEnfonce = true;
        }
    }
}
