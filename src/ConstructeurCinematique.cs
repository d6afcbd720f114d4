/*
 * Base for cutscene scripts. Awake finds the object named "CameraCinematique", caches this
 * object's Animator and one Animator per serialized actor, then calls the subclass's
 * Preconfiguration. The subclass's Start coroutine then drives the cutscene through the accessors.
 * EffetCameraEnerve shakes the camera at random intervals for as long as the EffetCamera flag
 * stays true. ProchaineScene fades out the music and screen, moves Alex, and two seconds later
 * changes to the scene named in prochaineScene.
 */
using UnityEngine;
using System.Collections;

public abstract class ConstructeurCinematique : MonoBehaviour
{
    private bool effetCamera;
    [SerializeField]
    private string prochaineScene;
    private GameObject cameraPrincipale;
    [SerializeField]
    private GameObject[] acteurs;
    private Animator animatorPrincipal;
    private Animator[] animatorsActeurs;
    [SerializeField]
    public ProjectDreamDialogues[] dialogues;

    public abstract void Preconfiguration();
    public abstract IEnumerator Start();

    public IEnumerator ProchaineScene(Vector3 positionAlex)
    {
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1));
        ProjectDreamGeneral.Alex().transform.position = positionAlex;
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2);
        ProjectDreamGeneral.ChangementDeScene(prochaineScene, animatorPrincipal, (int)Orientations.Devant);
    }

    public IEnumerator EffetCameraEnerve(Vector2 attenteAlea)
    {
        effetCamera = true;
        yield return new WaitForSeconds(Time.deltaTime);

        while (effetCamera)
        {
            yield return new WaitForSeconds(Random.Range(attenteAlea.x, attenteAlea.y));
            // The flag is checked again after the random wait, so clearing EffetCamera during a
            // wait prevents one last shake, and the loop then exits at its next test.
            if (effetCamera)
            {
                StartCoroutine(ProjectDreamGeneral.CameraEnerveCinematique());
            }
        }
    }

    public void AlignementGardeTrydoms()
    {
        // Actors 0 to 3 get X = 1 and actors 4 to 7 get X = -1, so this needs at least eight
        // actors, each with an Animator.
        for (int i = 0; i < 4; i++)
        {
            AnimatorActeur(i).SetFloat("X", 1);
        }
        for (int i = 4; i < 8; i++)
        {
            AnimatorActeur(i).SetFloat("X", -1);
        }
    }

    public void RotationCamera(Vector3 orientation)
    {
        // Resetting to the identity rotation first makes orientation an absolute Euler rotation
        // rather than one added to the previous call's result.
        cameraPrincipale.transform.rotation = new Quaternion(0, 0, 0, 1);
        cameraPrincipale.transform.Rotate(orientation);
    }

    #region Accesseurs
    public bool EffetCamera
    {
        get { return effetCamera; }
        set { effetCamera = value; }
    }

    public Animator AnimatorPrincipal
    {
        get { return animatorPrincipal; }
    }

    public Animator AnimatorActeur(int id)
    {
        return animatorsActeurs[id];
    }

    public GameObject Acteur(int id)
    {
        return acteurs[id];
    }

    public GameObject CameraPrincipale
    {
        get { return cameraPrincipale; }
    }

    public ProjectDreamDialogues Dialogues(int i)
    {
        return dialogues[i];
    }
    #endregion

    private void Awake()
    {
        cameraPrincipale = GameObject.Find("CameraCinematique");

        if (GetComponent<Animator>()) { animatorPrincipal = GetComponent<Animator>(); }

        // An entry whose actor has no Animator stays null, so AnimatorActeur returns null for that
        // id.
        animatorsActeurs = new Animator[acteurs.Length];
        if(acteurs.Length != 0)
        {
            for(int i = 0; i < acteurs.Length; i++)
            {
                if (acteurs[i].GetComponent<Animator>())
                {
                    animatorsActeurs[i] = acteurs[i].GetComponent<Animator>();
                }
            }
        }

        // Called last so that subclasses can already use the camera and the cached animators in
        // Preconfiguration.
        Preconfiguration();
    }
}
