using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coffin that opens when the Alex comes within 8 units and releases one chosen enemy from
/// ennemisCercueil.
/// </summary>
public class Cercueil : MonoBehaviour
{
    // Variables
    #region
    private bool clamp;

    [SerializeField] private int ennemieAPlacer;
    #endregion

    // Composants
    #region
    private Animation anim;
    #endregion

    // Effets sonores
    #region
    [SerializeField] private AudioClip ouvertureCercueil;
    #endregion

    // Référence à la liste des ennemis se trouvant dans le cercueil
    [SerializeField] private ConstructeurEnnemi[] ennemisCercueil;

    // Listes des énumérateurs
    #region Général
    IEnumerator OuvertureCercueil()
    {
        // Set before the first yield so Update does not start the opening again on the next frame.
        clamp = true;

        // Joue l'animation, effet sonore via evènement
        anim.Play("Cercueil_Ouverture");

        // Attente du début de l animation
        yield return null;
        while (anim.isPlaying == true)
        {
            yield return null;
        }

        // L'animation du cercueil est terminée, on laisse une demi-seconde avant de faire sortir l'ennemi
        yield return new WaitForSeconds(0.5f);

        // Position désirée en dessous du cercueil qui est ouvert
        Vector3 destinationTempo = new Vector3(ennemisCercueil[ennemieAPlacer].transform.position.x, ennemisCercueil[ennemieAPlacer].transform.position.y - 1.35f, 0);

        // Active l'objet qui est ensuite déplacer vers la destination
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(3, destinationTempo, ennemisCercueil[ennemieAPlacer].transform));
        while (ProjectDreamGeneral.Distance(ennemisCercueil[ennemieAPlacer].transform, destinationTempo, 0.1f) == false)
        {
            yield return null;
        }
        
        // L'ennemi pourra entamer son comportement
        ennemisCercueil[ennemieAPlacer].enabled = true;

        // La liaison avec le cercueil est cassée pour que l'ennemi puisse évoluer
        ennemisCercueil[ennemieAPlacer].transform.parent = null;

        // Désactivation de la présente instance
        this.enabled = false;
    }
    #endregion

    // Listes des fonction
    #region Général
    // Par évènement d'animation
    public void SonOuverture()
    {
        // Son d'ouverture
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, ouvertureCercueil);
    }

    /// <summary>
    /// Called by an animation event; the enemy becomes visible here but stays inert until the move
    /// below finishes.
    /// </summary>
    public void ActiveGameObjectEnnemie()
    {
        // Premier placement de l'ennemi désigné dans le cercueil à l'endroit souhaité
        ennemisCercueil[ennemieAPlacer].gameObject.SetActive(true);
    }
    #endregion

    #region Unity
    void Start()
    {
        // Nomenclature de l'animation
        anim = GetComponent<Animation>();

        // Désactivation par sécurité des gameobjects et de l'objet lui-même au préalable
        for (int i = 0; i < ennemisCercueil.Length; i++)
        {
            // Désactive le script d'ennemi
            ennemisCercueil[i].enabled = false;

            // Désactive le gameobject de l'ennemi
            ennemisCercueil[i].gameObject.SetActive(false);
        }

        // Anti erreur en cas d'erreur de placement d'ennemi dans le cercueil
        if (ennemieAPlacer >= ennemisCercueil.Length || ennemieAPlacer < 0)
        {
            // An out-of-range index falls back to 0; an empty array still fails later when it is
            // indexed.
            ennemieAPlacer = 0;
        }
    }

    /// <summary>
    /// Disabling this component at the end of the opening stops Update, so the coffin never
    /// reopens.
    /// </summary>
    void Update()
    {
        if (Vector3.Distance(transform.position, ProjectDreamGeneral.TransformAlex().position) < 8 && clamp == false)
        {
            StartCoroutine(OuvertureCercueil());
        }
    }
    #endregion
}
