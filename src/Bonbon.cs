/*
 * Makes a collectible candy that, in Start, attaches to the world chosen by the active scene. It
 * removes itself if its id is out of range, already recorded, or if the world's total has reached
 * the maximum. When an Interaction-tagged object touches it at the matching height, the world
 * count rises, the candy hides, and Recuperation plays feedback, records the id, saves and
 * destroys the object. The increment must come before Recuperation, because its sound choice reads
 * the updated count.
 */
using UnityEngine;

[RequireComponent(typeof(Identificateur))]
public class Bonbon : MonoBehaviour
{
    /// <summary>
    /// When true, the candy can only be taken while Alex's layer is 4 and is drawn at sorting order
    /// 4; otherwise layer 1 is required.
    /// </summary>
    [SerializeField] private bool enHauteur;
    [SerializeField] private int idBonbon;
    private int mondeRattachement;
    [SerializeField] private GameObject bonbonObtenu;
    [SerializeField] private GameObject ombre;
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private SpriteRenderer ombreSprite;
    private BoxCollider2D colliderBonbon;
    [SerializeField] private AudioClip bonbonEffetSonore;
    [SerializeField] private AudioClip bonbonsTous;
    private Identificateur identificateur;
    private ConstructeurMondes monde;
    private MontagneVerte montagneVerte;
    private ArchipelPacifique archipelPacifique;
    private ManoirDeBlacktruve manoirDeBlacktruve;
    private DesertToupouri desertToupouri;
    private AlpesBlanches alpesBlanches;
    private BoisPome boisPome;
    private CustinesToysFactor custinesToysFactor;
    private ParkisLand parkisLand;

    public int RetourneID => idBonbon;

    private void Recuperation()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.TotalBonbons();
        Instantiate(bonbonObtenu);
        // This compares the already incremented count. With a maximum of 50 and 49 candies, a
        // single pickup makes 50 and plays the full-set sound. A bag always plays it, even when
        // its +10 jumps past the maximum without equalling it.
        if (monde.NbBonbon == ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax() || gameObject.tag == "BonbonsSac")
        {
            ProjectDreamGeneral.EffetSonore(0.5f, bonbonsTous);
        }
        else
        {
            ProjectDreamGeneral.EffetSonore(0.5f, bonbonEffetSonore);
        }
        // Recording the id lets VerificationBonbon in a later Start recognise this candy and
        // remove it.
        monde.CompteBonbon(idBonbon);
        ProjectDreamGeneral.GameManager().Sauvegarde();

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Interaction" && !enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
        {
            // A plain candy adds 1 and a bag adds 10; any other tag adds nothing, but the pickup
            // still proceeds.
            if (gameObject.tag == "Bonbon") monde.NbBonbon++;
            else if (gameObject.tag == "BonbonsSac") monde.NbBonbon += 10;
            sprite.enabled = false;
            colliderBonbon.enabled = false;
            ombre.SetActive(false);
            Recuperation();
        }

        if (collision.gameObject.tag == "Interaction" && enHauteur && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
        {
            if (gameObject.tag == "Bonbon") monde.NbBonbon++;
            else if (gameObject.tag == "BonbonsSac") monde.NbBonbon += 10;
            sprite.enabled = false;
            colliderBonbon.enabled = false;
            ombre.SetActive(false);
            Recuperation();
        }
    }

    private void Start()
    {
        // Valid ids run from 0 to 54 inclusive. Others are destroyed before any world lookup, and
        // the return skips the rest of Start.
        if (idBonbon > 54 || idBonbon < 0) { Destroy(gameObject); return; }
        if (enHauteur)
        {
            sprite.sortingOrder = 4;
            ombreSprite.sortingOrder = 4;
        }
        identificateur = GetComponent<Identificateur>();
        identificateur.enabled = false;
        colliderBonbon = GetComponent<BoxCollider2D>();

        // World numbers 1 to 8 each pick one world object from the game manager. The typed fields
        // only hold it on the way to monde, and any other number destroys the candy.
        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde();
        switch(mondeRattachement)
        {
            case 1:
                montagneVerte = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                monde = montagneVerte;
                break;
            case 2:
                archipelPacifique = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                monde = archipelPacifique;
                break;
            case 3:
                manoirDeBlacktruve = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                monde = manoirDeBlacktruve;
                break;
            case 4:
                desertToupouri = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                monde = desertToupouri;
                break;
            case 5:
                alpesBlanches = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                monde = alpesBlanches;
                break;
            case 6:
                boisPome = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                monde = boisPome;
                break;
            case 7:
                custinesToysFactor = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                monde = custinesToysFactor;
                break;
            case 8:
                parkisLand = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                monde = parkisLand;
                break;
            default:
                Destroy(gameObject);
                return;
        }
         
        if (monde.VerificationBonbon(idBonbon)) Destroy(gameObject);
        // A candy starting in a world at or past its maximum removes itself even if its own id was
        // never recorded.
        if (monde.NbBonbon >= ProjectDreamGeneral.GameManager().RetourneMondes.BonbonsMax()) Destroy(gameObject);
    }
}
