/*
 * Swaps the scene's ambiance to ambianceCrepuscule the first time an object named "Alex" enters
 * this trigger, then destroys the trigger so the swap happens only once. The names are swapped
 * too: the newly active object takes the name Ambiance and the old one is renamed.
 */
using UnityEngine;

public class InterversionAmbiance : MonoBehaviour
{
    [SerializeField] private GameObject ambianceBase;
    [SerializeField] private GameObject ambianceCrepuscule;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Alex")
        {
            ambianceBase.SetActive(false);
            ambianceBase.name = "AmbianceANCIENNE";
            ambianceCrepuscule.SetActive(true);
            ambianceCrepuscule.name = "Ambiance";
            Destroy(gameObject);
        }
    }
}
