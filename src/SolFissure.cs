/*
 * Shows a cracked floor that a collider named ChargeSolTrigger can break. Breaking it swaps in the
 * hole sprite, enables the child scene changer and saves a flag. Start reads that flag on later
 * loads to show the hole straight away.
 */
using UnityEngine;

public class SolFissure : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private Sprite trou;
    private ParticleSystem effetBrise;

    [SerializeField]
    private AudioClip sonBrise;

    private ChangeurScene changeurScene;

    private void Start()
    {
        // GetComponentInChildren skips inactive objects by default, so this lookup comes before
        // the child is switched off below.
        changeurScene = GetComponentInChildren<ChangeurScene>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        effetBrise = GetComponent<ParticleSystem>();

        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BlackEyeSolFissure)
        {
            spriteRenderer.sprite = trou;
            changeurScene.gameObject.SetActive(true);
        }
        else
        {
            changeurScene.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "ChargeSolTrigger")
        {
            effetBrise.Play();
            ProjectDreamGeneral.EffetSonore(0.3f, sonBrise);
            spriteRenderer.sprite = trou;
            changeurScene.gameObject.SetActive(true);
            // Saved right away, so the hole persists after the player leaves through it.
            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BlackEyeSolFissure = true;
            ProjectDreamGeneral.GameManager().Sauvegarde();
        }
    }
}
