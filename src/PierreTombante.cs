using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PierreTombante : MonoBehaviour
{
    // Variables
    #region
    [SerializeField] private float vitesse = 3f;

    private bool activeDeplacement;
    private Vector3 destination;

    [SerializeField] private GameObject explosion;
    [SerializeField] private GameObject ombre;
    private SpriteRenderer sprite;
    private ParticleSystem effetRocheBrisee;

    // Effet sonores
    #region
    [SerializeField] private AudioClip chutePierre;
    #endregion
    #endregion

    // Liste des énumérateurs
    #region Général
    IEnumerator Deroulement()
    {
        ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, chutePierre);

        // Booléen devenu logique par rapport au nom de la variable
        activeDeplacement = true;

        // Déplacement vers destination choisies auparavant
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(vitesse, destination, transform));
        while (ProjectDreamGeneral.Distance(transform, destination, 0.1f) == false)
        {
            yield return null;
        }

        // On créé une liaison temporaire entre l'aperçu et leur pierre qui descend pour que l'aperçu disparaisse avec elle
        ombre.transform.parent = transform;
        Destroy(ombre);

        // Activation de l'effet de pierre brisé
        explosion.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        // Suivi avec la désactivation complète de la pierre qui devient juste l'effet d'explosion jusqu'à sa fin
        sprite.enabled = false;

        // Attente de la fin de l'explosion
        while (effetRocheBrisee.isPlaying)
        {
            yield return null;
        }
        // Extra 0.25 s after the particles stop so trailing particles are not cut off when the
        // object is destroyed.
        yield return new WaitForSeconds(0.25f);

        // Destruction complète de l'objet
        Destroy(gameObject);
    }
    #endregion

    #region Unity
    /// <summary>
    /// The target is stored once at spawn so the rock falls where the Alex was, even if the Alex
    /// moves afterwards.
    /// </summary>
    void Start()
    {
        // On créé une stockage = position de l'alex au moment où le GameObject spawn pour que rien ne bouge si l'alex se déplace au cours de la descente
        destination = ProjectDreamGeneral.TransformAlex().position;

        // Référence des éléments utiles de l'objet
        sprite = GetComponent<SpriteRenderer>();

        effetRocheBrisee = explosion.GetComponent<ParticleSystem>();

        // Positionnement hors-écran de la future pierre
        transform.position = new Vector3(ProjectDreamGeneral.TransformAlex().position.x, ProjectDreamGeneral.TransformAlex().position.y + 10f, 0);

        // Activation de l'ombre de détection visuelle
        ombre.SetActive(true);
        ombre.transform.parent = null;
        ombre.transform.position = destination;
    }

    void FixedUpdate()
    {
        // The coroutine sets activeDeplacement before its first yield, so this starts Deroulement
        // exactly once.
        if (activeDeplacement == false)
        {
            StartCoroutine(Deroulement());
        }
    }
    #endregion
}
