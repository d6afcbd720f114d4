/*
 * Watches a target zone for pushed crates. Once a crate has stayed inside for 1.5 s, it locks
 * every crate, plays the reward sequence and saves the puzzle as solved. OnTriggerEnter2D and
 * OnTriggerExit2D keep caisse pointing at the crate counted as inside, and ValidationPuzzle reads
 * it after its wait. On later loads, Start restores the solved state by locking the crates and
 * placing the fairy without any effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CabanonPuzzle : MonoBehaviour
{
    /// <summary>
    /// Set once the check succeeds, after which entries and pending checks do nothing.
    /// </summary>
    private bool puzzleReussi;
    private Vector3 positionFee = new Vector3(-0.5f, 16.0f, 0.0f);

    [SerializeField]
    private GameObject fee;

    [SerializeField]
    private GameObject feeEffet;

    [SerializeField]
    private AudioClip jingleReussi;

    [SerializeField]
    private AudioClip jingleFee;

    private List<CabanonCaisse> ensembleCaisses;
    private CabanonCaisse caisse;
    private Coroutine validation;

    private IEnumerator ValidationPuzzle()
    {
        yield return new WaitForSeconds(1.5f);

        // OnTriggerExit2D clears caisse when that crate leaves, so a crate that leaves within 1.5 s
        // cancels the check.
        if (caisse != null && !puzzleReussi)
        {
            puzzleReussi = true;
            for (int i = 0; i < ensembleCaisses.Count; i++)
            {
                ensembleCaisses[i].Rigidbody.isKinematic = true;
                // Only the CabanonCaisse component is destroyed, so the crate stays in the scene
                // as a kinematic body but can no longer be pushed or start a new check.
                Destroy(ensembleCaisses[i]);
            }

            for (int i = 0; i < ensembleCaisses.Count; i++)
            {
                ensembleCaisses[i].Rigidbody.isKinematic = true;
            }

            ProjectDreamGeneral.EffetSonore(0.5f, jingleReussi);
            // The fairy appears 3.75 s after the success jingle starts.
            yield return new WaitForSeconds(3.75f);
            ProjectDreamGeneral.Jingle(jingleFee, false);
            fee.transform.position = positionFee;
            Instantiate(feeEffet, positionFee, Quaternion.identity);

            ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().CabanonReussi = true;
            ProjectDreamGeneral.GameManager().Sauvegarde();
        } 
    }

    private IEnumerator Start()
    {
        // Waiting lets the crates' own Start run first, since their Rigidbody property returns
        // null until then.
        yield return new WaitForSeconds(Time.deltaTime);
        ensembleCaisses = FindObjectsOfType<CabanonCaisse>().ToList<CabanonCaisse>();

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().CabanonReussi)
        {
            for (int i = 0; i < ensembleCaisses.Count; i++)
            {
                ensembleCaisses[i].Rigidbody.isKinematic = true;
                yield return new WaitForSeconds(Time.deltaTime);
                Destroy(ensembleCaisses[i]);
            }

            if (fee != null)
            {
                fee.transform.position = positionFee;
            }

            // With the CabanonCaisse components gone, TryGetComponent finds no crate, so the
            // trigger can no longer start a check.
            enabled = false;
        }
    }   

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<CabanonCaisse>(out CabanonCaisse entree) && !puzzleReussi)
        {
            // A crate that enters starts the 1.5 s over.
            caisse = entree;
            if (validation != null) StopCoroutine(validation);
            validation = StartCoroutine(ValidationPuzzle());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // A collider without a crate gives null here, which matches only while no crate is being
        // counted.
        if (collision.gameObject.GetComponent<CabanonCaisse>() == caisse)
        {
            caisse = null;
        }
    }
}
