/*
 * Sets the shared material's main texture scale to the object's world-space x and y scale. In the
 * editor this repeats every frame. In play mode it is applied once more in Update, and then the
 * component disables itself. Because the material is shared, every renderer that uses it gets the
 * same scale.
 */
using UnityEngine;

[ExecuteAlways]
public class TilingTapisserie : MonoBehaviour
{
    [SerializeField]
    private Renderer render = null;
    private Material material = null;

    void Start()
    {
        render = gameObject.GetComponent<Renderer>();
        material = render.sharedMaterial;
        material.mainTextureScale = new Vector2(transform.lossyScale.x, transform.lossyScale.y);
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            material.mainTextureScale = new Vector2(transform.lossyScale.x, transform.lossyScale.y);
            render.sharedMaterial = material;
            this.enabled = false;
        }
        else
        {

            if (render == null)
            {
                render = gameObject.GetComponent<Renderer>();
            }

            material.mainTextureScale = new Vector2(transform.lossyScale.x, transform.lossyScale.y);
            render.sharedMaterial = material;
        }
    }
}
