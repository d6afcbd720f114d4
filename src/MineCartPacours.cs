/*
 * In both edit mode and play mode, this writes three tiling vectors derived from the object's
 * scale to the material every frame. If no Renderer is assigned, it fetches one lazily.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MineCartPacours : MonoBehaviour
{
    [SerializeField]
    private Renderer rendu = null;

    void Update()
    {
        if (rendu == null)
        {
            rendu = gameObject.GetComponent<Renderer>();
        }

        // Example: a scale of (2, 1, 6) gives a rail tiling of (2, 2), a ground tiling of (1, 3)
        // and a wall tiling of (2, 1).
        rendu.material.SetVector("_TilingRail", new Vector2(transform.localScale.x, transform.localScale.z/3));
        rendu.material.SetVector("_TilingSol", new Vector2(transform.localScale.x/2, transform.localScale.z/2));
        rendu.material.SetVector("_TilingMur", new Vector2(transform.localScale.x, transform.localScale.y));
    }
}
