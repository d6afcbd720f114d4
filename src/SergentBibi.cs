/*
 * Runs a quest giver whose behavior is picked from saved flags each time Execution runs. The first
 * talk plays an intro with a choice, an angry animation and a camera effect, then sets and saves
 * QueteCollectablesLocaux. Later talks play a progress dialogue until NbCollectablesLocaux reaches
 * CollectablesLocauxMax; MissionTerminee then sets QueteCollectablesLocauxFinie, moves the fairy
 * into place with a jingle and saves, and from then on only the closing dialogue plays. Start
 * returns the fairy to that spot after a reload while the quest is finished but the fairy is not
 * yet collected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SergentBibi : ConstructeurPNJ
{
    #region Variables
    /// <summary>
    /// The fixed spot where the fairy appears, used both when the quest completes and when Start
    /// restores it.
    /// </summary>
    Vector3 positionFee = new Vector3(0f, 10f, 0f);
    #endregion

    #region Serialized
    [SerializeField] private GameObject fee, apparitionFee;
    [SerializeField] private GameObject[] soldatsBeezbi;
    private AudioSource audioSource;
    [SerializeField] private AudioClip jingleFee;
    [SerializeField] private AudioClip sonGrossissement;
    [SerializeField] private ProjectDreamDialogues[] dialogue;
    [SerializeField] private ProjectDreamDialogues dialogueEnCours; 
    [SerializeField] private ProjectDreamDialogues dialogueTousMissiles;
    [SerializeField] private ProjectDreamDialogues dialogueTermine;
    #endregion

    #region IendumeratorsConstructeur

    #region Faire porter les 4 missiles cachés
    IEnumerator DebutMission()
    {
        // Every soldier in the array is turned to face this character before the first dialogue.
        for(int i = 0; i < soldatsBeezbi.Length; i ++)
        {
            ProjectDreamGeneral.RegardSprite(soldatsBeezbi[i].transform.position, transform.position, soldatsBeezbi[i].GetComponent<Animator>());
        }
        StartCoroutine(ExecutionDialogue(dialogue[0], true));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        // The answer only picks between dialogue 1 and dialogue 2; the rest of the sequence and
        // the quest flag follow either way.
        if (Choix.instance.RetourneResultat() == 1)
        {
            StartCoroutine(ExecutionDialogue(dialogue[1], true));
        }
        else
        {
            StartCoroutine(ExecutionDialogue(dialogue[2], true));
        }
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        StartCoroutine(ProjectDreamGeneral.CameraEnerveGameplay());
        ProjectDreamGeneral.EffetSonore(0.75f, sonGrossissement);
        // The Enerve animation bool stays on only for dialogue 3 and is cleared as soon as it
        // ends.
        Animator.SetBool("Enerve", true);
        StartCoroutine(ExecutionDialogue(dialogue[3], false));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        Animator.SetBool("Enerve", false);
        StartCoroutine(ExecutionDialogue(dialogue[4], true));
        while (GestionDialogues.instance.RetourneLecture())
            yield return null;
        // The quest flag is set only after the last dialogue, so a sequence cut short leads
        // Execution back to DebutMission next time.
        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        ProcedureDeblocage();
    }
    #endregion
    #region Obtenus les 4 missiles cachés

    IEnumerator MissionTerminee()
    {
        StartCoroutine(ExecutionDialogue(dialogueTousMissiles, true));
        while(GestionDialogues.instance.RetourneLecture())
            yield return null;
        ProjectDreamGeneral.RegardSpriteIdependant(OrientationBase, Animator);
        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocauxFinie = true;
        fee.transform.position = positionFee;
        // The appearance effect is created as a child of the fairy, after the fairy has been moved
        // to positionFee.
        Instantiate(apparitionFee, fee.transform);
        ProjectDreamGeneral.Jingle(jingleFee, false);
        ProjectDreamGeneral.GameManager().Sauvegarde();
        ProcedureDeblocage();
    }
    #endregion
    #endregion

    #region FonctionsConstructeur
    public override void Execution()
    {
        ProcedureBlocage();
        // Checked in order: finished quest, then not started, then started with fewer than
        // CollectablesLocauxMax collected, then started with at least that many. Together these
        // cover every case, so each call starts one coroutine. For example, with the quest
        // started, 3 collected and a max of 4, dialogueEnCours plays; at 4, MissionTerminee runs.
        if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocauxFinie == true)
        {
            StartCoroutine(DialogueSimple(dialogueTermine));
        }
        else if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux == false)
        {
            StartCoroutine(DebutMission());
        }
        else if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux == true && ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbCollectablesLocaux < ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(DialogueSimple(dialogueEnCours));
        }
        else if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocaux == true && ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().NbCollectablesLocaux >= ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            StartCoroutine(MissionTerminee());
        }
    }
    #endregion

    #region FonctionsMonoBehaviour

    public override void Start()
    {
        ConfigurationPreremplie();
        // The null check lets this character be used without a fairy assigned.
        if(fee != null && ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().QueteCollectablesLocauxFinie == true)
        {
            int id = fee.GetComponent<Fee>().RetourneID;
            // Only an uncollected fairy is moved; a collected one is left where the scene placed
            // it.
            if(ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().VerificationFee(id) == false)
            {
                fee.transform.position = positionFee;
            }
        }
    }
    #endregion

    #region FonctionsConstructeur
    public override void OnAction()
    {
        // Execution requires Alex to be near, no interaction running and Alex not blocked.
        if (AlexProche == true && Interaction == false && ProjectDreamGeneral.Alex().Blocage == false)
        {
            Execution();
        }
    }
    #endregion
}
