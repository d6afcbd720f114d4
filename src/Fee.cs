/*
 * A fairy, with id 0 to 8, that the player rescues by touching it. On Start it tints its light
 * from couleurLight, resolves the world, and removes itself if already found or if the world's
 * fairy count has reached FeesMax. A matching "Interaction" contact raises NbFees, and
 * Recuperation then flies the fairy up and out of view. When that pickup is the last fairy, the
 * player is frozen, a jingle plays, the fairy's end dialogue opens and the world is marked
 * finished. In every case the id is then recorded, the game saved and the object destroyed. Update
 * keeps the sprite facing the player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.Universal;

[RequireComponent(typeof(Identificateur))]
public class Fee : MonoBehaviour
{
    // --- VARIABLES DISPLAY ------
    // ETAT
    [SerializeField]
    bool enHauteur;

    // GESTION
    [SerializeField]
    int idFee;
    int mondeRattachement;

    /// <summary>
    /// Indexed by idFee, so it needs at least idFee + 1 entries.
    /// </summary>
    [SerializeField]
    Color[] couleurLight;

    [SerializeField] GameObject ombre;

    // COMPOSANT
    private Collider2D colliderFee;
    private Animator animator;
    private Light2D eclatFee;
    private TrailRenderer trail;

    [SerializeField]
    AudioClip feeObtenue;
    [SerializeField]
    AudioClip jingleToutesFees;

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

    // Pour la fin de jeu
    [SerializeField] 
    ProjectDreamDialogues[] toutesFees;

    /// <summary>
    /// OnTriggerEnter2D has already raised NbFees, so equality with FeesMax means this pickup is
    /// the last one. For example, with a maximum of N, the N-th pickup makes NbFees equal N. That
    /// pickup gets the freeze and jingle instead of the normal sound.
    /// </summary>
    IEnumerator Recuperation()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.TotalFees();

        if (monde.NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
        {
            // Fige le joueur
            ProjectDreamGeneral.Alex().Blocage = true;
            ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);
        }
        else
        {
            ProjectDreamGeneral.EffetSonore(0.5f, feeObtenue);
        }

        // The trail is fetched even while inactive in Start, and is turned on here for the flight.
        trail.enabled = true;

        if (monde.NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
        {
            ProjectDreamGeneral.Alex().GetComponent<PlayerBibliotheque>().Jingle(1);
        }

        Vector3 positionFinale = new Vector3(transform.position.x, transform.position.y + 15f, 0f);

        animator.SetTrigger("FeeSauvee");

        // The collider is disabled before the coroutine's first yield, so it is already off when
        // StartCoroutine returns. A second contact cannot raise NbFees again.
        ombre.SetActive(false);
        colliderFee.enabled = false;

        // The fairy rises 15 units at 20 units per second, taking about 0.75 seconds.
        while (transform.position.y < positionFinale.y)
        {
            // Déplace la fée vers le haut
            transform.position = Vector3.MoveTowards(transform.position, positionFinale, 20 * Time.deltaTime);

            // Attend un moment pour faire une vitesse plus graduelle
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // Si toutes les fees on été obtenues
        
        if (monde.NbFees == ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
        {
            // Animation
            StartCoroutine(GestionDialogues.instance.Ouverture());
            // The wait lets the dialogue interface finish opening before the dialogue starts.
            yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
                // Lance le dialogues
                GestionDialogues.instance.DemarreDialogue(toutesFees[idFee]);

            // Monde terminé
            monde.MondeTermine = true;
        }
        
        // Compte la nouvelle fee rencontré
        monde.CompteFee(idFee);

        ProjectDreamGeneral.GameManager().Sauvegarde();

        Destroy(this.gameObject);
    }

    // GESTION
    public bool RetourneEnHauteur
    {
        get { return enHauteur; }
        set { enHauteur = value; }
    }

    // GESTION
    public int RetourneID
    {
        get { return idFee; }
    }

    // COLLISION
    void OnTriggerEnter2D(Collider2D collision)
    {
        // RECUPERABLE EN ETAT NORMAL
        if (collision.gameObject.tag == "Interaction" && enHauteur == false && ProjectDreamGeneral.Alex().RetourneLayer() == 1)
        {
            monde.NbFees += 1;
            StartCoroutine(Recuperation());
        }

        // RECUPERABLE EN ETAT VOLANT
        if (collision.gameObject.tag == "Interaction" && enHauteur == true && ProjectDreamGeneral.Alex().RetourneLayer() == 4)
        {
            monde.NbFees += 1;
            StartCoroutine(Recuperation());
        }
    }

    void Start()
    {
        // Destroy takes effect at the end of the frame, so Start returns at once for an
        // out-of-range id, before couleurLight[idFee] below.
        if (idFee > 8 || idFee < 0)
        {
            Destroy(this.gameObject);
            return;
        }

        // Passing true finds the TrailRenderer even on an inactive child, since it stays off until
        // pickup.
        trail = GetComponentInChildren<TrailRenderer>(true);
        colliderFee = GetComponent<Collider2D>();
        eclatFee = GetComponentInChildren<Light2D>();
        eclatFee.color = couleurLight[idFee];

        animator = GetComponent<Animator>();
        animator.SetInteger("FeeID", idFee);

        // Raised fairies draw the sprite and shadow at sorting order 4.
        if (enHauteur == true)
        {
            GetComponent<SpriteRenderer>().sortingOrder = 4;
            ombre.GetComponent<SpriteRenderer>().sortingOrder = 4;
        }

        identificateur = GetComponent<Identificateur>();
        identificateur.enabled = false;

        // Monde
        mondeRattachement = ProjectDreamGeneral.SceneActive.RetourneAppartenanceMonde();
        switch (mondeRattachement)
        {
            // Montage Verte
            case 1:
                montagneVerte = ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte();
                monde = montagneVerte;
            break;

            // Archipel Pacifique
            case 2:
                archipelPacifique = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique();
                monde = archipelPacifique;
            break;

            // Manoir de Blacktruve
            case 3:
                manoirDeBlacktruve = ProjectDreamGeneral.GameManager().RetourneMondes.ManoirDeBlacktruve();
                monde = manoirDeBlacktruve;
            break;

            // Désert de Toupouri
            case 4:
                desertToupouri = ProjectDreamGeneral.GameManager().RetourneMondes.DesertToupouri();
                monde = desertToupouri;
            break;

            // Alpes Blanche
            case 5:
                alpesBlanches = ProjectDreamGeneral.GameManager().RetourneMondes.AlpesBlanches();
                monde = alpesBlanches;
            break;

            // Bois Pomé
            case 6:
                boisPome = ProjectDreamGeneral.GameManager().RetourneMondes.BoisPome();
                monde = boisPome;
            break;

            // Custines Toys Factor
            case 7:
                custinesToysFactor = ProjectDreamGeneral.GameManager().RetourneMondes.CustinesToysFactor();
                monde = custinesToysFactor;
            break;

             // Parkis Land
            case 8:
                parkisLand = ProjectDreamGeneral.GameManager().RetourneMondes.ParkisLand();
                monde = parkisLand;
            break;

            default:
                Destroy(this.gameObject);
                return;
        }

        // Vérification
        if (monde.VerificationFee(idFee))
        {
            Destroy(this.gameObject);
        }

        // Vérification Général
        if (monde.NbFees >= ProjectDreamGeneral.GameManager().RetourneMondes.FeesMax())
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        // Each frame, the animator gets the fairy's facing from the relative positions of the
        // fairy and the player.
        ProjectDreamGeneral.RegardSprite(transform.position, ProjectDreamGeneral.TransformAlex().position, animator);
    }
}
