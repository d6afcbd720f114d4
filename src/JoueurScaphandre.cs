using TMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Diving suit moved by the player underwater; it takes damage, collects chests and points its
/// interaction zone the way it last moved.
/// </summary>
public class JoueurScaphandre : MonoBehaviour
{
    /// <summary>
    /// Permet la prise en mouvement du scaphandre
    /// </summary>
    bool parti;

    /// <summary>
    /// Le scaphandre ne prend pas de dégat plus d'une fois à la fois
    /// </summary>
    bool degat;

    /// <summary>
    /// les interactions sont activées en fonction de la direction du scaphandre
    /// </summary>
    int direction;

    /// <summary>
    /// vitesse spécifique au scaphandre
    /// </summary>
    float vitesse = 5.5f;

    /// <summary>
    /// déplacement calculé pour le mouvement
    /// </summary>
    float horizontal;
    float vertical;

    /// <summary>
    /// HUD instancié au démarrage
    /// </summary>
    [SerializeField]
    GameObject substitutHud;

    [SerializeField]
    GameObject menuPause;

    //Les 4 directions d'interaction du scaphandre
    [SerializeField]
    GameObject interactionGauche;

    [SerializeField]
    GameObject interactionDroite;
    [SerializeField]
    GameObject interactionHaut;
    [SerializeField]
    GameObject interactionBas;

    //animator du scaphandre
    Animator anim;

    //Affichage des coffres récupérés
    [SerializeField]
    TMP_Text coffreHUD;
    PlayerDonnees donneesAlex;

    //gestion des sons
    PlayerBibliotheque bibliotheque;

    //dialogue d'explication au démarrage
    [SerializeField]
    ProjectDreamDialogues explication;

    [SerializeField]
    ProjectDreamDialogues remonter;

    /// <summary>
    /// degat stays true for 1 s, so contact during that time costs no more hearts.
    /// </summary>
    IEnumerator PriseDegat()
    {
        //son de dégat
        bibliotheque.SonDivers(0);

        //enlève un point de coeur
        donneesAlex.PointsCoeur -= 1;
        degat = true;
        anim.SetBool("Degat", degat);

        yield return new WaitForSeconds(1f);
        degat = false;
        anim.SetBool("Degat", degat);
        yield return new WaitForSeconds(Time.deltaTime);
    }

    void Mouvement()
    {
        // Scaled by the fixed step because Mouvement runs from FixedUpdate.
        horizontal = Input.GetAxis("Horizontal") * vitesse * Time.fixedDeltaTime;
        vertical = Input.GetAxis("Vertical") * vitesse * Time.fixedDeltaTime;
        transform.Translate(horizontal, vertical, 0);

        // Direction uses keypad numbering (8 up, 2 down, 4 left, 6 right) and changes only on pure
        // axis moves; diagonals keep the last value.
        if (horizontal > 0 && vertical == 0)
        {
            direction = (int)Orientations.Droite;
        }
        else if (horizontal < 0 && vertical == 0)
        {
            direction = (int)Orientations.Gauche;
        }
        else if (horizontal == 0 && vertical > 0)
        {
            direction = (int)Orientations.Derriere;
        }
        else if (horizontal == 0 && vertical < 0)
        {
            direction = (int)Orientations.Devant;
        }
    }

    void AnimationSystem()
    {
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            anim.SetFloat("X", Input.GetAxis("Horizontal"));
            anim.SetFloat("Y", Input.GetAxis("Vertical"));
            anim.SetBool("IsMove", true);
        }
        else
        {
            anim.SetBool("IsMove", false);
        }
    }

    void MenuPause()
    {
        if (!GameObject.Find("MenuPause"))
        {
            Instantiate(menuPause);
        }
    }

    void GestionDirection()
    {
        switch (direction)
        {
            case (int)Orientations.Derriere: interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(true);
                interactionBas.SetActive(false); break;
            case (int)Orientations.Devant: interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(true); break;
            case (int)Orientations.Gauche: interactionGauche.SetActive(true);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(false); break;
            case (int)Orientations.Droite: interactionGauche.SetActive(false);
                interactionDroite.SetActive(true);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(false); break;
            // Before any move, direction is 0, so the zone below is active.
            default: interactionGauche.SetActive(false);
                interactionDroite.SetActive(false);
                interactionHaut.SetActive(false);
                interactionBas.SetActive(true); break;
        }
    }

    void AffichageCoffre()
    {
        coffreHUD.text = ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes.ToString() + "/5";
        // Five chests is the goal shown as "/5"; the count turns to the goal colour once it is
        // reached.
        if (ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes == 5)
        {
            coffreHUD.color = ProjectDreamGeneral.Hud.CouleurObjectifRempli();
        }
        else
        {
            coffreHUD.color = Color.white;
        }
    }

    /// <summary>
    /// Donnée publique qui permet de bloquer ou libérer le mouvement du scaphandre
    /// </summary>
    public bool Parti { get => parti; set => parti = value; }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().PlongeeSousMarine = true;
        anim = GetComponentInChildren<Animator>();
        yield return new WaitForSeconds(0.2f);
        Instantiate(substitutHud);

        yield return new WaitForSeconds(0.2f);
        donneesAlex = ProjectDreamGeneral.Alex().Donnees;
        bibliotheque = GameObject.Find("Alex").GetComponent<PlayerBibliotheque>();
        StartCoroutine(GestionDialogues.instance.Ouverture());

        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        GestionDialogues.instance.DemarreDialogue(explication);

        while (GestionDialogues.instance.RetourneLecture())
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        parti = true;
        ProjectDreamGeneral.ChronoActive(200);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //en cas de contact avec un ennemi, prise de dégat

        if (collision.gameObject.tag == "EnemyStrong1" && degat == false)
        {
            StartCoroutine(PriseDegat());
        }

        //en cas de contact avec un piège, prise de dégat

        if (collision.gameObject.tag == "Piege1" && degat == false)
        {
            StartCoroutine(PriseDegat());
        }

        //A la récupèration d'un coffre : son, compteur de coffres et affichage

        if (collision.gameObject.name == "Coffre")
        {
            bibliotheque.SonDivers(4);
            ProjectDreamGeneral.GameManager().RetourneMondes.ArchipelPacifique().TresorsRecuperes++;
            AffichageCoffre();
            Destroy(collision.gameObject);
        }
    }

    void Update()
    {
        //Active l'interaction dans la direction idoine
        GestionDirection();

    }

    private void FixedUpdate()
    {
        if (parti)
        {
            Mouvement();
            AnimationSystem();
        }
    }

    void OnPause()
    {
        if (parti)
        {
            MenuPause();
        }
    }
}
