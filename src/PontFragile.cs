using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Platform that shakes when stepped on, falls 2.5 units if the Alex is still on it after
/// delaisAvantChute, then resets to its start position.
/// </summary>
public class PontFragile : ConstructeurPlateformesMobiles
{
    // Variables
    #region
    [SerializeField] private float delaisAvantChute;

    // Données de déplacement de l'objet
    Vector3 positionOrigine;
    Vector3 positionChute;
    bool chuteEnCours;

    // Composants
    #region
    private Animator animator;
    #endregion

    // Effets sonores
    #region
    [SerializeField] private AudioClip sonTremblement;
    #endregion
    #endregion

    // Liste des énumérateurs
    #region
    // Comportement de l'objet s'il tremble et tombe
    IEnumerator Chute()
    {
        chuteEnCours = true;
        ProjectDreamGeneral.EffetSonore(0.3f, sonTremblement);

        animator.SetBool("Tremble", true);

        // Délais avant de tomber
        yield return new WaitForSeconds(delaisAvantChute);

        // S'il tombe et qu'il est toujours sur l'Alex
        if (Alex == ProjectDreamGeneral.Alex().gameObject)
        {
            animator.SetTrigger("Tombe");
            animator.SetBool("Tremble", false);

            StartCoroutine(ProjectDreamGeneral.DeplacementDestination(Vitesse, positionChute, transform));
            // The same test as DeplacementDestination, which stops within 0.1 of positionChute.
            while (ProjectDreamGeneral.Distance(transform, positionChute, 0.1f) == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            animator.SetTrigger("Disparait");

            yield return new WaitForSeconds(TempsAttente);

            transform.position = positionOrigine;

            animator.SetTrigger("Reapparait");
        }
        else
        {
            animator.SetBool("Tremble", false);

            yield return null;
        }

        chuteEnCours = false;
    }
    #endregion

    // Fonctions provenant de ConstructeurPlateformesMobiles pour tracer la collision entre l'objet et l'Alex
    #region
    // Début de la collision
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            LiaisonAlex(collision);
            // An entry while a Chute runs starts no other one; that Chute checks Alex at its end.
            if (!chuteEnCours) StartCoroutine(Chute());
        }
    }

    // Fin de la collision
    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            DeliaisonAlex(collision);
        }
    }
    #endregion

    #region Unity
    void Start()
    {
        // Référence aux positions de base et de chute de l'objet
        positionOrigine = transform.position;
        positionChute = new Vector3(transform.position.x, transform.position.y - 2.5f, 0);

        // Nomenclature de l'animation
        animator = GetComponent<Animator>();
    }
    #endregion
}
