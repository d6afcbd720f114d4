using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Turns player control and the Gameplay object on or off depending on the type of the active
/// scene.
/// </summary>
public class PlayerGestionScene : MonoBehaviour
{
    /*
    Script détectant les changements de scène pour les détails dépendant de la scène, comme
    la stabilité de sol ou le contrôle d'Alex.
    */

    #region Variables
    private GameObject sceneParametres;
    private GameObject gameplay;
    private PlayerInput input;
    #endregion

    #region Variables
    PlayerAnimation playerAnimation;
    #endregion

    #region Désactiver et réactiver
    /// <summary>
    /// Turns off player behaviour, input and the whole Gameplay object, so nothing in it can react
    /// during cutscenes or system scenes.
    /// </summary>
    private void Desactivation()
    {
        ProjectDreamGeneral.Alex().enabled = false;
        input.enabled = false;

        gameplay.SetActive(false);
    }

    private void Activation()
    {
        ProjectDreamGeneral.Alex().enabled = true;
        input.enabled = true;

        gameplay.SetActive(true);
    }
    #endregion

    #region Awake et Update
    private void Awake()
    {
        input = GetComponent<PlayerInput>();
    }

    private void Update()
    {
        if(sceneParametres != GameObject.Find("GeneralScene")) 
        {
            // Kept so the switch runs once per scene change; each scene holds its own "Gameplay".
            sceneParametres = GameObject.Find("GeneralScene");
            gameplay = GameObject.Find("Gameplay");
            // Gameplay and MiniJeu give control back. Cinematique and Systeme take it away.
            switch(ProjectDreamGeneral.SceneActive.TypeDeScene())
            {
                case SceneBase.TypeScene.Gameplay: 
                    Activation();
                break;
                case SceneBase.TypeScene.MiniJeu:
                    Activation();
                break;
                case SceneBase.TypeScene.Cinematique:
                    Desactivation();
                break;
                case SceneBase.TypeScene.Systeme:
                    Desactivation();
                break;
            }
        }
    }
    #endregion
}
