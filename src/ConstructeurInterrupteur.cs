/*
 * Base for floor switches pressed by Alex's ground charge. Awake makes the collider a trigger and
 * passes the Apparence index to the animator as "Type". When an object named "ChargeSolTrigger"
 * enters the trigger, and Alex is on the layer that matches the switch height, the switch plays
 * its sound, triggers the press animation and calls the subclass's Effet.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class ConstructeurInterrupteur : MonoBehaviour
{
    [SerializeField]
    private Apparence apparence;
    private bool dejaEnfonce;
    [SerializeField]
    private bool enHauteur;
    private Animator animator;
    [SerializeField]
    private AudioClip sonEnfoncement;

    private enum Apparence { ClassiqueRouge, ClassiqueVert, ClassiqueBleu, Bois, PierreCalcaire, PierreGres }

    public abstract void Effet();

    #region Accesseurs
    public bool DejaEnfonce
    {
        get { return dejaEnfonce; }
        set { dejaEnfonce = value; }
    }

    public Animator Animator { get { return animator; } }
    #endregion

    private void Awake()
    {
        GetComponent<Collider2D>().isTrigger = true;
        animator = GetComponent<Animator>();
        animator.SetInteger("Type", (int)apparence);
        if (enHauteur) { GetComponent<SpriteRenderer>().sortingOrder = 3; }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Nothing here sets dejaEnfonce, so a subclass or caller must set it if the switch is to
        // ignore later charges.
        if (collision.gameObject.name == "ChargeSolTrigger" && !dejaEnfonce)
        {
            // Ground switches respond while Alex is on layer 1, raised ones (enHauteur) while he
            // is on layer 4.
            if (!enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
            {
                ProjectDreamGeneral.EffetSonore(0.3f, sonEnfoncement);
                animator.SetTrigger("Enfonce");
                Effet();
            }
            if (enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
            {
                ProjectDreamGeneral.EffetSonore(0.3f, sonEnfoncement);
                animator.SetTrigger("Enfonce");
                Effet();
            }
        }
    }
}
