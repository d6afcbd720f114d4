/*
 * In both edit mode and play mode, this passes the object's x and z scale to the material's
 * _TilingMur vector every frame, so the tiling follows the object's size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MineCartMur : MonoBehaviour
{
    [SerializeField]
    private Renderer rendu = null;

    private void Start()
    {
        rendu = gameObject.GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        rendu.material.SetVector("_TilingMur", new Vector2(transform.localScale.x, transform.localScale.z));
    }
}
