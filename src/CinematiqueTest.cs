/*
 * Scripted sequence run from Start. After two seconds the object moves to its destination, and the
 * dialogue interface opens. The assigned dialogue then plays to its end, a fade-out starts, and
 * after two more seconds the EcranTitre scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematiqueTest : MonoBehaviour
{
    [SerializeField]
    private Vector3 destination;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private ProjectDreamDialogues dialoguesTest;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);

        // Starts a new DeplacementDestination coroutine every frame until the position is within
        // the 0.1 that coroutine stops at.
        while(!ProjectDreamGeneral.Distance(transform, destination, .1f))
        {
            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(0.5f, destination, transform));
            yield return null;
        }

        StartCoroutine(GestionDialogues.instance.Ouverture());
        // The dialogue starts only after the interface's opening time has passed, and the loop
        // below polls every frame until reading ends.
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(dialoguesTest);
        while (GestionDialogues.instance.RetourneLecture()) { yield return null; }

        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2f);

        ProjectDreamGeneral.ChangementDeScene("EcranTitre", animator, (int)Orientations.Devant);
    }
}
