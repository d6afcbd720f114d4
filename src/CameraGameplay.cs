/*
 * Follows a target transform at a capped speed each LateUpdate and toggles a pause blur volume.
 * Awake renames the object, keeps the inspector speed and depth offset in the memoire fields and
 * registers the camera with ProjectDreamGeneral. Start defaults the target to Alex unless
 * autreCible is set, then snaps onto it. ChangeCible swaps target and speed at run time.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CameraGameplay : MonoBehaviour
{
    [SerializeField] private bool autreCible;
    [SerializeField] private float vitesse = 12.5f;
    [SerializeField] private float distanceZ = -15f;
    [SerializeField] private float correctionY;

    private float memoireVitesse;
    private float memoireDistanceZ;

    [SerializeField] private Transform gameObjectCible;
    [SerializeField] private Volume flouPause;

    public void ChangeCible(float nouvelleVitesse, Transform nouvelleCible)
    {
        gameObjectCible = nouvelleCible;
        vitesse = nouvelleVitesse;
    }

    public float VitesseCamera { get => vitesse; set => vitesse = value; }
    public float VitesseMemoire => memoireVitesse;
    public float CorrectionY { get => correctionY; set => correctionY = value; }
    public float DistanceZ { get => distanceZ; set => distanceZ = value; }
    public float MemoireDistanceZ() => memoireDistanceZ;
    public Transform CibleActuelle => gameObjectCible;

    private void Awake()
    {
        gameObject.name = "CameraPrincipale";
        // These copies keep the inspector values after VitesseCamera or DistanceZ change; they are
        // read back through VitesseMemoire and MemoireDistanceZ.
        memoireVitesse = vitesse;
        memoireDistanceZ = distanceZ;
        ProjectDreamGeneral.CameraGameplayDefinition(this);
    }

    private void Start()
    {
        if (!autreCible) gameObjectCible = ProjectDreamGeneral.TransformAlex();
        // The snap copies the raw target position, without correctionY or distanceZ; LateUpdate
        // then eases the offset in.
        transform.position = gameObjectCible.position;
    }

    private void LateUpdate()
    {
        // The blur is on exactly while an active GameObject named MenuPause exists, looked up by
        // name every frame.
        if(GameObject.Find("MenuPause")) flouPause.enabled = true;
        else flouPause.enabled = false;

        // The aim point is the target plus correctionY on y and distanceZ on z, approached by at
        // most vitesse * deltaTime; at 12.5 and 60 fps that is about 0.21 units per frame. A
        // Player-tagged camera following a blocked Alex passes both tests and steps twice.
        if (gameObjectCible != ProjectDreamGeneral.TransformAlex() || 
            (gameObjectCible == ProjectDreamGeneral.TransformAlex() && ProjectDreamGeneral.Alex().Blocage))
        {
            transform.position = Vector3.MoveTowards(transform.position, 
                new Vector3(gameObjectCible.position.x, 
                gameObjectCible.position.y + correctionY,
                gameObjectCible.position.z + distanceZ),
                vitesse * Time.deltaTime);
        }

        // Free-moving Alex, or any camera tagged Player, is followed with the frame time too.
        if ((gameObjectCible == ProjectDreamGeneral.TransformAlex() && !ProjectDreamGeneral.Alex().Blocage) ||
            gameObject.tag == "Player")
        {
            transform.position = Vector3.MoveTowards(transform.position, 
                new Vector3(gameObjectCible.position.x, 
                gameObjectCible.position.y + correctionY,
                gameObjectCible.position.z + distanceZ),
                vitesse * Time.deltaTime);
        }
    }
}
