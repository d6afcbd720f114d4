/*
 * Runs the sanctuary door that opens the path from the world in mondePrecedent to the next one.
 * Start reads the save: a beaten boss in the previous world sets ouverturePossible, and a saved
 * door flag sends the door straight to its open state. When an Interaction-tagged collider enters
 * while opening is possible, ProcedureOuvertureMonde locks Alex and walks him to the key. It plays
 * the key and Ouverture animations, waiting on the flags their hook methods set, then plays a
 * jingle and a dance. Finally it writes the door flag, enables the child ChangeurLocal, turns off
 * the trigger and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OuverturePorteSanctuaire : MonoBehaviour
{
    /// <summary>
    /// Each value pairs a world's boss with one Porte flag, for example MontagneVerte with
    /// PorteMVAP. The same pairing appears in Start and in ProcedureOuvertureMonde. PorteMVAP and
    /// PorteAPMB are also set by the GestionPonts bridge cutscene.
    /// </summary>
    private enum MondePrecedent { MontagneVerte, ArchipelPacifique, ManoirDeBlacktruve, DesertToupouri, AlpesBlanches, BoisPome, CustinesToysFactor, ParkisLand }
    [SerializeField]
    private MondePrecedent mondePrecedent;

    /// <summary>
    /// Gate for OnTriggerEnter2D. It becomes true only in Start, when the previous world's boss is
    /// beaten or the door is already open.
    /// </summary>
    private bool ouverturePossible = false;
    private bool animationFinie = false;
    /// <summary>
    /// Set by ApparitionCleFinie; the coroutine waits on it before lowering Alex's arms.
    /// </summary>
    private bool apparitionCleFinie = false;

    [SerializeField]
    private GameObject cle;

    private Collider2D colliderOuverture;
    private Animator animator;
    [SerializeField]
    private AudioClip sonCleApparition;
    [SerializeField]
    private AudioClip sonCleDeverouillage;
    [SerializeField]
    private AudioClip sonCleDisparition;
    [SerializeField]
    private AudioClip jinglePorteOuverte;

    /// <summary>
    /// Found among the children even when inactive. It is enabled only when the door counts as
    /// open.
    /// </summary>
    private ChangeurLocal changeurLocal;

    private IEnumerator ProcedureOuvertureMonde()
    {
        ProjectDreamGeneral.Alex().Blocage = true;
        // One frame passes after Alex is locked, before the walk starts.
        yield return null;

        // Walks Alex at his own Vitesse to the key's position, then polls until he is within 0.1
        // of it.
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(ProjectDreamGeneral.Alex().Vitesse, cle.transform.position, ProjectDreamGeneral.TransformAlex()));
        while (ProjectDreamGeneral.Distance(ProjectDreamGeneral.TransformAlex(), cle.transform.position, 0.1f) == false)
        {
            yield return null;
        }

        ProjectDreamGeneral.AnimatorAlex().SetBool("BrasEnAir", true);
        animator.SetTrigger("ApparitionCle");
        while (apparitionCleFinie == false)
        {
            yield return null;
        }

        ProjectDreamGeneral.AnimatorAlex().SetBool("BrasEnAir", false);

        // Goes on only once the key's local position is at least 0.1 away from (0, -2, 0); while
        // the key stays within that distance, the coroutine keeps waiting.
        while (Vector3.Distance(cle.transform.localPosition, new Vector3(0, -2, 0)) < 0.1f)
        {
            yield return null;
        }

        // The door animation starts only after the key step; AnimationFinie must then be called
        // for the sequence to continue.
        animator.SetTrigger("Ouverture");

        while (animationFinie == false)
        {
            yield return null;
        }

        ProjectDreamGeneral.Jingle(jinglePorteOuverte, false);
        ProjectDreamGeneral.AnimatorAlex().SetBool("Danse", true);
        yield return new WaitForSeconds(3);
        ProjectDreamGeneral.AnimatorAlex().SetBool("Danse", false);

        // Alex is unlocked after the dance, before the flag is written and saved.
        ProjectDreamGeneral.Alex().Blocage = false;

        // Records the door for the previous world; for example, DesertToupouri sets PorteDTAB.
        switch (mondePrecedent)
        {
            case MondePrecedent.MontagneVerte:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteMVAP = true;
                break;
            case MondePrecedent.ArchipelPacifique:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteAPMB = true;
                break;
            case MondePrecedent.ManoirDeBlacktruve:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteMBDT = true;
                break;
            case MondePrecedent.DesertToupouri:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteDTAB = true;
                break;
            case MondePrecedent.AlpesBlanches:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteABBP = true;
                break;
            case MondePrecedent.BoisPome:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteBPCTF = true;
                break;
            case MondePrecedent.CustinesToysFactor:
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteCTFPL = true;
                break;
            case MondePrecedent.ParkisLand:
                ProjectDreamGeneral.GameManager().RetourneMondes.PortePLSL = true;
                break;
        }

        // Does the same shutdown as ProcedureDejaOuvert, plus a save of the new flag.
        changeurLocal.enabled = true;
        colliderOuverture.enabled = false;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        this.enabled = false;
    }

    /// <summary>
    /// Shows a door that was already opened in the save, with no key sequence and no save. With the
    /// collider and the component disabled, the trigger does not fire again.
    /// </summary>
    private void ProcedureDejaOuvert()
    {
        ouverturePossible = true;
        changeurLocal.enabled = true;
        animator.SetTrigger("DejaOuvert");
        this.enabled = false;
        colliderOuverture.enabled = false;
    }

    /// <summary>
    /// Sets the flag the key step waits on; the coroutine stalls until this is called.
    /// </summary>
    public void ApparitionCleFinie()
    {
        apparitionCleFinie = true;
    }

    public void AnimationFinie()
    {
        animationFinie = true;
    }

    /// <summary>
    /// Each sound hook plays its clip through EffetSonore with the same 0.35 value.
    /// </summary>
    public void SonCleApparition()
    {
        ProjectDreamGeneral.EffetSonore(0.35f, sonCleApparition);
    }
    public void SonCleDeverouillage()
    {
        ProjectDreamGeneral.EffetSonore(0.35f, sonCleDeverouillage);
    }
    public void SonCleDisparition()
    {
        ProjectDreamGeneral.EffetSonore(0.35f, sonCleDisparition);
    }

    /// <summary>
    /// After caching components and waiting one frame's duration, the case for mondePrecedent first
    /// checks the boss to allow opening, then checks the door flag to show the door already open.
    /// Both can be true, and then the door is simply shown open.
    /// </summary>
    private IEnumerator Start()
    {
        animator = GetComponent<Animator>();
        colliderOuverture = GetComponent<Collider2D>();
        changeurLocal = GetComponentInChildren<ChangeurLocal>(true);
        yield return new WaitForSeconds(Time.deltaTime);
        switch (mondePrecedent)
        {
            case MondePrecedent.MontagneVerte:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteMVAP == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.ArchipelPacifique:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteAPMB == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.ManoirDeBlacktruve:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteMBDT == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.DesertToupouri:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteDTAB == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.AlpesBlanches:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteABBP == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.BoisPome:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteBPCTF == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.CustinesToysFactor:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteCTFPL == true) ProcedureDejaOuvert();
                break;
            case MondePrecedent.ParkisLand:
                if (ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().BossVaincu == true)
                {
                    ouverturePossible = true;
                }
                if (ProjectDreamGeneral.GameManager().RetourneMondes.PortePLSL == true) ProcedureDejaOuvert();
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Reacts only to colliders tagged Interaction, and only once opening is possible.
        if (collision.gameObject.tag == "Interaction" && ouverturePossible == true)
        {
            StartCoroutine(ProcedureOuvertureMonde());
        }
    }
}
