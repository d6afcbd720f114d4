/*
 * Base for mini-boss encounters tied to a world's save record. Preconfiguration, when called,
 * remembers the scene's current music as musiqueApres and resolves the world from the active
 * scene's world number. It destroys the boss if the matching defeat flag is already set. When Alex
 * enters the trigger zone, BlocageIndetermine holds him still while the subclass's Rencontre
 * plays. EngagementCombat then releases him, locks the scene exits and starts the combat music.
 * ProcedureFin records the win in the world, places the fairy reward and saves. It then hides the
 * object once the scene music is back to musiqueApres.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Rendering.Universal;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class ConstructeurMiniBoss : MonoBehaviour
{
    /// <summary>
    /// Premier maps to MiniBoss1Vaincu and Second to MiniBoss2Vaincu. Rematch skips the world
    /// lookup, the defeat flags, the jingle and the fairy.
    /// </summary>
    public enum MiniBossID { Premier, Second, Rematch}

    [SerializeField]
    private MiniBossID miniBossID;
    [SerializeField]
    private bool combatEngage;
    private bool blocageIndetermine;

    /// <summary>
    /// Set in Preconfiguration and reused by ProcedureFin; values 1 to 8 select a world.
    /// </summary>
    private int mondeRattachement;
    [SerializeField]
    private float pitchMusique = 1f;
    [SerializeField]
    private Vector3 positionFee;
    [SerializeField]
    private GameObject feeGagnee;
    [SerializeField]
    private GameObject feeEffet;
    private BoxCollider2D zoneActive;
    private AudioSource audioSourcePrincipal;
    private AudioClip memoireClip;
    [SerializeField]
    private AudioClip jingleFee;
    [SerializeField]
    private AudioClip musiqueApres;
    [SerializeField]
    private AudioClip musiqueCombat;
    private ConstructeurMondes monde;

    public abstract IEnumerator Rencontre();
    public abstract IEnumerator FinCombat();
    public abstract void ProcedureSiVaincu();

    public IEnumerator BlocageIndetermine()
    {
        // Blocage is reasserted on every pass, so anything else clearing it is overridden until
        // blocageIndetermine turns false through EngagementCombat, ProcedureFin or the accessor.
        blocageIndetermine = true;
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        while(blocageIndetermine)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    private IEnumerator Desactivation()
    {
        // Polls once per frame, so the object is deactivated only after the scene's audio source
        // holds musiqueApres again.
        while(ProjectDreamGeneral.SceneActive.AudioSource().clip != musiqueApres)
        {
            yield return null;
        }

        this.gameObject.SetActive(false);
    }

    #region Fonctions utilisées en doublon
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The CombatEngage check, together with disabling zoneActive, keeps the encounter from
        // starting twice.
        if(collision.gameObject.name == "Alex" && !CombatEngage)
        {
            StartCoroutine(BlocageIndetermine());
            StartCoroutine(Rencontre());
            zoneActive.enabled = false;
        }
    }

    public void EngagementCombat()
    {
        // Gives the camera back to Alex at its remembered speed.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        ProjectDreamGeneral.AnimatorAlex().SetFloat("PosesSpeciales", 0f);
        ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.defaut);
        // Ends the BlocageIndetermine loop, which clears Alex's Blocage after its current wait.
        blocageIndetermine = false;
        ProjectDreamGeneral.SceneActive.DesactiveSortie = true;
        ProjectDreamGeneral.NouvelleMusique(musiqueCombat, pitchMusique);
        combatEngage = true;
    }

    public void Preconfiguration()
    {
        zoneActive = GetComponent<BoxCollider2D>();
        zoneActive.isTrigger = true;
        // This overwrites the serialized musiqueApres with whatever the scene is playing, and it
        // needs the active scene's audio source to be ready already.
        musiqueApres = ProjectDreamGeneral.SceneActive.AudioSource().clip;
        audioSourcePrincipal = GetComponent<AudioSource>();

        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde();

        if (miniBossID != MiniBossID.Rematch)
        {
            switch (mondeRattachement)
            {
                case 1:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                    break;
                case 2:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                    break;
                case 3:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                    break;
                case 4:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                    break;
                case 5:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                    break;
                case 6:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                    break;
                case 7:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                    break;
                case 8:
                    monde = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                    break;
                // Any world number outside 1 to 8 destroys the boss; monde stays null, so the
                // check below is not reached.
                default:
                    Destroy(gameObject);
                    return;
            }

            // && binds tighter than ||, so this reads (flag 1 and Premier) or (flag 2 and Second).
            // For example, with only MiniBoss1Vaincu true, a Second boss still appears.
            if(monde.MiniBoss1Vaincu && miniBossID == MiniBossID.Premier || (monde.MiniBoss2Vaincu && miniBossID == MiniBossID.Second))
            {
                // ProcedureSiVaincu runs before Destroy, which only takes effect at the end of the
                // frame.
                ProcedureSiVaincu();
                Destroy(gameObject);
            }
        }
    }

    public void ProcedureFin()
    {
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        blocageIndetermine = false;
        // Cleared directly as well, because the BlocageIndetermine loop only clears it once its
        // current wait ends.
        ProjectDreamGeneral.Alex().Blocage = false;

        if (miniBossID != MiniBossID.Rematch)
        {
            // Premier sets MiniBoss1Vaincu, and any other non-Rematch id sets MiniBoss2Vaincu, in
            // the world chosen by mondeRattachement.
            if(miniBossID == MiniBossID.Premier)
            {
                switch (mondeRattachement)
                {
                    case 1:
                        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MiniBoss1Vaincu = true;
                        break;
                    case 2:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MiniBoss1Vaincu = true;
                        break;
                    case 3:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().MiniBoss1Vaincu = true;
                        break;
                    case 4:
                        ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().MiniBoss1Vaincu = true;
                        break;
                    case 5:
                        ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().MiniBoss1Vaincu = true;
                        break;
                    case 6:
                        ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().MiniBoss1Vaincu = true;
                        break;
                    case 7:
                        ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().MiniBoss1Vaincu = true;
                        break;
                    case 8:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().MiniBoss1Vaincu = true;
                        break;
                    // Destroy is deferred, so for an unknown world number the rest of ProcedureFin
                    // still runs this frame.
                    default:
                        Destroy(gameObject);
                        break;
                }
            }
            else
            {
                switch (mondeRattachement)
                {
                    case 1:
                        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MiniBoss2Vaincu = true;
                        break;
                    case 2:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().MiniBoss2Vaincu = true;
                        break;
                    case 3:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().MiniBoss2Vaincu = true;
                        break;
                    case 4:
                        ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().MiniBoss2Vaincu = true;
                        break;
                    case 5:
                        ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().MiniBoss2Vaincu = true;
                        break;
                    case 6:
                        ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().MiniBoss2Vaincu = true;
                        break;
                    case 7:
                        ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().MiniBoss2Vaincu = true;
                        break;
                    case 8:
                        ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().MiniBoss2Vaincu = true;
                        break;
                    default:
                        Destroy(gameObject);
                        break;
                }
            }
            
            // musiqueApres is handed to the jingle as the music to follow it, which is the clip
            // Desactivation waits for.
            ProjectDreamGeneral.Jingle(jingleFee, false, musiqueApres);
            // The existing fairy object is moved to positionFee rather than created, and only the
            // effect is instantiated there.
            feeGagnee.transform.position = positionFee;
            Instantiate(feeEffet, positionFee, Quaternion.identity);
        }
        ProjectDreamGeneral.SceneActive.DesactiveSortie = false;
        ProjectDreamGeneral.Alex().InterversionAnimator((int)SceneAlex.defaut);
        // Turns Alex to face positionFee, including for Rematch, where no fairy is moved.
        ProjectDreamGeneral.RegardSprite(ProjectDreamGeneral.TransformAlex().position, positionFee, ProjectDreamGeneral.AnimatorAlex());
        // Saving happens after the defeat flag is set, so the win is stored.
        ProjectDreamGeneral.GameManager().Sauvegarde();
        StartCoroutine(Desactivation());
    }
    #endregion

    #region Accesseurs
    public MiniBossID MiniBoss
    {
        get { return miniBossID; }
    }

    public bool BlocageIndetermineBool
    {
        get { return blocageIndetermine; }
        set { blocageIndetermine = value; }
    }

    public bool CombatEngage
    {
        get { return combatEngage; }
        set { combatEngage = value; }
    }

    public Vector3 PositionFee
    {
        get { return positionFee; }
    }

    public GameObject FeeGagnee
    {
        get { return feeGagnee; }
        set { feeGagnee = value; }
    }

    public BoxCollider2D ZoneActive
    {
        get { return zoneActive; }
    }

    public AudioSource AudioSourcePrincipal
    {
        get { return audioSourcePrincipal; }
    }

    public AudioClip MemoireClip
    {
        get { return memoireClip; }
        set { memoireClip = value; }
    }

    public AudioClip MusiqueCombat
    {
        get { return musiqueCombat; }
    }

    public AudioClip MusiqueApres
    {
        get { return musiqueApres; }
    }

    public AudioClip JingleFee
    {
        get { return jingleFee; }
    }
    #endregion
}
