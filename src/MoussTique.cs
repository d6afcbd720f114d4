/*
 * Drives a mosquito enemy that chases the player within its detection range and otherwise returns
 * to its spawn point. Update picks the destination each frame, and Deplacement moves toward it at
 * a speed set by the damage state. Two blows defeat it: the first makes it flee for 0.5 s, and the
 * second starts EstVaincu. EstVaincu flies it to a fleeing spot and then a death spot, choosing a
 * plunge or wall-break animation. Destruction and EclatEau spawn that ending's wall debris or
 * water splash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoussTique : ConstructeurEnnemi
{
    public enum TypeMort{Plongeon,MurBrisse}
    /// <summary>
    /// This value selects the death animation and whether Destruction leaves a broken-wall piece
    /// behind.
    /// </summary>
    [SerializeField]private TypeMort typeMort;
    [SerializeField]private AudioClip criFinal;

    /// <summary>
    /// priseDegat is true during the 0.5 s recoil after a first hit; it switches Update to fleeing
    /// and Deplacement to velociteDegat.
    /// </summary>
    private bool priseDegat;
    private int degat;
    [SerializeField]private const int DEGATSNECESSAIRES = 2;
    [SerializeField]private float velociteDegat, velociteFuite;
    [SerializeField]private Vector3 destinationFuite,destinationMort;
    [SerializeField]private GameObject eclatEau,murBrise,trouMural;
    private IEnumerator PriseDeDegat()
    {
        Animator.SetBool("PriseDegat", true);
        yield return new WaitForSeconds(0.5f);
        Animator.SetBool("PriseDegat", false);
        priseDegat = false;
    }
    /// <summary>
    /// Disables collision, untags the enemy and marks it defeated, then flies it to
    /// destinationFuite. It then sets TypeMort (0 for a plunge, 1 for a wall break) and moves it to
    /// destinationMort before setting the Vaincu animator flag.
    /// </summary>
    public override IEnumerator EstVaincu()
    {
        ColliderPrincipal.enabled = false;
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREINTERACTION,criFinal);
        gameObject.tag = "Untagged";
        Animator.SetBool("PriseDegat", true);
        // Setting Vaincu this early makes Update, Deplacement and OnTriggerEnter2D ignore the
        // enemy for the rest of the sequence.
        Vaincu = true;
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(velociteFuite, destinationFuite, transform));
        while(!ProjectDreamGeneral.Distance(transform,destinationFuite,0.1f))
        {
            yield return null;
        }
        if(typeMort == TypeMort.Plongeon)
        {
            Animator.SetInteger("TypeMort",0);
        }else
        {
            Animator.SetInteger("TypeMort",1);
        }
        
        ColliderPrincipal.enabled = false;
        yield return null;
        // After this, the sprite shows only inside a sprite mask, so it can vanish behind the
        // masked area on its way to destinationMort.
        Sprite.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
        while (!ProjectDreamGeneral.Distance(transform, destinationMort, 0.1f))
        {
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(velociteFuite / 1.5f, destinationMort, transform));
            yield return null;
        }
        Animator.SetBool("Vaincu",true);
    }
    /// <summary>
    /// For a wall-break death, spawns debris at the wall hole and then destroys the mosquito.
    /// </summary>
    private void Destruction()
    {
        if(typeMort == TypeMort.MurBrisse)
        {
            Instantiate(murBrise,trouMural.transform.position,Quaternion.identity);
            // Unparenting the hole keeps it in the scene when Destroy removes this object and its
            // children.
            trouMural.transform.parent = null;
        }
        Destroy(gameObject);
    }
    private void EclatEau()
    {
        // The splash appears 1.5 units below the mosquito.
        Instantiate(eclatEau,new Vector3(transform.position.x,transform.position.y - 1.5f),Quaternion.identity);
    }
    public override void Deplacement()
    {
        if (!Vaincu)
        {
            // The walking animation is turned on only while the enemy is short of its destination.
            if (transform.position != Destination)
            {
                Animator.SetBool("IsMove", true);
                // Uses Velocite for normal movement and velociteDegat while reeling from a hit.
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
        // Saving the spawn point in Awake gives Update a fallback destination before any chase
        // begins.
        PositionParDefaut = transform.position;
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        // Hits are ignored while the enemy is recoiling, once it is defeated, and while its hit
        // effect is still alive.
        if (!priseDegat && !Vaincu && InstanceFrappe == null)
        {
            if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
            {
                EffetFrappe();
                priseDegat = true;
                degat++;
                // Example: the first hit makes degat 1, which is below 2, so the enemy recoils;
                // the second hit makes degat 2 and defeats it.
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
    public override void Update()
    {
        if (!Vaincu)
        {
            if(!priseDegat)
            {
                // The enemy chases only while the player is within TolerenceDetection of it.
                if (ProjectDreamGeneral.Distance(transform, ProjectDreamGeneral.TransformAlex(), TolerenceDetection))
                {
                    Poursuite = true;
                }
                else
                {
                    Poursuite = false;
                }
                // The sprite faces the destination from the previous frame before a new one is
                // chosen.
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
                // While recoiling, the enemy heads for the point opposite the player.
                Destination = ProjectDreamGeneral.CalculPositionOpposee(transform.position, ProjectDreamGeneral.TransformAlex().position);
            }
            
        }
        // Stops this enemy for good as soon as the player leaves the Normal state.
        if (ProjectDreamGeneral.Alex().RetourneEtat != PlayerBehavior.Etat.Normal) { enabled = false; }
    }
}
