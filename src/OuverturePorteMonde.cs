/*
 * Opens a world's door when an Interaction-tagged collider touches it and the total candy count
 * reaches bonbonsNeccessaires. ProcedureOuvertureMonde locks Alex, triggers the Ouverture
 * animation and waits until AnimationFinie is called. It then unlocks Alex, marks the world chosen
 * by mondeOuvert as open, enables the child ChangeurScene, turns off the trigger, saves and
 * disables itself. On load, Start sends an already-open door straight to its open state through
 * ProcedureDejaOuvert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OuverturePorteMonde : MonoBehaviour
{
    /// <summary>
    /// Each value maps to one ...Ouvert flag on RetourneMondes in both switch statements below, so
    /// adding a world needs a case in each.
    /// </summary>
    private enum MondeOuvert { ArchipelPacifique, ManoirDeBlacktruve, DesertToupouri, AlpesBlanches, BoisPome, CustinesToysFactor, ParkisLand, Silop }
    [SerializeField]
    private MondeOuvert mondeOuvert;

    /// <summary>
    /// Set only by AnimationFinie; the opening coroutine waits on it.
    /// </summary>
    private bool animationFinie = false;
    [SerializeField]
    private int bonbonsNeccessaires;

    private Collider2D colliderOuverture;
    private Animator animator;
    [SerializeField]
    private AudioClip sonOuverture;

    /// <summary>
    /// Found among the children even when inactive. It is enabled only once the door counts as
    /// open.
    /// </summary>
    private ChangeurScene changeurScene;

    private IEnumerator ProcedureOuvertureMonde()
    {
        ProjectDreamGeneral.Alex().Blocage = true;

        animator.SetTrigger("Ouverture");

        while (animationFinie == false)
        {
            yield return null;
        }

        // Alex is unlocked before the flag is written and the save is made.
        ProjectDreamGeneral.Alex().Blocage = false;

        // Records the world as open; for example, BoisPome sets BoisPomeOuvert.
        switch (mondeOuvert)
        {
            case MondeOuvert.ArchipelPacifique:
                ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifiqueOuvert = true;
                break;
            case MondeOuvert.ManoirDeBlacktruve:
                ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruveOuvert = true;
                break;
            case MondeOuvert.DesertToupouri:
                ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouriOuvert = true;
                break;
            case MondeOuvert.AlpesBlanches:
                ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanchesOuvert = true;
                break;
            case MondeOuvert.BoisPome:
                ProjectDreamGeneral.GameManager().RetourneMondes.BoisPomeOuvert = true;
                break;
            case MondeOuvert.CustinesToysFactor:
                ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactorOuvert = true;
                break;
            case MondeOuvert.ParkisLand:
                ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLandOuvert = true;
                break;
            case MondeOuvert.Silop:
                ProjectDreamGeneral.GameManager().RetourneMondes.SilopOuvert = true;
                break;
        }

        // Enables the passage, turns off the trigger so it cannot start the procedure again, saves
        // the new flag, then disables this component.
        changeurScene.enabled = true;
        colliderOuverture.enabled = false;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        this.enabled = false;
    }

    /// <summary>
    /// Reaches the same end state as the opening procedure, with no animation wait and no save: the
    /// passage is enabled, the trigger is off, and the DejaOuvert animator trigger is set.
    /// </summary>
    private void ProcedureDejaOuvert()
    {
        changeurScene.enabled = true;
        animator.SetTrigger("DejaOuvert");
        this.enabled = false;
        colliderOuverture.enabled = false;
    }

    /// <summary>
    /// Sets the flag the opening coroutine waits on; the coroutine stalls until this is called
    /// after Ouverture plays.
    /// </summary>
    public void AnimationFinie()
    {
        animationFinie = true;
    }

    public void SonOuverture()
    {
        ProjectDreamGeneral.EffetSonore(0.35f, sonOuverture);
    }

    /// <summary>
    /// Components are cached first, and the saved flags are read after a wait of one frame's
    /// duration.
    /// </summary>
    private IEnumerator Start()
    {
        animator = GetComponent<Animator>();
        colliderOuverture = GetComponent<Collider2D>();
        changeurScene = GetComponentInChildren<ChangeurScene>(true);
        yield return new WaitForSeconds(Time.deltaTime);
        switch (mondeOuvert)
        {
            case MondeOuvert.ArchipelPacifique:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifiqueOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.ManoirDeBlacktruve:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruveOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.DesertToupouri:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouriOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.AlpesBlanches:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanchesOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.BoisPome:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.BoisPomeOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.CustinesToysFactor:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactorOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.ParkisLand:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLandOuvert == true) ProcedureDejaOuvert();
                break;
            case MondeOuvert.Silop:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.SilopOuvert == true) ProcedureDejaOuvert();
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider tagged Interaction counts here, not only Alex.
        if (collision.gameObject.tag == "Interaction" && ProjectDreamGeneral.GameManager().RetourneMondes.TotalBonbons() >= bonbonsNeccessaires)
        {
            StartCoroutine(ProcedureOuvertureMonde());
        }
    }
}
