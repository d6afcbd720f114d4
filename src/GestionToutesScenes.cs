/*
 * Keeps one Alex, one HUD and one GameManager alive across scene loads. Awake looks each up by
 * exact object name, instantiates its prefab when the lookup finds nothing, then passes the found
 * object to DontDestroyOnLoad. The main camera is instantiated only for Gameplay scenes and is not
 * made persistent here. The scene type comes from the SceneBase on this same object, which
 * SceneBase's RequireComponent pairs with this component.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class GestionToutesScenes : MonoBehaviour
{
    #region Variables Scène principale
    [SerializeField] private Vector3 positionBase;
    //Alex
    [SerializeField] private GameObject alexPrefab;
    private GameObject alex;
    //HUD
    [SerializeField] private GameObject hudPrefab;
    private GameObject hud;
    //GameManager
    [SerializeField] private GameObject gameManagerPrefab;
    private GameObject gameManager;
    //Camera Principale
    [SerializeField] private GameObject cameraPrincipale;
    #endregion


    private SceneBase sceneBase;

    #region Gestions scène principale
    private void Awake()
    {
        sceneBase = GetComponent<SceneBase>();

        #region Instantiations, variables, et DontDestroyOnLoad
        // GameObject.Find only sees active objects, so a persistent Alex carried over from an
        // earlier scene is reused instead of duplicated.
        if (!GameObject.Find("Alex")) 
        {
            Instantiate(alexPrefab, positionBase, Quaternion.identity);
        }
        alex = GameObject.Find("Alex");
        DontDestroyOnLoad(alex);

        if (!GameObject.Find("HUD"))
        {
            Instantiate(hudPrefab, Vector3.zero, Quaternion.identity);
        }
        hud = GameObject.Find("HUD");
        DontDestroyOnLoad(hud);

        if (!GameObject.Find("GameManager"))
        {
            Instantiate(gameManagerPrefab, Vector3.zero, Quaternion.identity);
        }
        gameManager = GameObject.Find("GameManager");
        DontDestroyOnLoad(gameManager);

        if (!GameObject.Find("CameraPrincipale") && sceneBase.TypeDeScene() == SceneBase.TypeScene.Gameplay)
        {
            Instantiate(cameraPrincipale);
        }
        #endregion
    }
    #endregion
}
