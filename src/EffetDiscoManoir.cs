/*
 * Turns a dance floor into a disco while the object named Alex is inside. Entering switches to the
 * disco track, spawns the disco object and starts the particles, and leaving undoes all three.
 */
using UnityEngine;

public class EffetDiscoManoir : MonoBehaviour
{
    [SerializeField]
    private GameObject disco;

    private GameObject instance;

    [SerializeField]
    private ParticleSystem particules;

    [SerializeField]
    private AudioClip musiqueDisco;

    private AudioClip memoire;

    private void Start()
    {
        // The scene's track is captured once at Start, so leaving can switch back to it.
        memoire = ProjectDreamGeneral.SceneActive.AudioSource().clip;
        // Replaces whatever was assigned in the inspector with this object's own ParticleSystem.
        particules = GetComponent<ParticleSystem>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            ProjectDreamGeneral.NouvelleMusique(musiqueDisco, 1.0f);
            instance = Instantiate(disco);
            particules.Play();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            ProjectDreamGeneral.NouvelleMusique(memoire, 1.0f);
            Destroy(instance);
            particules.Stop();
        }
    }
}
