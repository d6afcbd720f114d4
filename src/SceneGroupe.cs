/*
 * An asset naming a return scene and a position; RechargementDeScene first moves Alex's transform
 * there, then requests the change to sceneDeRetour with Alex facing Devant.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "SceneGroupe", menuName = "ProjectDream/SceneGroupe")]
public class SceneGroupe : ScriptableObject
{
    #region Variables
    [SerializeField] private string sceneDeRetour;
    [SerializeField] private Vector3 position;
    #endregion   

    public void RechargementDeScene()
    {
        ProjectDreamGeneral.TransformAlex().position = position;
        ProjectDreamGeneral.ChangementDeScene(sceneDeRetour, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
    }
}
