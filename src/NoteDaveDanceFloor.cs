/*
 * Handles a collectible note. Start caches its references and then hides the note until something
 * re-enables it. When a JoueurGameplay2D touches it, ProcedureDeFin flies the note to the
 * reservoir, starts the reservoir animation for the current DaveDanceFloor stage, and waits for
 * the reservoir particles before destroying the note. OnDestroy counts the note and lights a
 * reservoir material property once the stage total is reached.
 */
using System.Collections;
using UnityEngine;

public class NoteDaveDanceFloor : MonoBehaviour
{
    [SerializeField]
    bool activeSonApparition;

    /// <summary>
    /// Stays false through the first OnEnable, which Unity runs before Start, so that activation
    /// makes no sound.
    /// </summary>
    bool premiereActivation;

    [SerializeField]
    Transform reservoirDestination;

    Collider2D colliderNote;

    Animator animator;
    ParticleSystem particules;
    ParticleSystem particulesReservoir;

    [SerializeField]
    Material materialReservoir;

    [SerializeField]
    AudioClip sonApparition;

    [SerializeField]
    AudioClip sonReservoir;

    DaveDanceFloor daveDanceFloor;
    DaveDanceFloorAnimation daveDanceFloorAnimation;

    IEnumerator ProcedureDeFin()
    {
        particules.Play();
        ProjectDreamGeneral.EffetSonore(.3f, sonApparition);

        animator.SetTrigger("Recuperee");
        // Removing the collider stops later trigger contacts from starting the procedure a second
        // time. The null check covers a note without a Collider2D.
        if (colliderNote != null)
            Destroy(colliderNote);

        StartCoroutine(ProjectDreamGeneral.DeplacementCourbe(transform, 1.25f, 1f, transform.position, reservoirDestination.position, 1.5f, true));

        while (!ProjectDreamGeneral.Distance(transform, reservoirDestination.position, .1f))
        {
            yield return null;
        }

        // Only the second, fourth and fifth stages have a reservoir animation; in any other stage
        // the note still reaches the reservoir but starts none.
        switch (daveDanceFloor.RetourneEtape)
        {
            case DaveDanceFloor.Etape.SecondMouvement:
                StartCoroutine(daveDanceFloorAnimation.AnimationMouvement2());
                break;

            case DaveDanceFloor.Etape.QuatriemeMouvement:
                StartCoroutine(daveDanceFloorAnimation.AnimationMouvement4());
                break;

            case DaveDanceFloor.Etape.CinquiemeMouvement:
                StartCoroutine(daveDanceFloorAnimation.AnimationMouvement5());
                break;
        }

        ProjectDreamGeneral.EffetSonore(.3f, sonReservoir);
        particulesReservoir.Play();
        yield return new WaitForSeconds(Time.deltaTime);

        // The note is only destroyed once the reservoir particles have stopped, so the count in
        // OnDestroy rises after the effect ends.
        while (particulesReservoir.isPlaying)
        {
            yield return null;
        }
        yield return new WaitForSeconds(Time.deltaTime);

        Destroy(gameObject);
    }

    void Start()
    {
        daveDanceFloor = FindFirstObjectByType<DaveDanceFloor>();
        daveDanceFloorAnimation = daveDanceFloor.gameObject.GetComponent<DaveDanceFloorAnimation>();
        particulesReservoir = reservoirDestination.gameObject.GetComponent<ParticleSystem>();
        particules = GetComponentInChildren<ParticleSystem>();
        animator = GetComponent<Animator>();
        colliderNote = GetComponent<Collider2D>();
      
        // Hides the note right after caching. Any later SetActive(true) runs OnEnable again, with
        // premiereActivation now true.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (activeSonApparition && premiereActivation)
        {
            ProjectDreamGeneral.EffetSonore(.3f, sonApparition);
            particules.Play();
        }
        premiereActivation = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<JoueurGameplay2D>())
        {
            StartCoroutine(ProcedureDeFin());
        }
    }

    /// <summary>
    /// Counts on every destroy, scene unload included. Totals are per move, as DaveDanceFloor sets
    /// the count back to 0 at the start of the fourth and fifth moves.
    /// </summary>
    private void OnDestroy()
    {
        daveDanceFloor.NotesRamassees++;
        switch (daveDanceFloor.RetourneEtape)
        {
            case DaveDanceFloor.Etape.SecondMouvement:
               
                // The check is an exact match. If the second stage needs 6 notes, the sixth
                // destroy sets _Progression to 1, and a seventh changes nothing.
                if (daveDanceFloor.NotesRamassees == daveDanceFloor.NombreNotesDeuxiemeMouvement())
                {
                    materialReservoir.SetFloat("_Progression", 1f);
                }
                 break;
            case DaveDanceFloor.Etape.QuatriemeMouvement:
                if (daveDanceFloor.NotesRamassees == daveDanceFloor.NombreNotesQuatriemeMouvement())
                {
                    materialReservoir.SetFloat("_EmissiveBandes", 1f);
                }
                break;

            case DaveDanceFloor.Etape.CinquiemeMouvement:
                if (daveDanceFloor.NotesRamassees == daveDanceFloor.NombreNotesCinquiemeMouvement())
                {
                    materialReservoir.SetFloat("_Emissive", 2f);
                }
                break;
        }
    }
}
