/*
 * Runs a scripted crowd sequence for a cutscene. DemarreCouloirsMultiples sets poses and marches
 * an initial group forward in three passes. It then hands off to CouloirsMultiples, which runs
 * four rounds in which randomly chosen left and right groups charge to their targets with sound,
 * cries and dust. Start must record every member's starting position first, because each pass
 * snaps members back to those spots. A sibling Intervale23Scene3 supplies the camera and the shake
 * effect, CouloirFini reports the end, and CameraEnerveConstant pulses the field of view until
 * EffetCameraPersistant is cleared from outside.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class Intervale23Scene3Surplus : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set only at the very end of CouloirsMultiples and read back through CouloirFini.
    /// </summary>
    private bool couloirsMultipleFini;

    /// <summary>
    /// Reset before each ConstructionGroupes call and set by it; CouloirsMultiples waits on it
    /// before moving anyone.
    /// </summary>
    private bool groupesFormees;

    /// <summary>
    /// Speed handed to DeplacementCinematique: 15 for the opening passes, lowered to 12.5 before
    /// CouloirsMultiples starts.
    /// </summary>
    private float vitesse = 15;

    /// <summary>
    /// Keeps CameraEnerveConstant looping; clearing it through EffetCameraPersistant ends the pulse
    /// once the current swing is done.
    /// </summary>
    private bool effetCameraPersistant;

    /// <summary>
    /// Sized 3, so groupeInitial may hold at most three members; unlike the left and right groups,
    /// these are world positions.
    /// </summary>
    private Vector3[] groupeInitialOrigine = new Vector3[3];
    [SerializeField] private Transform conteneurGroupeInitial;
    [SerializeField] private Transform[] groupeInitial;
    [SerializeField] private Transform[] groupeIntialDesti;
    
    /// <summary>
    /// Sized 6 and filled with local positions, so groupeGauche may hold at most six members; the
    /// same holds for groupeDroiteOrigine and groupeDroite.
    /// </summary>
    private Vector3[] groupeGaucheOrigine = new Vector3[6];
    [SerializeField] private Transform[] groupeGauche;
    [SerializeField] private Transform[] groupeGaucheDesti;
    /// <summary>
    /// ConstructionGroupes writes indices 0 to 5, pairing each i below 3 with i + 3, so this needs
    /// six entries.
    /// </summary>
    [SerializeField] private Transform[] groupeGaucheEnsemble;

    private Vector3[] groupeDroiteOrigine = new Vector3[6];
    [SerializeField] private Transform[] groupeDroite;
    [SerializeField] private Transform[] groupeDroiteDesti;

    /// <summary>
    /// Refilled each round with three members of groupeDroite, kept index for index with their
    /// targets in groupeDroiteChoisisDesti.
    /// </summary>
    private List<Transform> groupeDroiteChoisis = new List<Transform>();
    private List<Transform> groupeDroiteChoisisDesti = new List<Transform>();
    
    private AudioSource baston;
    [SerializeField] private AudioClip cri;
    [SerializeField] private ParticleSystem[] poussiereCombat;

    private Intervale23Scene3 intervale23;

    #endregion Variables

    void Start()
    {
        intervale23 = GetComponent<Intervale23Scene3>();

        baston = GetComponent<AudioSource>();

        for(int i = 0; i < groupeInitial.Length; i++)
        {
            groupeInitialOrigine[i] = groupeInitial[i].position;
        }

        for(int i = 0; i < groupeGauche.Length; i++)
        {
            groupeGaucheOrigine[i] = groupeGauche[i].localPosition;
        }

        for(int i = 0; i < groupeDroite.Length; i++)
        {
            groupeDroiteOrigine[i] = groupeDroite[i].localPosition;
        }
    }

    #region Video 1
    public IEnumerator DemarreCouloirsMultiples()
    {
        groupeInitial[0].GetComponent<Animator>().SetFloat("PosesSpeciales", 0.4f);
        groupeInitial[1].GetComponent<Animator>().SetFloat("PosesSpeciales", 0.7f);

        Animator tempoAnimator = groupeDroite[1].GetComponent<Animator>();
        tempoAnimator.SetBool("Disko", true);
        yield return new WaitForSeconds(Time.deltaTime);
        tempoAnimator.SetFloat("PosesSpeciales", 0.4f);

        tempoAnimator = groupeDroite[2].GetComponent<Animator>();
        tempoAnimator.SetFloat("PosesSpeciales", 0.7f);
            
        tempoAnimator = groupeGauche[5].GetComponent<Animator>();
        tempoAnimator.SetFloat("PosesSpeciales", 0.4f);
            
        // Three passes. Each one moves the group to its targets, waits, snaps it back and shifts
        // the container 11 units along z, so after the loop the container sits 33 units further
        // along z than at the start.
        for(int d = 0; d < 3; d++)
        {
            yield return new WaitForSeconds(Time.deltaTime);

            for(int i = 0; i < groupeInitial.Length; i++)
            {
                StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(vitesse, groupeIntialDesti[i].position, groupeInitial[i]));
            }

            // Only member 0 is polled: once it is within 0.1 units of its target, the whole group
            // is treated as arrived.
            while(ProjectDreamGeneral.DistanceCinematique(groupeInitial[0], groupeIntialDesti[0], 0.1f) == false)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }
            yield return new WaitForSeconds(Time.deltaTime);

            for(int i = 0; i < groupeInitial.Length; i++)
            {
                // Restores the positions recorded before this pass, so each pass starts from the
                // same offsets.
                groupeInitial[i].position = groupeInitialOrigine[i];
            }
            yield return new WaitForSeconds(Time.deltaTime);

            conteneurGroupeInitial.position 
            = new Vector3(conteneurGroupeInitial.position.x, conteneurGroupeInitial.position.y, conteneurGroupeInitial.position.z + 11);
            
                // Re-read after the container moves, so the next pass resets members to where they
                // now stand rather than to the first pass's spots.
                for(int i = 0; i < groupeInitial.Length; i++)
                {
                    groupeInitialOrigine[i] = groupeInitial[i].position;
                }
        }
        
        // The lower speed applies to all four rounds of CouloirsMultiples, which starts only after
        // the three passes.
        vitesse = 12.5f;
        StartCoroutine(CouloirsMultiples());
    }
    #endregion Video 1

    private IEnumerator CouloirsMultiples()
    {
        // The shake runs on the sibling component; this coroutine clears intervale23.EffetCamera
        // when its rounds end.
        StartCoroutine(intervale23.EffetCameraEnerve(new Vector2(1, 2)));

        baston.Play();
        for(int i = 0; i < poussiereCombat.Length; i++)
        {
            poussiereCombat[i].Play();
        }

        // Four rounds; the cry plays on the first and third only.
        for(int i = 0; i < 4; i++)
        {
            if(i == 0 || i == 2)
            {
                ProjectDreamGeneral.EffetSonore(0.3f, cri);
            }
            // Both lists must be emptied before ConstructionGroupes adds a fresh three, or they
            // would grow by three every round.
            groupeDroiteChoisis.Clear();
            groupeDroiteChoisisDesti.Clear();
            
            groupesFormees = false;
            ConstructionGroupes();

            while(groupesFormees == false)
            {
                yield return null;
            }

            yield return new WaitForSeconds(Time.deltaTime);

            // Every left member moves each round, while only the three chosen right members do.
            for(int s = 0; s < groupeGauche.Length; s++)
            {
                StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(vitesse, groupeGaucheDesti[s].position, groupeGauche[s]));
            }

            for(int x = 0; x < groupeDroiteChoisis.Count; x++)
            {
                StartCoroutine(ProjectDreamGeneral.DeplacementCinematique(vitesse, groupeDroiteChoisisDesti[x].position, groupeDroiteChoisis[x]));
            }
            yield return new WaitForSeconds(Time.deltaTime);

            // As in the opening passes, the arrival of groupeGauche[0] stands for the whole round.
            while(ProjectDreamGeneral.DistanceCinematique(groupeGauche[0], groupeGaucheDesti[0], 0.1f) == false)
            {
                yield return null;
            }
            yield return new WaitForSeconds(Time.deltaTime);
            // All six right members are reset, chosen or not; the loop indexes groupeDroite by the
            // left group's count, so groupeDroite must be at least as long as groupeGauche.
            for(int y = 0; y < groupeGauche.Length; y++)
            {
                groupeGauche[y].localPosition = groupeGaucheOrigine[y];
                groupeDroite[y].localPosition = groupeDroiteOrigine[y];
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Marks completion for CouloirFini and clears the sibling's EffetCamera flag before the
        // fight sound and dust stop.
        couloirsMultipleFini = true;
        intervale23.EffetCamera = false;
        baston.Stop();
        for(int i = 0; i < poussiereCombat.Length; i++)
        {
            poussiereCombat[i].Stop();
        }
    }

    /// <summary>
    /// Pulses the main camera's field of view down to 50 and back up to 60 at 200 degrees per
    /// second while effetCameraPersistant is true. The flag is checked only after a full
    /// down-and-up swing, so clearing it mid-swing still finishes that swing. At 60 frames per
    /// second each step is about 3.3 degrees, so a leg takes about three frames and may overshoot
    /// past 50 or 60.
    /// </summary>
    public IEnumerator CameraEnerveConstant()
    {
        Camera cameraPrincipale = intervale23.CameraPrincipale.GetComponent<Camera>();
        effetCameraPersistant = true;
        
        yield return new WaitForSeconds(Time.deltaTime);
        while(effetCameraPersistant == true)
        {
            while(cameraPrincipale.fieldOfView > 50)
            {
                cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView - 200 * Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            
            while(cameraPrincipale.fieldOfView < 60)
            {
                cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView + 200 * Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        // Snaps to exactly 60 so the camera ends on a fixed value despite any overshoot.
        cameraPrincipale.fieldOfView = 60;
        yield return null;
    }

    void ConstructionGroupes()
    {
        // Random.Range with int bounds excludes the upper bound, so tempo is 0 or 1: 0 picks right
        // members 0 to 2, 1 picks 3 to 5, each with its matching target.
        int tempo = Random.Range(0, 2);
        if(tempo == 0)
        {
            for(int i = 0; i < 3; i++)
            {
                groupeDroiteChoisis.Add(groupeDroite[i]);
                groupeDroiteChoisisDesti.Add(groupeDroiteDesti[i]);
            }
        }
        else
        {
            for(int i = 3; i < 6; i++)
            {
                groupeDroiteChoisis.Add(groupeDroite[i]);
                groupeDroiteChoisisDesti.Add(groupeDroiteDesti[i]);
            }
        }

        // For each pair (i, i + 3) one member goes to z = 22 and the other to the origin. For
        // example, i = 1 rolling 0 puts element 1 at (0, 0, 22) and element 4 at (0, 0, 0).
        for(int i = 0; i < 3; i++)
        {
            tempo = Random.Range(0, 2);

            if(tempo == 0)
            {
                groupeGaucheEnsemble[i].position = new Vector3(0, 0, 22);
                groupeGaucheEnsemble[i + 3].position = new Vector3(0, 0, 0);
            }
            else
            {
                groupeGaucheEnsemble[i].position = new Vector3(0, 0, 0);
                groupeGaucheEnsemble[i + 3].position = new Vector3(0, 0, 22);
            }
        }

        groupesFormees = true;
    }

    public bool CouloirFini
    {
        get{return couloirsMultipleFini;}
    }
    public bool EffetCameraPersistant
    {
        get{return effetCameraPersistant;}
        set{effetCameraPersistant = value;}
    }
}
