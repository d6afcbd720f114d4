/*
 * Turns a cracked floor into a hole. When an object named ChargeSolTrigger enters its trigger, it
 * plays the break effect and sound, swaps in the hole sprite, enables the child scene changer and
 * saves the cracked state. Start reads that saved flag, so a cracked floor loads already open and
 * an intact one keeps its scene changer off.
 */
using UnityEngine;

public class SolFissureCimetiere : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    [SerializeField] private Sprite trou;

    private ParticleSystem effetBrise;

    [SerializeField] private AudioClip sonBrise;

    private ChangeurScene changeurScene;

    private void Start()
    {
        changeurScene = GetComponentInChildren<ChangeurScene>(true);

        spriteRenderer = GetComponent<SpriteRenderer>();
        effetBrise = GetComponent<ParticleSystem>();

        if(ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().CimetiereSolFissure)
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

            ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().CimetiereSolFissure = true;
            ProjectDreamGeneral.GameManager().Sauvegarde();
        }
    }
}
