using UnityEngine;

/// <summary>
/// Serializable so the whole object can be saved and loaded as the player's data.
/// </summary>
[System.Serializable]
public class PlayerDonnees
{
    /*
    Cette classe détient la grande majorité des données d'Alex.
    Elles permettent de sauvegarder les données.
    */

    #region Variables
    //Points de vies et vies d'Alex en jeux
    [SerializeField] private int pv = 8;
    /// <summary>
    /// Starts at 3 lives out of a maximum of 5, and 8 heart points out of 8.
    /// </summary>
    [SerializeField] private int vies = 3;

    //Points de vies et vies d'Alex maximum
    [SerializeField] private int pvMax = 8;
    [SerializeField] private int vieMax = 5;

    //Booléen servant de témoin que une capacité a été apprise ou non
    [SerializeField] private bool superSautAppris;
    [SerializeField] private bool attaqueChargeeApprise;
    [SerializeField] private bool chargeSolApprise;
    [SerializeField] private bool tourniquetAppris;
    [SerializeField] private bool accrobrancheAppris;
    #endregion

    #region Accesseurs variables
    /// <summary>
    /// The setters do no clamping. Values above the maximum or below zero are stored as given, and
    /// death handling checks for a life count of -1.
    /// </summary>
    [SerializeField] public int PointsCoeur { get { return pv; } set { pv = value; } }
    [SerializeField] public int Vies { get { return vies; } set { vies = value; } }

    [SerializeField] public int PointsCoeurMax { get { return pvMax; } set { pvMax = value; } }
    [SerializeField] public int ViesMax { get { return vieMax; } set { vieMax = value; } }

    /// <summary>
    /// Each flag is false until the ability is learned, so new or missing save data means nothing
    /// is learned.
    /// </summary>
    [SerializeField] public bool SuperSautAppris { get { return superSautAppris; } set { superSautAppris = value; } }
    [SerializeField] public bool AttaqueChargeeApprise { get { return attaqueChargeeApprise; } set { attaqueChargeeApprise = value; } }
    [SerializeField] public bool ChargeSolApprise { get { return chargeSolApprise; } set { chargeSolApprise = value; } }
    [SerializeField] public bool TourniquetAppris { get { return tourniquetAppris; } set { tourniquetAppris = value; } }
    [SerializeField] public bool AccrobrancheAppris { get { return accrobrancheAppris; } set { accrobrancheAppris = value; } }
    #endregion
}
