using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// Options panel spawned on top of the pause menu; each button handler only forwards a fixed value
/// to the system preferences, so adding a choice means adding a handler and wiring it in the UI.
/// </summary>
public class MenuOptions : MonoBehaviour
{
    [SerializeField]
    TMP_Text resolutionText;
    [SerializeField]
    TMP_Text retourText;
    [SerializeField]
    TMP_Text affichageText;
    [SerializeField]
    TMP_Text pleinEcranText;
    [SerializeField]
    TMP_Text fenetreText;
    [SerializeField]
    private EventSystem eventSystem;

    // Affectation des valeurs de résolution dans les préférences de sytsème du jeu 
    public void Resolution768P()
    {
        // 1366x768 is the value stored for this button; applying it to the screen is left to the
        // preferences object.
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieResolution(new Vector2Int(1366, 768));
    }
    public void Resolution1080P()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieResolution(new Vector2Int(1920, 1080));
    }
    public void Resolution1440P()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieResolution(new Vector2Int(2560, 1440));
    }
    // Affectation des valeurs de l'affichage dans les préférences de sytsème du jeu 
    public void PleinEcranOn()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtabliePleinEcran(true);
    }
    public void PleinEcranOff()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtabliePleinEcran(false);
    }
    // Affectation des valeurs du taux de rafraichissement dans les préférences de sytsème du jeu 
    public void FPS50()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieFPS(50);
    }
    public void FPS60()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieFPS(60);
    }
    public void FPS120()
    {
        ProjectDreamGeneral.GameManager().RetournePreferencesSysteme.EtablieFPS(120);
    }
    // Fonction pour fermer le menu d'options quand le boutton retour est actionné
    public void Retour()
    {
        // Destroying the object removes it from the scene, so the pause menu's name lookup for
        // "MenuOptions" fails next frame and its main panel reappears.
        Destroy(gameObject);
    }
    // Début de la fonction de base Start au lancement
    void Start()
    {
        // Changemen de nom du gameobject du menu d'options
        gameObject.name = "MenuOptions";
        // Affectation du texte résolution 
        resolutionText.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "optionsResolution");
        // Affectation du texte retour 
        retourText.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "optionsRetour");
        // Affectation du texte affichage 
        affichageText.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "optionsAffichage");
        // Affectation du texte plein écran 
        pleinEcranText.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "optionsPleinEcran");
        // Affectation du texte fenêtrée
        fenetreText.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", "optionsFenetre");
    }
    // Update est appelé à chaque image
    // Action permettant de ne naviguer seulement que dans le menu d'options quand il est instanciés
    void Update()
    {
        if (eventSystem.currentSelectedGameObject == null)
        {
            // Restores keyboard or pad focus when a mouse click clears the selection, so
            // navigation never ends up with nothing selected.
            eventSystem.SetSelectedGameObject(eventSystem.firstSelectedGameObject);
        }
    }
}
