/*
 * Drives the Davy-fight mosquito enemy. It always chases the player while the player is in the
 * Normal state, flees for 0.5 s after a first hit, and starts EstVaincu on the second hit.
 * EstVaincu flies it to a fleeing spot and then a death spot with the wall-break animation.
 * Destruction plays a sound, leaves broken-wall debris and removes the enemy. MoussTiqueDavy
 * controls when this component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoussTiqueSPC : ConstructeurEnnemi
{
    [SerializeField]private AudioClip criFinal,sonMurBrise;

    private bool priseDegat;
    private int degat;
    [SerializeField]private const int DEGATSNECESSAIRES = 2;
    [SerializeField]private float velociteDegat, velociteFuite;
    [SerializeField]private Vector3 destinationFuite,destinationMort;
    [SerializeField]private GameObject murBrise,trouMural;
    private IEnumerator PriseDeDegat()
    {
        Animator.SetBool("PriseDegat", true);
        yield return new WaitForSeconds(0.5f);
        Animator.SetBool("PriseDegat", false);
        priseDegat = false;
    }
    /// <summary>
    /// Disables collision, untags the enemy and marks it defeated, then flies it to
    /// destinationFuite. It then sets the wall-break death type and moves it to destinationMort
    /// behind the sprite mask before setting the Vaincu flag.
    /// </summary>
    public override IEnumerator EstVaincu()
    {
        
        ColliderPrincipal.enabled = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION,criFinal);
        gameObject.tag = "Untagged";
        Animator.SetBool("PriseDegat", true);
        Vaincu = true;
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(velociteFuite, destinationFuite, transform));
        while(!ProjectDreamGeneral.Distance(transform,destinationFuite,0.1f))
        {
            yield return null;
        }
        Animator.SetInteger("TypeMort",1);
        ColliderPrincipal.enabled = false;
        yield return null;
        // From here the sprite is visible only inside a sprite mask.
        Sprite.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        while (!ProjectDreamGeneral.Distance(transform, destinationMort, 0.1f))
        {
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(velociteFuite / 1.5f, destinationMort, transform));
            yield return null;
        }
        Animator.SetBool("Vaincu",true);
        
    }
    private void Destruction()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE,sonMurBrise);
        Instantiate(murBrise,trouMural.transform.position,Quaternion.identity);
        // Detaching the hole keeps it in the scene after this object and its children are
        // destroyed.
        trouMural.transform.parent = null;
        Destroy(gameObject);
    }
    public override void Deplacement()
    {
        if (!Vaincu)
        {
            // The speed switches to velociteDegat while priseDegat is set.
            if (transform.position != Destination)
            {
                Animator.SetBool("IsMove", true);
                if (!priseDegat)
                {
                    transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, Destination, velociteDegat * Time.fixedDeltaTime);
                }
            }
            else
            {
                Animator.SetBool("IsMove", false);
            }
        }
    }
    private void Awake()
    {
        // The spawn point is saved as the fallback destination for when the player is not in the
        // Normal state.
        PositionParDefaut = transform.position;
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (!priseDegat && !Vaincu)
        {
            if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
            {
                // Unity still sends trigger messages to disabled behaviours, so the enabled check
                // keeps an unarmed, inactive-wave mosquito from taking hits.
                if(InstanceFrappe == null && enabled)
                {
                    EffetFrappe();
                    priseDegat = true;
                    degat++;
                    // Example: the first hit leaves degat at 1, below 2, and starts the recoil;
                    // the second reaches 2 and starts EstVaincu.
                    if (degat < DEGATSNECESSAIRES)
                    {
                        StartCoroutine(PriseDeDegat());
                    }
                    else
                    {
                        StartCoroutine(EstVaincu());
                    }
                }
            }
        }
    }
    public override void Update()
    {
        if (!Vaincu)
        {
            if(!priseDegat)
            {
                // Unlike MoussTique, this enemy ignores detection range and always pursues.
                Poursuite = true;
                ProjectDreamGeneral.RegardSprite(transform.position, Destination, Animator);
                if (Poursuite && ProjectDreamGeneral.Alex().RetourneEtat == PlayerBehavior.Etat.Normal)
                {
                    Destination = ProjectDreamGeneral.TransformAlex().position;
                }
                else
                {
                    Destination = PositionParDefaut;
                }
            }else
            {
                // During the recoil, the enemy moves toward the point opposite the player.
                Destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
            }
            
        }
        // The enemy disables itself for good once the player leaves the Normal state.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal) { enabled = false; }
    }
}
