/*
 * A per-world collectable, with id 0 to 3, that the player picks up by touching it. On Start it
 * finds the world that the active scene belongs to and tells the animator which world it is in. It
 * is shown at full or faded alpha depending on whether that world's collectable quest has started.
 * It removes itself if its id is already recorded or the world's count has reached the maximum. A
 * pickup only counts when an "Interaction" collider enters while it is collectable and the
 * player's layer matches its height. The pickup then raises the world count, and Recuperation
 * spawns the obtained effect, records the id, saves and destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(Identificateur))]
public class CollectableLocal : MonoBehaviour
{
    // --- VARIABLES DISPLAY ------
    [SerializeField] bool enHauteur;

    /// <summary>
    /// Stays false until QueteLancee runs; while false, OnTriggerEnter2D ignores every contact.
    /// </summary>
    [SerializeField] bool recuperable = false;

    /// <summary>
    /// Only 0 to 3 are accepted; Start destroys the object for any other value.
    /// </summary>
    [SerializeField] private int idCollectableLocal;
    private int mondeRattachement;

    [SerializeField] private GameObject collectableLocalObtenu;
    [SerializeField] private GameObject ombre;

    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private SpriteRenderer ombreSprite;

    // COMPOSANT
    private Collider2D collision;
    private Animator animator;
    private Identificateur identificateur;

    // Monde
    private ConstructeurMondes monde;
    MontagneVerte montagneVerte;
    ArchipelPacifique archipelPacifique;
    ManoirDeBlacktruve manoirDeBlacktruve;
    DesertToupouri desertToupouri;
    AlpesBlanches alpesBlanches;
    BoisPome boisPome;
    CustinesToysFactor custinesToysFactor;
    ParkisLand parkisLand;

    /// <summary>
    /// The caller has already raised NbCollectablesLocaux. Here the obtained prefab is spawned, the
    /// id is recorded with the world, and only then is the game saved, so the save holds the record
    /// before the object goes.
    /// </summary>
    void Recuperation()
    {
        Instantiate(collectableLocalObtenu);

        monde.CompteCollectableLocal(idCollectableLocal);

        ProjectDreamGeneral.GameManager().Sauvegarde();

        Destroy(gameObject);
    }

    /// <summary>
    /// Removing the "CollectableLocal" tag and fading the sprite to 0.35 alpha marks it as present
    /// but not yet obtainable.
    /// </summary>
    void QueteNonLancee()
    {
        gameObject.tag = "Untagged";
        recuperable = false;
        sprite.color = new Color(1f, 1f, 1f, 0.35f);
    }

    /// <summary>
    /// Public, so it can also be called from outside once the quest starts; it restores the tag,
    /// full alpha and recuperable.
    /// </summary>
    public void QueteLancee()
    {
        gameObject.tag = "CollectableLocal";
        recuperable = true;
        sprite.color = new Color(1f, 1f, 1f, 1f);
    }

    // GESTION
    public bool RetourneEnHauteur
    {
        get { return enHauteur; }
    }

    // GESTION
    public int RetourneID
    {
        get { return idCollectableLocal; }
    }

    public Animator Animator
    {
        get { return animator; }
    }

    // COLLISION
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Both branches need the same tag and differ only in height: ground pieces need player
        // layer 1, raised pieces (enHauteur) need layer 4.
        if (recuperable)
        {
            // RECUPERABLE EN ETAT NORMAL
            if (collision.gameObject.tag == "Interaction" && enHauteur == false && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
            {
                // The counter is raised here, apart from the per-id record made in Recuperation by
                // CompteCollectableLocal.
                monde.NbCollectablesLocaux += 1;
                Recuperation();
            }

            // RECUPERABLE EN ETAT VOLANT
            if (collision.gameObject.tag == "Interaction" && enHauteur == true && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
            {
                monde.NbCollectablesLocaux += 1;
                Recuperation();
            }
        }
    }

    void Start()
    {
        // Destroy takes effect at the end of the frame, so Start returns at once for an
        // out-of-range id.
        if (idCollectableLocal > 3 || idCollectableLocal < 0)
        {
            Destroy(this.gameObject);
            return;
        }

        animator = GetComponentInChildren<Animator>();
        collision = GetComponentInChildren<Collider2D>();

        // Raised pieces draw the sprite and its shadow at sorting order 4.
        if (enHauteur == true)
        {
            sprite.sortingOrder = 4;

            ombreSprite.sortingOrder = 4;
        }

        identificateur = GetComponent<Identificateur>();
        identificateur.enabled = false;

        // Monde
        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde();
        // MondeAppartenance does not always equal the world number. Worlds 1 to 3 pass 1 to 3,
        // while worlds 4 to 8 pass 5 to 9; for example, world 6 sends 7. Only worlds 2 and 5 also
        // pass CollectableID.
        switch (mondeRattachement)
        {
            // Montage Verte
            case 1:
                montagneVerte = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                animator.SetInteger("MondeAppartenance", 1);
                monde = montagneVerte;
            break;

            // Archipel Pacifique
            case 2:
                archipelPacifique = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                animator.SetInteger("MondeAppartenance", 2);
                animator.SetFloat("CollectableID", idCollectableLocal);
                monde = archipelPacifique;
            break;

            // Manoir de Blacktruve
            case 3:
                manoirDeBlacktruve = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                animator.SetInteger("MondeAppartenance", 3);
                monde = manoirDeBlacktruve;
            break;

            // Désert de Toupouri
            case 4:
                desertToupouri = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                animator.SetInteger("MondeAppartenance", 5);
                monde = desertToupouri;
            break;

            // Alpes Blanche
            case 5:
                alpesBlanches = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                animator.SetInteger("MondeAppartenance", 6);
                animator.SetFloat("CollectableID", idCollectableLocal);
                monde = alpesBlanches;
            break;

            // Bois Pomé
            case 6:
                boisPome = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                animator.SetInteger("MondeAppartenance", 7);
                monde = boisPome;
            break;

            // Custines Toys Factor
            case 7:
                custinesToysFactor = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                animator.SetInteger("MondeAppartenance", 8);
                monde = custinesToysFactor;
            break;

             // Parkis Land
            case 8:
                parkisLand = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                animator.SetInteger("MondeAppartenance", 9);
                monde = parkisLand;
            break;

            // An unknown world destroys the object, and Start returns, since monde stays null.
            default:
                Destroy(this.gameObject);
                return;
        }

        // The quest flag decides between the faded, untagged look and the obtainable one.
        if (monde.QueteCollectablesLocaux == false)
        {
            QueteNonLancee();
        }
        else
        {
            QueteLancee();
        }

        // Vérification
        if (monde.VerificationCollectableLocal(idCollectableLocal))
        {
            Destroy(this.gameObject);
        }

        // Vérification Général
        if (monde.NbCollectablesLocaux >= ProjectDreamGeneral.GameManager().RetourneMondes.CollectablesLocauxMax())
        {
            Destroy(this.gameObject);
        }
    }
}
