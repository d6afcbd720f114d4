using UnityEngine;

public class PoulpatuneObservateur : MonoBehaviour
{
    //Variables
    ParticleSystem feuilles;
    Animator animator;
    [SerializeField] AudioClip bruitageFeuille;

    //Fonction apellée peut importe si la particule roule depuis la position initiale ou après que le regard sois détourné
    void EffetFeuilles()
    {
        if (!feuilles.isPlaying)
        {
            feuilles.Play();

            ProjectDreamGeneral.EffetSonore(0.35f, bruitageFeuille);
        }
    }
    void Start()
    {
        // Destroy only takes effect at the end of the frame, so the rest of Start still runs on
        // this object.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MiniBoss1Vaincu)
        {
            Destroy(gameObject);
        }

        //Get composants
        feuilles = GetComponentInChildren<ParticleSystem>();
        animator = GetComponentInChildren<Animator>();

        //Animation/Variantes
        animator.SetTrigger("Observateur");
        animator.SetBool("Visible", true);
    }
    /// <summary>
    /// Only an object named exactly "Alex" triggers this, and the tag is not checked.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        //Faire l'effet des feuilles et changer l'animation si Alex entre dans le périmètre du Poulpatune
        if (collision.gameObject.name == "Alex")
        {
            EffetFeuilles();

            animator.SetBool("Visible", false);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        //Faire l'effet des feuilles et back à l'animation pour qu'il lève les yeux si Alex sort du périmètre du Poulpatune
        if (collision.gameObject.name == "Alex")
        {
            EffetFeuilles();

            animator.SetBool("Visible", true);
        }
    }
    private void Update()
    {
        // Turns the sprite toward Alex every frame, even while hidden.
        ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, animator);
    }
}
