using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Layers 13 and 6 stop colliding during a super jump or while the collider is forced off.
/// </summary>
public class TilemapColliderSuperSaut : MonoBehaviour
{
    TilemapCollider2D tilemapCollider;
    // Start is called before the first frame update
    void Start()
    {
        tilemapCollider = GetComponent<TilemapCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // This sets a global physics matrix, so it affects every object on those layers, not only
        // this tilemap.
        if(ProjectDreamGeneral.Alex().RetourneDesactivationColliderSuperSaut || ProjectDreamGeneral.Alex().RetourneSuperSaut) { Physics2D.IgnoreLayerCollision(13, 6, true); }
        else { Physics2D.IgnoreLayerCollision(13, 6, false); }
    }
}
