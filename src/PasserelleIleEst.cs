/*
 * Keeps a local jump collider off while anything overlaps this footbridge trigger. It also flags
 * Alex as standing on a moving platform while he is on it.
 */
using UnityEngine;

public class PasserelleIleEst : MonoBehaviour
{
    [SerializeField]
    private GameObject colliderSautLocal;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Runs for every collider, not only Alex.
        colliderSautLocal.SetActive(false);

        if (collision.gameObject.name == "Alex")
        {
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        colliderSautLocal.SetActive(true);

        if (collision.gameObject.name == "Alex")
        {
            ProjectDreamGeneral.Alex().RetourneSurPlateformeMobile = false;
        }
    }
}
