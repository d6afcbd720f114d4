/*
 * Defines an enemy that chases the player and is knocked away when hit. While not Vaincu, Update
 * sets Destination to the player's position, and Deplacement moves toward it at Velocite. A
 * trigger from a PlayerBlow-tagged object or ChargeSolTrigger marks it Vaincu only while its tag
 * is EnemyStrong1 and InstanceFrappe is null. Update then starts EstVaincu once, which flings and
 * spins the enemy for 0.5 s before destroying it. OnEnable restores the tag each time the
 * component is enabled.
 */
using System.Collections;
using UnityEngine;

public class LasticotSPC : ConstructeurEnnemi
{
    /// <summary>
    /// OnEnable applies this tag, and OnTriggerEnter2D requires it before accepting a hit.
    /// </summary>
    private string tagEnnemi = "EnemyStrong1";
    private bool valdingueLance;

    [SerializeField]
    private float valdingueVelocite;

    [SerializeField]
    private float valdingueAngle;
    public override IEnumerator EstVaincu()
    {
        float delaisDisparition = 0.5f;
        float compteDisparition = 0;
        Vector3 alexPosition = ProjectDreamGeneral.TransformAlex().position;
        // The fling target starts 3 units above the enemy.
        Vector3 valdingue = new Vector3(this.transform.position.x, this.transform.position.y + 3, 0);

        if (alexPosition.y > valdingue.y)
        {
            // Turns the angle into its negative (x − 2x), so 4 becomes −4 when the player is above
            // the target point. Because this changes the field, the sign stays flipped afterwards.
            valdingueAngle -= (valdingueAngle * 2);
        }
        // Sends the enemy 5 units horizontally away from the player: if the player is to its
        // right, it goes left.
        if (alexPosition.x > valdingue.x)
        {
            valdingue = new Vector3(valdingue.x - 5, valdingue.y, 0);
        }
        else
        {
            valdingue = new Vector3(valdingue.x + 5, valdingue.y, 0);
        }
        Animator.SetBool("Vaincu", true);
        while (compteDisparition < delaisDisparition)
        {
            //Transform vers un endroit du sky du sprite en ligne droite avec un léger angle + angle évolutif du sprite
            transform.position = Vector3.MoveTowards(transform.position, valdingue, valdingueVelocite * Time.deltaTime);
            // Spins by valdingueAngle degrees on each pass of the loop.
            transform.Rotate(0, 0, valdingueAngle);
            compteDisparition = compteDisparition + Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        Destroy(gameObject);
    }
    public override void Deplacement()
    {
        if (Vaincu == false)
        {
            Animator.SetBool("IsMove", true);
            // The step is scaled by Time.fixedDeltaTime.
            transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
        }
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            if (InstanceFrappe == null && gameObject.tag == tagEnnemi)
            {
                EffetFrappe();
                Vaincu = true;
            }
        }
    }
    public override void Update()
    {
        if (Vaincu == false)
        {
            // Faces the Destination from the previous update before refreshing it to the player's
            // current position.
            ProjectDreamGeneral.RegardSprite(transform.position, Destination, Animator);
            Destination = ProjectDreamGeneral.TransformAlex().position;
        }
        else if (!valdingueLance)
        {
            // Starts EstVaincu once; it destroys the object at its end.
            valdingueLance = true;
            StartCoroutine(EstVaincu());
        }
        // Stops updating whenever the player leaves the Normal state; nothing shown re-enables
        // it.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal)
        {
            this.enabled = false;
        }
    }
    void OnEnable()
    {
        gameObject.tag = tagEnnemi;
    }
}
