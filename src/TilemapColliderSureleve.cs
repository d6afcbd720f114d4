/*
 * Every frame, sets a global physics rule: layers 6 and 8 collide only while Alex's layer is 4 or
 * more and Alex is not jumping.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapColliderSureleve : MonoBehaviour
{
    GameObject alex;

    void Update()
    {
        if (ProjectDreamGeneral.Alex().RetourneLayer() >= 4)
        {
            if(ProjectDreamGeneral.Alex().RetourneSaut) { Physics2D.IgnoreLayerCollision(6, 8, true); }
            else { Physics2D.IgnoreLayerCollision(6, 8, false); }
        }
        else { Physics2D.IgnoreLayerCollision(6, 8, true); }
    }
}
