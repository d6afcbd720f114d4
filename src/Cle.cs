/*
 * Boss-end key pickup that triggers on an Interaction-tagged object while Alex's layer is 1. It
 * hides the key, its shadow and light, then Recuperation plays a scripted victory sequence and
 * loads sceneSuivante. The sequence lasts 12 seconds. After 3.5 seconds come the jingle and the
 * first victory trigger. Then 6.5 seconds bring the second trigger and the screen fade, with 2
 * more before loading.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cle : MonoBehaviour
{
    [SerializeField] private string sceneSuivante;
    [SerializeField] private GameObject cleObtenue;
    [SerializeField] private GameObject ombre;
    [SerializeField] private GameObject lumiere;
    private Animator animator;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private SpriteRenderer ombreSprite;
    private AudioSource audioSource;
    [SerializeField] private AudioClip magie;
    [SerializeField] private AudioClip jingleFinBoss;
    private ChangementPriorite changementPriorite;

    private IEnumerator Recuperation()
    {
        ProjectDreamGeneral.ChangeFormeFondu(1);
        animator.SetBool("CleRecuperee", true);
        ProjectDreamGeneral.Alex().Blocage = true;
        Instantiate(cleObtenue);
        audioSource.Stop();
        ProjectDreamGeneral.RegardSpriteIdependant((int)Orientations.Devant, ProjectDreamGeneral.AnimatorAlex());
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);

        yield return new WaitForSeconds(3.5f);
        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        ProjectDreamGeneral.Jingle(jingleFinBoss, false, null);
        ProjectDreamGeneral.AnimatorAlex().SetTrigger("VictoireBoss1");
        yield return new WaitForSeconds(6.5f);
        ProjectDreamGeneral.AnimatorAlex().SetTrigger("VictoireBoss2");
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(sceneSuivante);
    }

    public void DemarreSon()
    {
        audioSource.Play();
    }

    /// <summary>
    /// This enables the component only. The lookup in Start includes inactive children, so an
    /// inactive child's GameObject stays inactive.
    /// </summary>
    public void ActiveChangementPriorite() => changementPriorite.enabled = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Interaction" && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
        {            
            sprite.enabled = false;
            ombre.SetActive(false);
            lumiere.SetActive(false);
            StartCoroutine(Recuperation());
        }
    }

    private void Start()
    {
        // Animator and AudioSource come from this object; DemarreSon and the stop in Recuperation
        // both act on that AudioSource.
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        changementPriorite = GetComponentInChildren<ChangementPriorite>(true);
    }
}
