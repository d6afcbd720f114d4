/*
 * Abstract base for non-player characters. Start finds the collider, Animator and SpriteRenderer
 * on this object or its parents, prepares the floating prompt icon, applies the base facing and,
 * in automatic mode, keeps Alex locked until the mode turns manual. Subclasses implement Execution
 * and OnAction using shared coroutines: ProcedureBlocage and ProcedureDeblocage bracket an
 * interaction, DialogueSimple runs a dialogue through GestionDialogues, and the fades change the
 * sprite alpha. An Interaction-tagged object entering the trigger sets AlexProche and bobs the
 * prompt.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UnityEngine.InputSystem.PlayerInput))]
public abstract class ConstructeurPNJ : MonoBehaviour
{
    public enum TypeDeclenchement { Manuel, Automatique }

    [SerializeField] private TypeDeclenchement declenchement;
    /// <summary>
    /// True only while a fade coroutine runs, so other code can tell through ClampFondu when a fade
    /// is in progress.
    /// </summary>
    private bool clampFondu;
    private bool alexProche;
    [SerializeField] private bool interaction;
    [SerializeField] private bool blocageIndetermine;
    [SerializeField] private int orientationBase;

    private float dialoguePossibleY, dialoguePossibleYBase;
    private Vector3 positionParDefautDialoguePossible;
    private Transform dialoguePossibleTransform;
    private BoxCollider2D colliderPrincipal;
    private Animator animator;
    private Animation animationDialoguePossible;
    private SpriteRenderer sprite;
    private SpriteRenderer dialoguePossible;

    public TypeDeclenchement RetourneTypeDeclenchement { get => declenchement; set => declenchement = value; }
    public bool RetourneBlocageIndetermine { get => blocageIndetermine; set => blocageIndetermine = value; }
    public bool AlexProche { get => alexProche; set => alexProche = value; }
    public bool Interaction { get => interaction; set => interaction = value; }
    public bool ClampFondu { get => clampFondu; set => clampFondu = value; }
    public int OrientationBase { get => orientationBase; set => orientationBase = value; }
    public GameObject DialoguePossible => dialoguePossible.gameObject;
    public BoxCollider2D ColliderPrincipal { get => colliderPrincipal; set => colliderPrincipal = value; }
    public SpriteRenderer SpriteRenderer { get => sprite; set => sprite = value; }
    public Animator Animator { get => animator; set => animator = value; }

    public abstract void Execution();
    public abstract void OnAction();

    /// <summary>
    /// Alex turns toward this character, and the character turns toward Alex only if
    /// regardeVersAlex; both turns are skipped when no Animator was found. The dialogue starts
    /// after the interface has had TEMPSOUVERTUREINTERFACE seconds to open.
    /// </summary>
    public IEnumerator ExecutionDialogue(ProjectDreamDialogues dialogue, bool regardeVersAlex)
    {
        if (animator != null)
        {
            ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, transform.position, ProjectDreamGeneral.AnimatorAlex());
            if (regardeVersAlex) ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, animator);
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialogue);
        yield return null;
    }

    public IEnumerator DeclenchementAutomatique()
    {
        while (declenchement == TypeDeclenchement.Automatique)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            // Waiting deltaTime seconds resumes roughly one frame later.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    public IEnumerator BlocageIndetermine()
    {
        blocageIndetermine = true;
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        // The lock and interaction are rewritten each tick until blocageIndetermine is cleared.
        // Forcing interaction true also ends the prompt animation's loop.
        while (blocageIndetermine)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            interaction = true;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    public IEnumerator DialogueSimple(ProjectDreamDialogues dialogue)
    {
        ProcedureBlocage();
        StartCoroutine(ExecutionDialogue(dialogue, true));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;
        // Once reading stops, the character returns to OrientationBase before Alex is released.
        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);
        ProcedureDeblocage();
    }

    public IEnumerator EffacerEnFondu()
    {
        clampFondu = true;
        // The colour starts from opaque white rather than the current colour, so any tint is
        // replaced. At 2 alpha per second the fade takes about half a second, roughly 30 steps at
        // 60 fps.
        Color couleur = new(1, 1, 1, 1);
        while (SpriteRenderer.color.a > 0)
        {
            couleur.a -= Time.deltaTime * 2f;
            SpriteRenderer.color = couleur;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        clampFondu = false;
    }

    public IEnumerator AfficherEnFondu()
    {
        clampFondu = true;
        // Mirror of EffacerEnFondu: it starts from transparent white and stops once the sprite's
        // alpha reaches 1.
        Color couleur = new(1, 1, 1, 0);
        while (SpriteRenderer.color.a < 1)
        {
            couleur.a += Time.deltaTime * 2f;
            SpriteRenderer.color = couleur;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        clampFondu = false;
    }

    private IEnumerator AnimationDialoguePossible()
    {
        if (animationDialoguePossible != null)
        {
            dialoguePossible.enabled = true;
            animationDialoguePossible.Play();

            while (AlexProche && !Interaction)
            {
                // At 1 unit per second over a 0.25 range, each half of the bob takes about 0.25
                // seconds. Leaving the zone or starting an interaction breaks out of both inner
                // loops.
                while (dialoguePossibleTransform.localPosition.y < dialoguePossibleY && AlexProche)
                {
                    if (Interaction) break;
                    yield return new WaitForSeconds(Time.deltaTime);
                    dialoguePossibleTransform.localPosition = Vector3.MoveTowards(dialoguePossibleTransform.localPosition, new(0, dialoguePossibleY, 0), 1f * Time.deltaTime);
                }

                while (dialoguePossibleTransform.localPosition.y > dialoguePossibleYBase && AlexProche && !Interaction)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                    dialoguePossibleTransform.localPosition = Vector3.MoveTowards(dialoguePossibleTransform.localPosition, new(0, dialoguePossibleYBase, 0), 1f * Time.deltaTime);
                }
                yield return new WaitForSeconds(Time.deltaTime);
            }

            animationDialoguePossible.Stop();
            dialoguePossible.enabled = false;
        }
    }

    public void ProcedureBlocage()
    {
        RetourneBlocageIndetermine = true;
        StartCoroutine(BlocageIndetermine());
        interaction = true;
    }

    public void ProcedureDeblocage()
    {
        // Clearing the flag lets BlocageIndetermine's loop end on its next tick, and Alex is
        // released immediately as well.
        interaction = false;
        RetourneBlocageIndetermine = false;
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    public void ConfigurationDialoguePossible()
    {
        // The first SpriteRenderer on this object or its children, inactive ones included, becomes
        // the prompt. If this object carries a SpriteRenderer itself, that one is taken, which is
        // the same one the parent lookup returns for sprite.
        dialoguePossible = GetComponentInChildren<SpriteRenderer>(true);
        animationDialoguePossible = dialoguePossible.GetComponent<Animation>();
        dialoguePossible.enabled = false;

        dialoguePossibleTransform = dialoguePossible.transform;
        positionParDefautDialoguePossible = dialoguePossible.transform.localPosition;
        // The bob runs from the rest height to 0.25 above it; for a rest y of 1, the top is 1.25.
        dialoguePossibleY = dialoguePossibleTransform.localPosition.y + 0.25f;
        dialoguePossibleYBase = dialoguePossibleTransform.localPosition.y;
    }

    public void ConfigurationPreremplie()
    {
        colliderPrincipal = GetComponentInParent<BoxCollider2D>();
        animator = GetComponentInParent<Animator>(true);
        sprite = GetComponentInParent<SpriteRenderer>(true);
        ConfigurationDialoguePossible();
        ProjectDreamGeneral.RegardSpriteIdependant(orientationBase, animator);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Interaction")
        {
            AlexProche = true;
            StartCoroutine(AnimationDialoguePossible());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Interaction")
        {
            // Leaving also clears Interaction, so a new approach can show the prompt again.
            AlexProche = false;
            Interaction = false;
        }
    }

    public virtual void Start()
    {
        ConfigurationPreremplie();
        if (declenchement == TypeDeclenchement.Automatique) StartCoroutine(DeclenchementAutomatique());
    }
}
