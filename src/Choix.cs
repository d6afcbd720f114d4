/*
 * Two-option prompt: Choix1 or Choix2 stores 1 or 2, plays the validation sound and hides the
 * panel, and the caller then reads the value with RetourneResultat.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class Choix : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until a choice is made, and keeps the last choice across later openings.
    /// </summary>
    private int choixRetourne;

    [SerializeField] private GameObject eventSystem;
    [SerializeField] private GameObject[] choix;
    [SerializeField] private GameObject sons;
    [SerializeField] private EventSystem choixES;

    public static Choix instance;

    [SerializeField] SonsSysteme sonsInterfaces; 

    public void Choix1() 
    {
        choixRetourne = 1;
        sonsInterfaces.JouerValidation();
        gameObject.SetActive(false);
    }

    public void Choix2() 
    {
        choixRetourne = 2;
        sonsInterfaces.JouerValidation();
        gameObject.SetActive(false);
    }

    public int RetourneResultat() 
    {
        return choixRetourne;
    }

    void Awake() 
    {
        // Only the first Choix to wake becomes the shared instance.
        if(instance != null)
        {
            return;
        }

        instance = this;
    }

    void OnEnable()
    {
        choixES.SetSelectedGameObject(choixES.firstSelectedGameObject);
    }

    void Update() 
    {
        // Every frame, reselects the first option whenever nothing is selected.
        if(choixES.currentSelectedGameObject == null) 
        {
            choixES.SetSelectedGameObject(choixES.firstSelectedGameObject);
        }
    }
}
