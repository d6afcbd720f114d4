using UnityEngine;

/// <summary>Classe pour la plateforme finale du niveau.</summary>
public class DaveDanceFloorPlateformeFinale : MonoBehaviour
{    
    /// <summary>Le script du niveau.</summary>   
    private DaveDanceFloor daveDanceFloor;

    /// <summary>Le démarrage pour garder la classe du niveau pour le lancement du grand final.</summary>
    void Start()
    {
        daveDanceFloor = FindObjectOfType<DaveDanceFloor>();
    }

    /// <summary>Si Alex se met sur la platform et lance le grand final que les colliders lui enlèvent son mouvement.</summary>
    /// <param name="collision">La valeur collider2D qui rend en compte lorsqu'il y a collision</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The flag check lets the trigger start the grand final only once. Removing the Collider2D
        // and Rigidbody2D keeps physics from moving Alex while GrandFinal moves him by transform.
        if (collision.gameObject.tag == "Player" && !daveDanceFloor.DemarreGrandFinal)
        {
            Destroy(collision.gameObject.GetComponent<Collider2D>());
            Destroy(collision.gameObject.GetComponent<Rigidbody2D>());

            daveDanceFloor.DemarreGrandFinal = true;                      
        }
    }
}
