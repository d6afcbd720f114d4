/*
 * Plays the cutscene that makes a rainbow bridge appear after a world's boss is beaten, and
 * restores bridges that were already earned when the scene loads. When Alex enters this object's
 * trigger in scene 0, OnTriggerEnter2D checks each pair of boss and bridge flags, sets the bridge
 * flag and starts ApparitionPont. ApparitionPont locks Alex through BlocageIndetermine, flies the
 * big star to the fountain, pans the camera to the bridge, and runs AnimationPont and PontTailleX
 * side by side. The fields ouvertureEnCours and animationFinie connect these coroutines: the first
 * holds the lock, and the second tells ApparitionPont that the fade is done. At the end the game
 * is saved, the bridge is activated, this trigger is destroyed and the component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GestionPonts : MonoBehaviour
{
    /// <summary>
    /// True from the first step of ApparitionPont until Alex's dance ends. While it is true,
    /// BlocageIndetermine keeps Alex locked and OnTriggerEnter2D ignores new entries.
    /// </summary>
    private bool ouvertureEnCours = false;
    /// <summary>
    /// Set only by AnimationPont, once the bridge's alpha reaches its target; ApparitionPont polls
    /// it.
    /// </summary>
    private bool animationFinie = false;

    /// <summary>
    /// ApparitionPont polls Distance against this point, with a tolerance of 0.1, before starting
    /// the star's next animation.
    /// </summary>
    private Vector3 destinationFontaine = new Vector3(1.5f, 9.5f, 0);

    [SerializeField]
    private GameObject grandeEtoile;
    private Collider2D colliderPrincipal;
    private Animator animatorGrandeEtoile;
    [SerializeField]
    private AudioClip jinglePont;
    [SerializeField]
    private AudioClip apparitionPont;

    [SerializeField]
    private PontArcEnCiel pontAP;
    [SerializeField]
    private PontArcEnCiel pontMB;
    [SerializeField]
    private PontArcEnCiel pontDT;
    [SerializeField]
    private PontArcEnCiel pontAB;
    [SerializeField]
    private PontArcEnCiel pontBP;
    [SerializeField]
    private PontArcEnCiel pontCTF;
    [SerializeField]
    private PontArcEnCiel pontPL;
    [SerializeField]
    private PontArcEnCiel pontSL;
    
    /// <summary>
    /// Re-applies the lock and stops the IsMove animation on every frame while ouvertureEnCours is
    /// true, then unlocks Alex once after the loop ends.
    /// </summary>
    private IEnumerator BlocageIndetermine()
    {
        while (ouvertureEnCours == true)
        {
            ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
            ProjectDreamGeneral.Alex().Blocage = true;
            yield return null;
        }
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    private IEnumerator ApparitionPont(PontArcEnCiel pont)
    {
        // The star starts at Alex's position, and the camera follows it at the speed given by
        // CameraMemoireVitesse.
        grandeEtoile.transform.position = ProjectDreamGeneral.TransformAlex().position;

        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), grandeEtoile.transform);

        // Must be set before BlocageIndetermine starts; otherwise that loop would see false and
        // unlock Alex at once.
        ouvertureEnCours = true;
        StartCoroutine(BlocageIndetermine());
        yield return new WaitForSeconds(1);
        animatorGrandeEtoile.SetTrigger("Apparait");
        yield return new WaitForSeconds(2.5f);
        // Moves the star toward the fountain at speed 7.5, while this coroutine polls for its
        // arrival.
        StartCoroutine(ProjectDreamGeneral.DeplacementDestination(7.5f, destinationFontaine, grandeEtoile.transform));
        while (ProjectDreamGeneral.Distance(grandeEtoile.transform, destinationFontaine, 0.1f) == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        animatorGrandeEtoile.SetTrigger("EntreDansBassin");
        yield return new WaitForSeconds(2f);

        // The bridge only starts to appear after the camera is within 0.1 of the bridge's
        // CentrageCamera point.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), pont.CentrageCamera);
        while (ProjectDreamGeneral.Distance(Camera.main.transform, pont.CentrageCamera, 0.1f) == false)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        // The fade and the width growth run in parallel. Only the fade reports completion, through
        // animationFinie, so the wait below does not follow the width.
        StartCoroutine(AnimationPont(pont));

        StartCoroutine(PontTailleX(pont));

        yield return new WaitForSeconds(Time.deltaTime);

        while (animationFinie == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2);

        // The camera goes back to Alex before the jingle and the dance.
        ProjectDreamGeneral.CameraChangerCible(ProjectDreamGeneral.CameraMemoireVitesse(), ProjectDreamGeneral.TransformAlex());
        while (ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f) == false)
        {
            yield return null;
        }

        ProjectDreamGeneral.Jingle(jinglePont, false);
        ProjectDreamGeneral.AnimatorAlex().SetBool("Danse", true);
        yield return new WaitForSeconds(3);
        ProjectDreamGeneral.AnimatorAlex().SetBool("Danse", false);
        // Clearing this flag ends BlocageIndetermine's loop, which unlocks Alex on its next frame.
        // The save then records the bridge flag that OnTriggerEnter2D already set.
        ouvertureEnCours = false;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        pont.ActivePont();
        // Destroying the trigger collider stops any further OnTriggerEnter2D calls from this
        // object.
        Destroy(colliderPrincipal);
        this.enabled = false;
    }

    /// <summary>
    /// Raises the material's _Alpha by the frame time on each step, clamped to pont.Alpha (0.85);
    /// starting from 0, this takes about 0.85 seconds. The final SetFloat pins the exact target
    /// before it signals ApparitionPont.
    /// </summary>
    private IEnumerator AnimationPont(PontArcEnCiel pont)
    {
        while (pont.Apparence.material.GetFloat("_Alpha") < pont.Alpha)
        {
            float alphaActuel = pont.Apparence.material.GetFloat("_Alpha");
            pont.Apparence.material.SetFloat("_Alpha", Mathf.Clamp(alphaActuel += Time.deltaTime, 0, pont.Alpha));
            yield return new WaitForSeconds(Time.deltaTime);
        }
        pont.Apparence.material.SetFloat("_Alpha", pont.Alpha);
        animationFinie = true;
    }

    /// <summary>
    /// Widens the bridge mesh by 2 units of scale per second of frame time until its x scale
    /// reaches TailleX. For example, with TailleX 6 and x starting at 0, this takes about 3
    /// seconds. The y scale is kept and z is set to 0.
    /// </summary>
    private IEnumerator PontTailleX(PontArcEnCiel pont)
    {
        ProjectDreamGeneral.EffetSonore(0.3f, apparitionPont);
        while (pont.TransformApparence.localScale.x < pont.TailleX)
        {
            pont.Apparence.transform.localScale = new Vector3(pont.Apparence.transform.localScale.x + Time.deltaTime * 2, pont.Apparence.transform.localScale.y, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Caches components, waits one frame's duration, then activates bridges whose flags are
    /// already saved, with no cutscene. Only the AP and MB bridges are checked here.
    /// </summary>
    private IEnumerator Start()
    {
        colliderPrincipal = GetComponent<Collider2D>();
        animatorGrandeEtoile = grandeEtoile.GetComponent<Animator>();

        yield return new WaitForSeconds(Time.deltaTime);
        if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteMVAP == true)
        {
            pontAP.ActivePont();
        }
        if (ProjectDreamGeneral.GameManager().RetourneMondes.PorteAPMB == true)
        {
            pontMB.ActivePont();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Reacts only to Alex, only in scene 0, and not while a cutscene is running.
        if (collision.gameObject == ProjectDreamGeneral.Alex().gameObject && ProjectDreamGeneral.SceneActive.RetourneNumeroScene == 0 && ouvertureEnCours == false)
        {
            // Each bridge needs its boss beaten and its flag still false. The flag is set right
            // after the cutscene starts, so entering again cannot queue the same bridge a second
            // time.
            if (ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().BossVaincu == true && ProjectDreamGeneral.GameManager().RetourneMondes.PorteMVAP == false)
            {
                StartCoroutine(ApparitionPont(pontAP));
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteMVAP = true;               
            }
            if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().BossVaincu == true && ProjectDreamGeneral.GameManager().RetourneMondes.PorteAPMB == false)
            {
                StartCoroutine(ApparitionPont(pontMB));
                ProjectDreamGeneral.GameManager().RetourneMondes.PorteAPMB = true;
            }
        }
    }
}
