using UnityEngine;

/// <summary>
/// Gives each frond in rameaux its own random shader offset, opacity and scale once, at Start.
/// </summary>
public class Algues : MonoBehaviour
{
    [SerializeField]
    MeshRenderer[] rameaux;

    [SerializeField]
    Vector2 decalage = new Vector2(0.5f, 0.65f);

    [SerializeField]
    Vector2 opacite = new Vector2(0.85f, 1.0f);

    [SerializeField]
    Vector2 taille = new Vector2(0.85f, 1.15f);

    /// <summary>
    /// Reading mesh.material makes a copy of the material for this renderer, so the random values
    /// differ per frond instead of being shared.
    /// </summary>
    void GestionMaterial(MeshRenderer mesh)
    {
        // On définit le value du shader
        mesh.material.SetFloat("_Decalage", Random.Range(decalage.x, decalage.y));
        mesh.material.SetFloat("_Opacite", Random.Range(opacite.x, opacite.y));

        // On agrandit la taille du rameau par la propriété de l'objet (pas du shader)
        float tailleRameau = Random.Range(taille.x, taille.y);
        // Scale is uniform on X and Y and kept at 1 on Z, so the frond grows without distortion.
        mesh.transform.localScale = new Vector3(tailleRameau, tailleRameau, 1);
    }

    void Start()
    {
        // A null entry in rameaux throws here.
        for (int i = 0; i < rameaux.Length; i++)
        {
            GestionMaterial(rameaux[i]);
        }
    }
}
