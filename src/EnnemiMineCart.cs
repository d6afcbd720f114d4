/*
 * Moves the object left along the x axis while the child detection component reports a trigger,
 * and sends the serialized appearance index to its Animator once on wake.
 */
using UnityEngine;

public class EnnemiMineCart : MonoBehaviour
{
    /// <summary>
    /// animative only. 0 pour destructable, 1 pour fontaine et 2 pour saurolophus
    /// </summary>
    [SerializeField]
    int apparence;

    float mouvementHorizontal;

    [SerializeField]
    float vitesse = 10f;
    Animator anim;

    EnnemiMineCartDetection detection;

    void Awake()
    {
        detection = GetComponentInChildren<EnnemiMineCartDetection>();
        anim = GetComponent<Animator>();

        anim.SetInteger("Apparence", apparence);
    }

    void FixedUpdate()
    {
        if (detection.RetourneTrigger())
        {
            // The step is scaled by the physics timestep. For example, with vitesse 10 and a 0.02
            // s step, it moves 0.2 units per step.
            mouvementHorizontal = vitesse * Time.fixedDeltaTime;
            transform.position -= new Vector3(mouvementHorizontal, 0f, 0f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
        }
    }
}
