using UnityEngine;

public class Hache : MonoBehaviour
{
    // Variables
    #region
    // Vérifie si le swing doit être dans un sens ou dans l'autre
    [SerializeField] private bool sensGauche;
    #endregion

    #region Unity
    void Awake()
    {
        if (sensGauche == true)
        {
            GetComponent<Animation>().Play("HacheGauche");
        }
        else
        {
            GetComponent<Animation>().Play("HacheDroite");
        }
    }
    #endregion
}
