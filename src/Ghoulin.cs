/*
 * An enemy that steps toward Destination while Poursuite is set and, once hit, is marked Vaincu
 * and left to a defeat animation. That animation drives the rest through event calls:
 * DetachementTete spawns the head and its landing effect, EffetSonoreVaincu plays a sound, and
 * AnimationFinie sets the flag that lets the EstVaincu coroutine destroy the object.
 */
using System.Collections;
using UnityEngine;

public class Ghoulin : ConstructeurEnnemi
{
    [SerializeField] GameObject tete;
    [SerializeField] GameObject atterrisageTete;
    [SerializeField] Transform tetePosition;
    /// <summary>
    /// Set only by AnimationFinie, so EstVaincu keeps the object alive until the animation reaches
    /// that event.
    /// </summary>
    bool animationFinie;
    [SerializeField] AudioClip effetSonoreVaincu;
    [SerializeField] AudioClip atterrisageTeteEffetSonore;

    //Méthodes.
    public override IEnumerator EstVaincu()
    {
        Animator.SetBool("Vaincu", true);
        // Yields one frame per pass until the animation event flips the flag.
        while (!animationFinie)
        {
            yield return null;
        }
        Destroy(gameObject);
    }
    public override void Deplacement()
    {
        // Once Vaincu is set, no branch runs, so the IsMove parameter keeps its last value.
        if (!Vaincu)
        {
            if (Poursuite)
            {
                Animator.SetBool("IsMove", true);
                // MoveTowards never overshoots Destination; with Velocite 2 and a fixed step of
                // 0.02 the enemy moves 0.04 units per call.
                transform.position = Vector3.MoveTowards(transform.position, Destination, Velocite * Time.fixedDeltaTime);
            }
            else
            {
                Animator.SetBool("IsMove", false);
            }
        }
    }
    public void DetachementTete()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, atterrisageTeteEffetSonore);
        Instantiate(atterrisageTete, tetePosition.position, Quaternion.identity);
        Instantiate(tete, tetePosition.position, Quaternion.identity);
    }
    public void AnimationFinie()
    {
        animationFinie = true;
    }
    public void EffetSonoreVaincu()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, effetSonoreVaincu);
    }
    void OnEnable()
    {
        // The main collider stays solid while the component is enabled and becomes a trigger when
        // it is disabled.
        ColliderPrincipal.isTrigger = false;
    }
    void OnDisable()
    {
        ColliderPrincipal.isTrigger = true;
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlow" || collision.gameObject.name == "ChargeSolTrigger")
        {
            // A hit is taken only while InstanceFrappe is null, after either a PlayerBlow-tagged
            // object or the object named ChargeSolTrigger enters the trigger.
            if (InstanceFrappe == null)
            {
                //Ghoulin prend des dégats.
                EffetFrappe();
                //Comme Ghoulin n'est pas détruit immédiatement, il faut que le jeu sache qu'il est en train de mourir.
                Vaincu = true;
            }
        }
    }
}
