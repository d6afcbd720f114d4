/*
 * Each LateUpdate, unless desactivePositionAuto is set, keeps the object 6 units above
 * CameraPrincipale at z 0. It searches for that camera by name every frame until it finds it, then
 * caches its transform.
 */
using UnityEngine;

public class ParticulesSuiveuses : MonoBehaviour
{
    [SerializeField]
    private bool desactivePositionAuto;

    private bool cameraDetectee;
    private Transform cameraPrincipale;

    void LateUpdate()
    {
        if (!desactivePositionAuto)
        {
            if (!cameraDetectee)
            {
                if(GameObject.Find("CameraPrincipale"))
                {
                    cameraDetectee = true;
                    cameraPrincipale = GameObject.Find("CameraPrincipale").transform;
                }
            }
            else {   transform.position = new Vector3(cameraPrincipale.position.x, cameraPrincipale.position.y + 6f, 0); }
        }
       
    }
}
