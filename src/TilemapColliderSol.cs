/*
 * Every frame, enables the tilemap collider only while Alex's layer is below 4: a layer of 3
 * enables it and 4 disables it.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapColliderSol : MonoBehaviour
{
    #region VARIABLES
    TilemapCollider2D tilemapCollider;
    #endregion
    private void Start()
    {
        tilemapCollider = GetComponent<TilemapCollider2D>();
    }

    void Update()
    {
        if (ProjectDreamGeneral.Alex().RetourneLayer() < 4) { tilemapCollider.enabled = true; }
        else { tilemapCollider.enabled = false; }
    }
}
