/*
 * Handles one of the temple door's floor switches, both in play and when the scene loads. On the
 * second press, Effet starts AnimationDeFin, which blocks the player, centers the camera on the
 * door, raises it out of the way, activates the teleporter, returns the camera and saves. After a
 * 0.2 s delay, Start rebuilds the pressed look from the saved data. If the door is already open,
 * Start hides it and shows the teleporter directly.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Floor switch for the temple door. Every press adds to one saved step counter shared by the
/// door's switches. A count of 1 records this switch and 2 runs the opening; a pressed switch
/// stays pressed.
/// </summary>
public class OuvertureTempleBiku : ConstructeurInterrupteur 
{
    [SerializeField]
    private int interrupteur;

    [SerializeField]
    private Transform centrageCamera;

    [SerializeField]
    private GameObject porteBiku;

    [SerializeField]
    private GameObject ouverturePorte;

    [SerializeField]
    private GameObject teleporteurTemple;

    private IEnumerator AnimationDeFin()
    {
        ProjectDreamGeneral.Alex().Blocage = true;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), centrageCamera);
        while (ProjectDreamGeneral.Distance(Camera.main.transform, centrageCamera, 0.1f) == false) 
        {
            yield return null;    
        }

        yield return new WaitForSeconds(0.5f);

        Instantiate(ouverturePorte, new Vector3(5.0f, 59.0f, 0.0f), Quaternion.identity);

        // The door's collider is switched off before the door starts rising, so it no longer
        // blocks the player.
        porteBiku.GetComponent<BoxCollider2D>().enabled = false;

        Vector3 destination = new Vector3(5.0f, 63.5f, 0.0f);

        // MoveTowards lands exactly on 63.5, which ends the loop; a door that starts at or above
        // that height does not move.
        while (porteBiku.transform.localPosition.y < destination.y)
        {
            // Along with y, this also pulls x toward 5 and z toward 0.
            porteBiku.transform.localPosition = Vector3.MoveTowards(porteBiku.transform.localPosition, destination, 5 * Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        teleporteurTemple.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        while (ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f) == false) 
        {
            yield return null;    
        }

        ProjectDreamGeneral.Alex().Blocage = false;

        // Only the opening calls Sauvegarde here; a first press is recorded through
        // InterrupteursTempleBiku with no save call in this class.
        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    public override void Effet()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurTempleBiku += 1;

        // A count above 2 matches neither branch, so further presses do nothing.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurTempleBiku < 2)
        {
            DejaEnfonce = true;

            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().InterrupteursTempleBiku(interrupteur);
        }
        else if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurTempleBiku == 2)
        {
            DejaEnfonce = true;

            StartCoroutine(AnimationDeFin());
        }
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().VerifInterrupteursTempleBiku(interrupteur))
        {
            DejaEnfonce = true;
        }

        // A count of 2 or more shows every switch pressed, including one never pressed on this
        // save.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurTempleBiku >= 2)
        {
            DejaEnfonce = true;
        }

        if (DejaEnfonce)
        {
            Animator.SetTrigger("Enfonce");
        }

        // Unlike the check above, only a count of exactly 2 hides the door.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().EtapesInterrupteurTempleBiku == 2)
        {
            porteBiku.SetActive(false);
            teleporteurTemple.SetActive(true);
        }
    }
}
