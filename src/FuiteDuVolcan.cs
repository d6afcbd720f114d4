/*
 * Ends the volcan escape by having Alex reach and save a fairy. Start decides from world flags. If
 * the escape already succeeded, it parks the parent at (-9.5, 84) and destroys this object; if the
 * escape never started, it destroys this object; if the fairy is not yet saved, it runs Execution
 * at once. Execution sets both success flags, locks control, moves the parent and turns both
 * characters toward each other. It then starts Dialogue, which plays the dialogue, releases
 * control, shows the fairy effect and jingle, saves and then destroys this object.
 */
using System.Collections;
using UnityEngine;

public class FuiteDuVolcan : ConstructeurPNJ
{
    private Vector3 positionPlacementFee = new Vector3(-9.5f, 84, 0);
    [SerializeField] private GameObject effetFee;
    [SerializeField] private AudioClip jingleFee;
    [SerializeField] private ProjectDreamDialogues dialogue;

    private IEnumerator Dialogue()
    {
        // One second's pause after the move before the dialogue starts.
        yield return new WaitForSeconds(1);

        StartCoroutine(ExecutionDialogue(dialogue, false));
        while (GestionDialogues.instance.RetourneLecture()) yield return null;

        ProcedureDeblocage();

        Instantiate(effetFee, transform.parent.position, Quaternion.identity);
        ProjectDreamGeneral.Jingle(jingleFee, false);

        ProjectDreamGeneral.GameManager().Sauvegarde();

        // Detached from the parent, so the parent stays in place when this object is destroyed 10
        // s later.
        transform.parent = null;
        yield return new WaitForSeconds(10);
        Destroy(gameObject);
    }

    public override void Execution()
    {
        // Both flags are set before Dialogue saves, so a later load takes the first branch of
        // Start.
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FeeVolcanSauvee = true;
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTroshoReussie = true;
        ProcedureBlocage();
        transform.parent.position = positionPlacementFee;
        ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, Animator);
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, transform.position, ProjectDreamGeneral.AnimatorAlex());
        StartCoroutine(Dialogue());
    }

    public override void Start()
    {
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTroshoReussie)
        {
            transform.parent.position = positionPlacementFee;
            Destroy(gameObject);
            return;
        }

        // Animator and sprite renderer are taken from the parent hierarchy.
        Animator = GetComponentInParent<Animator>(true);
        SpriteRenderer = GetComponentInParent<SpriteRenderer>(true);

        Animator.SetInteger("FeeID", 3);

        // If the escape was never started by FeeFactice, this object has nothing to do and is
        // removed.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FuiteVolcanTrosho)
        {
            Destroy(gameObject);
            return;
        }

        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().FeeVolcanSauvee)
        {
            Execution();
        }
        else
        {
            transform.parent.position = positionPlacementFee;
        }
    }

    public override void OnAction()
    {
    }
}
