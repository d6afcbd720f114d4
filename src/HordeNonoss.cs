using UnityEngine;

/// <summary>
/// One member of the Nonoss horde: it dances with its AI off until its wave is the current one, the
/// fight is engaged and Actif is set.
/// </summary>
public class HordeNonoss : MonoBehaviour
{
    // Variables
    #region
    private bool actif;
    public bool Actif
    {
        get { return actif; }
        set { actif = value; }
    }

    private bool danseFinie;

    // Vague ou le Nonoss se bat
    [SerializeField] private int vague;
    #endregion

    #region 
    // Nomenclature provenant du script Nonoss
    private Nonoss nonossComportement;

    // Référence principale de la Horde Nonoss
    private HordeNonossGeneral hordeNonossGeneral;
    #endregion

    // Liste des fonctions
    #region Général
    public bool DanseFinie
    {
        get { return danseFinie; }
    }

    public void ActiveDanseFinie()
    {
        danseFinie = true;
    }
    #endregion

    // Base
    #region Unity
    void Awake()
    {
        nonossComportement = GetComponent<Nonoss>();

        // Marge de distance pour permettre à l'Alex d'être détecter plus tard
        nonossComportement.TolerenceDetection = 100;

        // Activation de l'animation de danse
        nonossComportement.GetComponent<Animator>().SetBool("Danse", true);

        // Désactivation de son intelligence artificielle jusqu'à ce que l'élément 'Actif' soit à true
        nonossComportement.enabled = false;

        // Récupération de la réfèrence principale
        hordeNonossGeneral = GetComponentInParent<HordeNonossGeneral>();
    }

    void Update()
    {
        if (hordeNonossGeneral.CombatEngage == true && vague == hordeNonossGeneral.Vague && actif == true)
        {
            // Chaque membre de la horde se battent selon son numéro de vague défini
            // L'élément actif permet de choisir si on veut qu'il se bat tout de suite on non
            nonossComportement.enabled = true;
        }
    }

    /// <summary>
    /// Counts every destruction toward the horde total, including scene unload, and
    /// HordeNonossGeneral compares that total to each wave size.
    /// </summary>
    void OnDestroy()
    {
        // Comptage des nonoss restant
        hordeNonossGeneral.NonossCompte += 1;
    }
    #endregion
}
