/*
 * Forwards this object's 2D trigger entry and exit to the inherited LiaisonAlex and DeliaisonAlex,
 * passing the collider on unchanged.
 */
using UnityEngine;

public class BasePlateformeMobile : ConstructeurPlateformesMobiles
{
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        LiaisonAlex(collision);
    }

    public override void OnTriggerExit2D(Collider2D collision)
    {
        DeliaisonAlex(collision);
    }
}
