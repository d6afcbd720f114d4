/*
 * Abstract base for boss encounters. Its trigger collider starts the fight when the object named
 * Alex enters, holding Alex in place and running the subclass's Rencontre coroutine. Subclasses
 * drive the fight through the flags and counters exposed as properties. They can call
 * AffichageNomExecution to show the boss title, PlacementCle to present the key, and ProcedureFin
 * to release Alex and mark the world's boss as beaten. Preconfiguration must run before the
 * trigger fires, because it fetches the collider and resolves the world.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using TMPro;

public abstract class ConstructeurBoss : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// While true, BlocageIndetermine keeps re-applying Alex's Blocage. ProcedureFin or the
    /// BlocageIndetermineBool setter clears it.
    /// </summary>
    private bool blocageIndetermine;
    private bool combatEngage;
    private bool vulnerable;
    private bool debutPhase2;
    private bool affichageNom;
    private bool dialogueEntreDeux;
    private bool placementCleTermine;

    [SerializeField]
    private int coupsNecessaires;
    [SerializeField]
    private int coupsRecus;

    /// <summary>
    /// Values 1 to 8 select a world in Preconfiguration and ProcedureFin. Any other value destroys
    /// the boss object.
    /// </summary>
    private int mondeRattachement;
    private int phase;

    [SerializeField]
    private string nomBoss;

    [SerializeField]
    private Vector3 positionClePremierPlacement;
    [SerializeField]
    private Vector3 positionCleSecondPlacement;

    [SerializeField]
    private GameObject cleGagnee;
    /// <summary>
    /// Holds the title prefab until AffichageNomExecution runs. From then on the field refers to
    /// the spawned instance.
    /// </summary>
    [SerializeField]
    private GameObject affichageNomBoss;

    private Collider2D zoneActive;

    private AudioClip memoireClip;

    /// <summary>
    /// Passed with musiqueCombat to NouvelleMusique when the title display also changes the music.
    /// </summary>
    [SerializeField]
    private float pitchMusique = 1f;

    [SerializeField]
    private AudioClip jingleDefaiteBoss;
    [SerializeField]
    private AudioClip musiqueApres;

    [SerializeField]
    private AudioClip musiqueCombat;

    private ConstructeurMondes monde;
    #endregion

    public abstract IEnumerator Rencontre();
    public abstract IEnumerator FinCombat();

    /// <summary>
    /// The idle animation is forced once. Blocage is then set again after each frame-length wait,
    /// which re-asserts it if other code clears it in between. When the flag drops, Blocage is
    /// released.
    /// </summary>
    public IEnumerator BlocageIndetermine() 
    {
        blocageIndetermine = true;
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        
        while(blocageIndetermine)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    /// <summary>
    /// Spawns the banner and fills every TMP text in it with the string keyed by nomBoss in the
    /// system table. AffichageNom stays true until the banner's FinAffichage float is 0.1 or below,
    /// then for half a second more, before the banner is destroyed.
    /// </summary>
    public IEnumerator AffichageNomExecution(bool changeMusique)
    {
        if(changeMusique) { ProjectDreamGeneral.NouvelleMusique(musiqueCombat, pitchMusique); }
        affichageNomBoss = Instantiate(affichageNomBoss);
        TMP_Text[] listeTexte = affichageNomBoss.GetComponentsInChildren<TMP_Text>();
        foreach(TMP_Text texte in listeTexte ) { texte.text = LocalizationSettings.StringDatabase.GetLocalizedString("system", nomBoss); }
        Animator animatorNomBoss = affichageNomBoss.GetComponent<Animator>();

        affichageNom = true;

        // If FinAffichage already starts at 0.1 or lower, this loop is skipped and the banner
        // lasts only the half second below.
        while(animatorNomBoss.GetFloat("FinAffichage") > 0.1f) { yield return null; }

        yield return new WaitForSeconds(0.5f);
        Destroy(affichageNomBoss);
        affichageNom = false;
    }

    /// <summary>
    /// Remembers the camera's target and points the camera at the key at its first position, then
    /// triggers its appearance. The key moves to the second position, waits, and the camera returns
    /// to the stored target before PlacementCleFini is raised.
    /// </summary>
    public IEnumerator PlacementCle()
    {
        #region CONFIGURATION
        Transform memoirePrecedenteCible = ProjectDreamGeneral.CameraCibleActuelle();
        Animator animatorCle = cleGagnee.GetComponent<Animator>();

        cleGagnee.transform.position = positionClePremierPlacement;

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), cleGagnee.transform);
        #endregion

        animatorCle.SetTrigger("CleApparition");
        yield return new WaitForSeconds(2f);

        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(3f, positionCleSecondPlacement, cleGagnee.transform));
        // The key's own distance poll, with a 0.1 tolerance, decides when CleSePose fires, while
        // the move keeps running separately.
        while(!ProjectDreamGeneral.Distance(cleGagnee.transform, positionCleSecondPlacement, 0.1f)) { yield return null; }
        animatorCle.SetTrigger("CleSePose");

        yield return new WaitForSeconds(3f);

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), memoirePrecedenteCible);
        placementCleTermine = true;
    }

    public void Preconfiguration()
    {
        zoneActive = GetComponent<Collider2D>();
        zoneActive.isTrigger = true;
        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde();
        // Any number outside 1 to 8 destroys this boss object, which Destroy carries out at the
        // end of the frame.
        switch(mondeRattachement)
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

            default:
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Stops the hold loop and releases Alex at once. It then marks BossVaincu on the scene's
    /// world, re-enables the scene exit and sends the camera back to Alex.
    /// </summary>
    public void ProcedureFin()
    {
        blocageIndetermine = false;
        ProjectDreamGeneral.Alex().Blocage = false;
        switch (mondeRattachement)
        {
            case 1:

                ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().BossVaincu = true;
                break;
            case 2:

                ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BossVaincu = true;
                break;
            case 3:

                ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve().BossVaincu = true;
                break;
            case 4:

                ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri().BossVaincu = true;
                break;
            case 5:

                ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches().BossVaincu = true;
                break;
            case 6:

                ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome().BossVaincu = true;
                break;
            case 7:

                ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor().BossVaincu = true;
                break;
            case 8:

                ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand().BossVaincu = true;
                break;

            default:
                Destroy(gameObject);
                break;
        }
        ProjectDreamGeneral.SceneActive.DesactiveSortie = false;
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse() , ProjectDreamGeneral.TransformAlex());
    }

    #region Accesseurs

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

    public bool Vulnerable
    {
        get { return vulnerable; }
        set { vulnerable = value; }
    }

    public bool DebutPhase2
    {
        get { return debutPhase2; }
        set { debutPhase2 = value; }
    }

    public bool AffichageNom
    {
        get { return affichageNom; }
        set { affichageNom = value;}
    }

    public bool DialogueEntreDeux
    {
        get { return dialogueEntreDeux; }
        set { dialogueEntreDeux = value; }
    }

    /// <summary>
    /// Read-only. It stays true after the first PlacementCle completes, since nothing here resets
    /// it.
    /// </summary>
    public bool PlacementCleFini
    {
        get { return placementCleTermine; }
    }

    public int CoupsNecessaires
    {
        get { return coupsNecessaires; }
        set { coupsNecessaires = value; }
    }

    public int CoupsRecus
    {
        get { return coupsRecus; }
        set { coupsRecus = value; }
    }

    public int Phase
    {
        get { return phase; }
        set { phase = value; }
    }

    public Vector3 PositionClePremierPlacement
    {
        get { return positionClePremierPlacement; }
        set { positionClePremierPlacement = value; }
    }

    public GameObject CleGagnee
    {
        get { return cleGagnee; }
        set { cleGagnee = value; }
    }

    public Collider2D ZoneActive
    {
        get { return zoneActive; }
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

    public AudioClip JingleDefaiteBoss
    {
        get { return jingleDefaiteBoss; }
    }
    #endregion

    /// <summary>
    /// Reacts only to an object named exactly Alex while CombatEngage is false. Disabling the zone
    /// stops later entries from starting a second encounter. CombatEngage is changed only through
    /// its property.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Alex" && !CombatEngage)
        {
            StartCoroutine(BlocageIndetermine());
            StartCoroutine(Rencontre()); 
            zoneActive.enabled = false;
        }
    }
}
