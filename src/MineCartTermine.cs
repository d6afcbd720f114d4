/*
 * Places the mine-cart reward when the MineCartTermine flag is set. An uncollected fairy is moved
 * to a fixed spot with a jingle; otherwise the cake is moved there.
 */
using UnityEngine;

public class MineCartTermine : MonoBehaviour
{
    private int feeID;
    [SerializeField] private GameObject feeGagnee, gateauGagne;
    [SerializeField] private AudioClip jingleFee;
    private void Start()
    {
        feeID = feeGagnee.GetComponent<Fee>().RetourneID;
        if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MineCartTermine == true)
        {
            if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().VerificationFee(feeID) == false)
            {
                feeGagnee.transform.position = new Vector3(-28f, 38.5f, 0f);
                ProjectDreamGeneral.Jingle(jingleFee, false);
            }
            else
            {
                gateauGagne.transform.position = new Vector3(-28f, 38.5f, 0f);
            }
        }
    }

    private void Update()
    {
        if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().VerificationFee(feeID) == true)
        {
            // Once the fairy counts as collected, the flag is cleared, so the next Start moves
            // neither reward.
            ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MineCartTermine = false;
            enabled = false;
        }
    }
}
