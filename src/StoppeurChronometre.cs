/*
 * Stops the running chronometer when an object named "Alex" enters this trigger.
 */
using UnityEngine;

public class StoppeurChronometre : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            if (ProjectDreamGeneral.ChronoRetourneActivation() == true)
            {
                ProjectDreamGeneral.ChronoDesactive();
            }
        }
    }
}
