/*
 * Basic enemy that moves toward its Destination and, when struck, is knocked away from the player
 * and destroyed.
 */
using System.Collections;
using UnityEngine;

public class EnnemiStandard : ConstructeurEnnemi
{
    [SerializeField]
    float valdingueVelocite;

    public override IEnumerator EstVaincu()
    {
        float delaisDisparition = 0.5f;
        float compteDisparition = 0f;

        Vector3 alexPosition = ProjectDreamGeneral.TransformAlex().position;
        // The knockback target is 3 units up and 5 units sideways away from the player; with the
        // player to the right, x drops by 5.
        Vector3 valdingue = new Vector3(transform.position.x, transform.position.y + 3, 0f);

        if (alexPosition.x > valdingue.x)
            valdingue.x -= 5f;

        else
            valdingue.x += 5f;

        Animator.SetBool("Vaincu", true);

        // Moves toward that target for 0.5 s, then destroys the object.
        while (compteDisparition < delaisDisparition)
        {
            transform.position = Vector3.MoveTowards(transform.position, valdingue, valdingueVelocite * Time.deltaTime);
            compteDisparition += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        Destroy(gameObject);
    }

    public override void Deplacement()
    {
        if (!Vaincu)
        {
            if (transform.position != Destination)
            {
                Animator.SetBool("IsMove", true);
                transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
            }
            else Animator.SetBool("IsMove", false);
        }
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // While a strike effect is alive, further hits from the same blow are ignored.
            if (InstanceFrappe == null)
            {
                EffetFrappe();

                Vaincu = true;
            }
        }
    }

    private void Awake()
    {
        // Records the spawn position as the default position.
        PositionParDefaut = transform.position;
    }
}
