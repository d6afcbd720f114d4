/*
 * Turns off only the tilemap's renderer at Awake, leaving everything else on the object active.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapDisabler : MonoBehaviour
{
    void Awake()
    {
        GetComponent<TilemapRenderer>().enabled = false;
    }
}
