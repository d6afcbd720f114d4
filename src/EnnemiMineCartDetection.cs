using UnityEngine;

/// <summary>
/// These are 3D trigger callbacks, so the player needs a 3D collider to be seen.
/// </summary>
public class EnnemiMineCartDetection : MonoBehaviour
{
    /// <summary>
    /// Ce script ne fonctionnera pas si vous n'avez pas nommé le joueur AlexMineCart
    /// </summary>
    bool isTrigger;  

    public bool RetourneTrigger() => isTrigger;

    GameObject alex;
    BoxCollider detection;

    private void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.name == "AlexMineCart")
        {
            isTrigger = true;
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        // Any collider leaving clears the flag, not just the player.
        isTrigger = false;
    }
}
