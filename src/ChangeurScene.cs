/*
 * Scene exit trigger that fires when Alex enters or stays inside while exits are enabled and he is
 * not jumping. Either coroutine locks his movement, fades music and screen, moves him to target
 * and calls ChangementDeScene with the destination and facing direction. PenetrationMonde also
 * shows a world artwork prefab and waits for it to finish first. executionChangement ensures the
 * transition starts only once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Identificateur))]
public class ChangeurScene : MonoBehaviour
{
    [SerializeField] private bool penetrationMonde;
    /// <summary>
    /// Because it is serialized, setting it in the inspector disables this exit entirely.
    /// </summary>
    [SerializeField] private bool executionChangement;
    [SerializeField] private bool fonduBGM = true;
    [SerializeField] private bool fonduBGS = true;
    [SerializeField] private int typeFondu;
    [SerializeField] private int direction;
    [SerializeField] private Vector3 target;
    [SerializeField] private string scene;
    [SerializeField] private GameObject artworkMonde;
    private BoxCollider2D trigger;
    private Identificateur identificateur;

    public string RetourneDestination => scene;

    private IEnumerator ExecutionChangement()
    {
        StartCoroutine(Blocage());
        ProjectDreamGeneral.ChangeFormeFondu(typeFondu);
        if (fonduBGM) StartCoroutine(ProjectDreamGeneral.FermetureBGM(1.5f));
        AudioSource audio = GameObject.Find("Ambiance").GetComponent<AudioSource>();
        // The ambience fade runs only when fonduBGS is set and the AudioSource on the object named
        // Ambiance has a clip. That object must exist, since its component is read
        // unconditionally.
        if (fonduBGS && audio.clip) StartCoroutine(ProjectDreamGeneral.FonduBGS(1.5f));
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2);
        ProjectDreamGeneral.TransformAlex().position = target;
        ProjectDreamGeneral.ChangementDeScene(scene, ProjectDreamGeneral.AnimatorAlex(), direction);
        yield return new WaitForSeconds(1.25f);
    }

    private IEnumerator PenetrationMonde()
    {
        StartCoroutine(Blocage());
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1.5f));
        StartCoroutine(ProjectDreamGeneral.FonduBGS(1.5f));
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2);
        Instantiate(artworkMonde);
        while (GameObject.Find("AffichageArtwork")) yield return null;
        ProjectDreamGeneral.TransformAlex().position = target;
        ProjectDreamGeneral.ChangementDeScene(scene, ProjectDreamGeneral.AnimatorAlex(), direction);
        yield return new WaitForSeconds(1.25f);
    }

    private IEnumerator Blocage()
    {
        // This never ends on its own: Alex stays locked and not moving until the coroutine stops
        // with this component.
        while (true)
        {
            ProjectDreamGeneral.Alex().Blocage = true;
            ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Alex" && !ProjectDreamGeneral.SceneActive.DesactiveSortie &&
            !ProjectDreamGeneral.Alex().RetourneSaut && !executionChangement)
        {
            executionChangement = true;
            if (!penetrationMonde) StartCoroutine(ExecutionChangement());
            else StartCoroutine(PenetrationMonde());
        }
    }

    /// <summary>
    /// Repeating the Enter test here lets a jump that ends inside the zone still start the change
    /// once Alex lands.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) 
    {
        if (collision.gameObject.name == "Alex" && !ProjectDreamGeneral.SceneActive.DesactiveSortie &&
            !ProjectDreamGeneral.Alex().RetourneSaut && !executionChangement)
        {
            executionChangement = true;
            if (!penetrationMonde) StartCoroutine(ExecutionChangement());
            else StartCoroutine(PenetrationMonde());
        }
    }

    private void Start()
    {
        identificateur = GetComponent<Identificateur>();
        identificateur.enabled = false;
        trigger = GetComponent<BoxCollider2D>();
        trigger.isTrigger = true;
    }
}
