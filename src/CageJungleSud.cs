/*
 * Handles a floor switch that opens a cage and frees a fairy. Effet acts only while
 * CageJungleSudOuverte is unset. It sets that flag, marks the switch pressed and plays
 * AnimationDeFin. That coroutine locks Alex, plays the rope sound and the cage animation, moves
 * the fairy to the drop point with an effect and jingle, unlocks Alex and saves. Start waits 0.2 s
 * and, if the flag is already set, jumps to the end state by destroying the cage parts and placing
 * the fairy.
 */
using System.Collections;
using UnityEngine;

public class CageJungleSud : ConstructeurInterrupteur
{
    [SerializeField] private Vector3 pointDeChute = new Vector3(-30.5f, 1.5f, 0);
    [SerializeField] private GameObject[] elementsCage;
    [SerializeField] private GameObject fee;
    [SerializeField] private GameObject feeChangementPriorite;
    [SerializeField] private GameObject effetFee;
    [SerializeField] private Animator animatorCage;
    [SerializeField] private AudioClip jingleFee;
    [SerializeField] private AudioClip sonCorde;

    private IEnumerator AnimationDeFin()
    {
        ProjectDreamGeneral.Alex().Blocage = true;

        // Timing: 0.5 s before the rope sound and trigger, then 2.5 s for the cage animation
        // before its animator is switched off.
        yield return new WaitForSeconds(0.5f);
        ProjectDreamGeneral.EffetSonore(0.35f, sonCorde);
        animatorCage.SetTrigger("Activation");
        yield return new WaitForSeconds(2.5f);
        animatorCage.enabled = false;

        PlacementFee();
        Instantiate(effetFee, fee.transform.position, Quaternion.identity);
        ProjectDreamGeneral.Jingle(jingleFee, true);

        ProjectDreamGeneral.Alex().Blocage = false;

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }
    public override void Effet()
    {
        // The flag guard makes later presses do nothing once the cage is open.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().CageJungleSudOuverte)
        {
            DejaEnfonce = true;
            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().CageJungleSudOuverte = true;
            StartCoroutine(AnimationDeFin());
        }
    }

    private void ProcedureSiDejaFait()
    {
        Animator.SetTrigger("Enfonce");
        DejaEnfonce = true;
        animatorCage.enabled = false;
        for (int i = 0; i < elementsCage.Length; i++)
        {
            Destroy(elementsCage[i]);
        }
        // The fairy object may already be gone from the scene; in that case only the cage is
        // cleared.
        if (fee != null)
        {
            PlacementFee();
        }
    }

    private void PlacementFee()
    {
        // pointDeChute defaults to (-30.5, 1.5, 0) and can be changed in the inspector.
        fee.transform.position = pointDeChute;
        fee.GetComponent<BoxCollider2D>().enabled = true;
        fee.GetComponent<Fee>().RetourneEnHauteur = false;
        feeChangementPriorite.SetActive(true);
    }

    private IEnumerator Start()
    {
        // Start is a coroutine, so the flag is read 0.2 s after the scene starts instead of on the
        // first frame.
        yield return new WaitForSeconds(0.2f);
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().CageJungleSudOuverte)
        {
            ProcedureSiDejaFait();
        }
    }
}
