/// <summary>
/// Valeurs communes aux scripts du projet : volumes des effets sonores et durées d'interface.
/// </summary>
public static class ProjectDreamDonnees
{
    #region Volumes sonores
    // Frappes, sauts et chocs
    public const float SONOREFRAPPE = 0.3f;
    // Effets d'interaction (vinyle, cris)
    public const float SONOREINTERACTION = 0.5f;
    #endregion

    #region Durées
    // Ouverture de la boîte de dialogue (GestionDialogues.Ouverture)
    public const float TEMPSOUVERTUREINTERFACE = 0.37f;
    #endregion
}
