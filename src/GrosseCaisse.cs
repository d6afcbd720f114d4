using UnityEngine;

/// <summary>
/// Platform that sinks while the Alex stands on it; the foam and the end of the sink are driven by
/// animation events.
/// </summary>
public class GrosseCaisse : ConstructeurPlateformesMobiles
{
    // Composants
    #region
    [SerializeField] private SpriteRenderer ecume;
    private Animator animator;
    #endregion

    #region Liste des fonctions

    // Procédure appelée au cours de l'animation
    public void DesactiveEcume()
    {
        ecume.enabled = false;
    }

    public void ActiveEcume()
    {
        ecume.enabled = true;
    }

    // Fonction liée via les événements de l'animation
    public void DesactiveCoule()
    {
        animator.SetBool("Coule", false);
    }

    public void CouleTermine()
    {
        animator.SetTrigger("CouleTermine");
    }
    #endregion

    #region Unity

    void Start()
    {
        animator = GetComponent<Animator>();
    }
    #endregion

    // Fonctions provenant de ConstructeurPlateformesMobiles pour tracer la collision entre l'objet et l'Alex
    #region

    // Début de la collision
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        // The match is on the object name, so the player object must be called exactly "Alex".
        if (collision.gameObject.name == "Alex")
        {
            LiaisonAlex(collision);
            animator.SetBool("Coule", true);
        }
    }

    // Fin de la collision
    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex")
        {
            animator.SetBool("Coule", false);
            DeliaisonAlex(collision);
        }
    }
    #endregion
}
