/*
 * Handles one of two switches that lower the east footbridge. Each press adds to a saved step
 * counter. The first press tells the bridge animator which switch was used and records it. The
 * second plays AnimationDeFin, which blocks the player, shows the bridge lowering, returns the
 * camera and saves. Start replays the saved state onto both animators after 0.2 s.
 */
using System.Collections;
using UnityEngine;

public class PasserelleIleEstInterrupteur : ConstructeurInterrupteur
{
    [SerializeField]
    private int interrupteur;

    [SerializeField]
    private Transform centrageCamera;

    [SerializeField]
    private SpriteRenderer spriteCorde;

    [SerializeField]
    private Animator animatorPasserelle;

    /// <summary>
    /// Uses fixed waits rather than waiting for the camera to arrive: 1.5 s to pan, 1.5 s for the
    /// bridge, then 0.5 s on the way back.
    /// </summary>
    private IEnumerator AnimationDeFin()
    {
        ProjectDreamGeneral.Alex().Blocage = true;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), centrageCamera);

        yield return new WaitForSeconds(1.5f);

        animatorPasserelle.SetTrigger("AbaissementPasserelle");

        yield return new WaitForSeconds(1.5f);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());

        yield return new WaitForSeconds(0.5f);

        ProjectDreamGeneral.Alex().Blocage = false;

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    public override void Effet()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst += 1;

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst < 2)
        {
            DejaEnfonce = true;

            // The switch number is set before the Corde trigger fires, so the animator has it on
            // that transition.
            animatorPasserelle.SetInteger("InterrupteurEnfonce", interrupteur);
            animatorPasserelle.SetTrigger("Corde");

            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().InterrupteursPasserelleEst(interrupteur);
        }
        else if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst == 2)
        {
            DejaEnfonce = true;

            StartCoroutine(AnimationDeFin());
        }
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerifInterrupteursPasserelleEst(interrupteur))
        {
            DejaEnfonce = true;
        }

        // A counter of 2 or more shows this switch pressed on load, even if it was not the
        // recorded one.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst >= 2)
        {
            DejaEnfonce = true;
        }

        if (DejaEnfonce)
        {
            animatorPasserelle.SetInteger("InterrupteurEnfonce", interrupteur);
            animatorPasserelle.SetTrigger("Corde");
            Animator.SetTrigger("Enfonce");
        }

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurPasserelleEst == 2)
        {
            // Fini is set only at exactly 2, putting the bridge in its finished state without
            // replaying AnimationDeFin.
            animatorPasserelle.SetBool("Fini", true);
        }
    }
}
