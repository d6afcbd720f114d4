/*
 * Drives a fairy that sets off the volcan escape as soon as Alex is close, with no button press.
 * Update keeps it facing Alex and, on proximity, locks control and starts the sequence. The
 * sequence activates the volcan object with a rumble and plays two dialogues while the parent
 * slides 15 units down. It then starts a 45 s timer with new music, sets FuiteVolcanTrosho,
 * releases control, arms the traps and destroys the parent. Start takes the collider and animator
 * from the parent and removes it all once FuiteVolcanTroshoReussie is set.
 */
using System.Collections;
using UnityEngine;

public class FeeFactice : ConstructeurPNJ
{
    [SerializeField] private AudioClip musiqueChrono;
    [SerializeField] private AudioClip tremblement;
    [SerializeField] private ProjectDreamDialogues[] dialogue;
    [SerializeField] private VolcanQuiPeteUneDurite volcanPeteUneDurite;

    private IEnumerator ExecutionDialogue()
    {
        volcanPeteUneDurite.gameObject.SetActive(true);
        ProjectDreamGeneral.EffetSonore(0.35f, tremblement);
        StartCoroutine(ExecutionDialogue(dialogue[0], false));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        // One frame's wait after the first dialogue before Alex is turned to face Devant.
        yield return new WaitForSeconds(Time.deltaTime);
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());

        // Example: a parent at (4, 20) is sent to (4, 5); the move runs alongside the second
        // dialogue instead of before it.
        Vector3 destination = new Vector3(transform.position.x, transform.position.y - 15, 0);
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(10, destination, transform.parent));

        StartCoroutine(ExecutionDialogue(dialogue[1], false));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        ProjectDreamGeneral.NouvelleMusique(musiqueChrono, 1f);
        ProjectDreamGeneral.ChronoActive(45);

        // Set before the parent is destroyed; FuiteDuVolcan.Start reads this flag to decide
        // whether its fairy stays.
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTrosho = true;
        ProcedureDeblocage();

        volcanPeteUneDurite.ActivePieges();
        Destroy(transform.parent.gameObject);
    }

    public override void Execution()
    {
        StartCoroutine(ExecutionDialogue());
    }

    public override void Start()
    {
        ColliderPrincipal = GetComponentInParent<BoxCollider2D>();
        Animator = GetComponentInParent<Animator>(true);

        // FuiteDuVolcan sets the same FeeID value, 3, on its own animator.
        Animator.SetInteger("FeeID", 3);
        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTroshoReussie)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    void Update()
    {
        if(!Interaction) ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, Animator);

        // Proximity alone starts the scene, and OnAction is empty, so the action button does
        // nothing here.
        if (AlexProche && !Interaction)
        {
            ProcedureBlocage();
            Execution();
        }
    }

    public override void OnAction()
    {
    }
}
