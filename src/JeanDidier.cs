/*
 * Drives an NPC's collectable quest. The first talk plays an intro, saves the quest as started and
 * activates each local collectable. Later talks either remind the player, or, once the stored
 * count reaches CollectablesLocauxMax, play the closing dialogue, mark the quest finished, move
 * the fairy into place with a spawn effect and jingle, and save. Execution blocks control first
 * and picks the branch from the saved world state; both mission coroutines unblock at their end.
 * Start repeats the fairy placement for a finished quest.
 */
using System.Collections;
using UnityEngine;

public class JeanDidier : ConstructeurPNJ
{
    [SerializeField] private GameObject fee;
    [SerializeField] private GameObject apparitionFee;
    [SerializeField] private AudioClip jingleFee;
    /// <summary>
    /// World position the fairy is moved to when the quest ends, used both in MissionTerminee and
    /// on a later Start.
    /// </summary>
    private Vector3 positionFee = new Vector3(69, 36, 0);

    [SerializeField] private CollectableLocal[] collectablesLocaux;

    [SerializeField] private ProjectDreamDialogues dialogueDebutMission, dialogueEnCours, dialogueTousLivres, dialogueTermine; 

    private IEnumerator DebutMission()
    {
        StartCoroutine(ExecutionDialogue(dialogueDebutMission, true));
        // ExecutionDialogue runs as its own coroutine; polling RetourneLecture holds back the rest
        // of this method until the dialogue has closed.
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocaux = true;

        for (int i = 0; i < collectablesLocaux.Length; i++)
        {
            collectablesLocaux[i].gameObject.SetActive(true);
            // Each collectable is activated and told that the quest has started before the save,
            // so the saved flag and the active objects agree.
            collectablesLocaux[i].Animator.SetInteger("MondeAppartenance", 3);
            
            collectablesLocaux[i].QueteLancee();
        }

        ProjectDreamGeneral.GameManager().Sauvegarde();

        ProcedureDeblocage();
    }

    private IEnumerator MissionTerminee()
    {
        StartCoroutine(ExecutionDialogue(dialogueTousLivres, true));
        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return null;
        }

        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);
        
        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocauxFinie = true;

        fee.transform.position = positionFee;
        Instantiate(apparitionFee, fee.transform);
        ProjectDreamGeneral.Jingle(jingleFee, false);

        ProjectDreamGeneral.GameManager().Sauvegarde();

        ProcedureDeblocage();
    }

    public override void Execution()
    {
        ProcedureBlocage();

        // The checks run in order: finished, then started, then count. For example, with a max of
        // 5 and 3 collected, the quest flag is set and 3 < 5, so the reminder plays; at 5 the last
        // branch starts MissionTerminee.
        if(ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocauxFinie)
        {
            StartCoroutine(DialogueSimple(dialogueTermine));
            return;
        }

        if (!ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocaux)
        {
            StartCoroutine(DebutMission());
            return;
        }

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocaux && ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbCollectablesLocaux < ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(DialogueSimple(dialogueEnCours));
            return;
        }

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocaux && ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().NbCollectablesLocaux >= ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(MissionTerminee());
            return;
        }
    }

    public override void Start()
    {
        ColliderPrincipal = GetComponentInParent<BoxCollider2D>();
        Animator = GetComponentInParent<Animator>(true);
        SpriteRenderer = GetComponentInParent<SpriteRenderer>(true);

        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);

        ConfigurationDialoguePossible();

        if (fee != null)
        {
            if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().QueteCollectablesLocauxFinie)
            {
                int id = fee.GetComponent<Fee>().RetourneID;
                // The fairy is moved back to positionFee only when VerificationFee returns false
                // for its ID; otherwise it stays where the scene placed it.
                if (!ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().VerificationFee(id))
                {
                    fee.transform.position = positionFee;
                }
            }
        }
    }

    public override void OnAction()
    {
        if (AlexProche && !Interaction && !ProjectDreamGeneral.Alex().Blocage)
        {
            Execution();
        }
    }
}
