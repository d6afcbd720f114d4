/*
 * A pair of teleport tiles, numbered 0 to 7, where each tile is linked to its neighbour (0↔1, 2↔3,
 * 4↔5, 6↔7). Start is a coroutine that waits briefly, then resolves the world, sets the tile's
 * alpha from its activation state and sets its colour from its pair. Only at the end does it set
 * configurationTerminee, which gates both triggers and OnAction. The first time the player touches
 * an inactive tile, it becomes active and the game saves. Touching an active tile makes
 * teleporting possible and shows "Possible" or "Impossible" depending on whether the linked tile
 * is active. OnAction then starts Teleport, which fades the audio and screen, moves the player to
 * target and changes scene.
 */
using System.Collections;
using UnityEngine;

public class DalleTeleport : MonoBehaviour
{
    /// <summary>
    /// Set when a teleport starts and never cleared here, so repeated actions cannot start Teleport
    /// twice.
    /// </summary>
    private bool clamp = false;
    private bool teleportationPossible = false;
    /// <summary>
    /// Stays false until Start has set monde, animator and sprite; until then, triggers and
    /// OnAction do nothing.
    /// </summary>
    private bool configurationTerminee = false;

    // GESTION
    [SerializeField]
    private int dalle;
    private int dalleRattachee;
    private int mondeRattachement;
    [SerializeField] string scene;
    /// <summary>
    /// World position given to the player just before ChangementDeScene.
    /// </summary>
    [SerializeField] Vector3 target;
    [SerializeField] GameObject activation;

    // COMPOSANT
    private SpriteRenderer sprite;
    private Animator animator;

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
    /// The music and ambience fades and the screen fade all start together. The 2 second wait lets
    /// the fade end before the player is moved and the scene changes.
    /// </summary>
    IEnumerator Teleport()
    {
        StartCoroutine(ProjectDreamGeneral.FermetureBGM(1.5f));

        AudioSource audioSource = GameObject.Find("Ambiance").GetComponent<AudioSource>();

        StartCoroutine(ProjectDreamGeneral.FonduBGS(1.5f));

        ProjectDreamGeneral.FonduFermantForme();

        // Attendre que l'animation de fondu se termine
        yield return new WaitForSeconds(2f);

        ProjectDreamGeneral.TransformAlex().position = target;

        ProjectDreamGeneral.ChangementDeScene(scene, ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);

        yield return new WaitForSeconds(1.25f);
    }

    /// <summary>
    /// Shows the tile at full alpha, registers it with the world, spawns the activation effect at
    /// the tile, and saves.
    /// </summary>
    private void ActivationDalle()
    {
        sprite.material.SetFloat("_Alpha", 1);

        monde.ActiveTeleport(dalle);

        Instantiate(activation, transform.position, Quaternion.identity);

        ProjectDreamGeneral.GameManager().Sauvegarde();
    }

    void OnAction()
    {
        // Every condition must hold: the player is on an active tile, no teleport is running, the
        // linked tile is active, the scene allows exits, the player is neither striking nor
        // jumping, and setup is done.
        if (teleportationPossible && !clamp && monde.VerificationTeleport(dalleRattachee) && ProjectDreamGeneral.SceneActive.DesactiveSortie == false && ProjectDreamGeneral.Alex().RetourneFrappe() == false && ProjectDreamGeneral.Alex().RetourneSaut == false && configurationTerminee == true)
        {
            clamp = true;

            StartCoroutine(Teleport());
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (configurationTerminee)
        {
            // Si nous touchons un player
            if (collision.gameObject.tag == "Player" && monde.VerificationTeleport(dalle) == false)
            {
                ActivationDalle();
                return;
            }

            if (collision.gameObject.tag == "Player" && monde.VerificationTeleport(dalle))
            {
                teleportationPossible = true;

                // The animator shows whether the linked tile, the destination, is active yet.
                if (monde.VerificationTeleport(dalleRattachee))
                {
                    animator.SetBool("Possible", true);
                }
                else
                {
                    animator.SetBool("Impossible", true);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Si nous touchons un player
        if (collision.gameObject.tag == "Player" && configurationTerminee)
        {
            // Leaving clears the permission and both animator flags, whichever was set.
            teleportationPossible = false;
            animator.SetBool("Possible", false);
            animator.SetBool("Impossible", false);
        }
    }

    IEnumerator Start()
    {
        // Attend que tous les Awake soit terminé avant de commencer le Start
        yield return new WaitForSeconds(0.05f);

        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();

        // Only 0 to 7 are valid, which gives four pairs.
        if (dalle > 7 || dalle < 0)
        {
            Destroy(this.gameObject);
            yield break;
        }

        // Even tiles link to the next one and odd tiles to the previous one; for example, 4 links
        // to 5 and 5 links to 4.
        if (dalle % 2 == 0)
        {
            dalleRattachee = dalle + 1;
        }
        else
        {
            dalleRattachee = dalle - 1;
        }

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
            yield break;
        }

        // Active tiles show at full alpha, inactive ones at 0.5.
        if (monde.VerificationTeleport(dalle))
        {
            sprite.material.SetFloat("_Alpha", 1);
        }
        else
        {
            sprite.material.SetFloat("_Alpha", 0.5f);
        }

        // GESTION COULEUR
        if (dalle == 0 || dalle == 1)
        {
            sprite.material.SetFloat("_Apparence", 0f);
        }
        else if (dalle == 2 || dalle == 3)
        {
            sprite.material.SetFloat("_Apparence", 0.25f);
        }
        else if (dalle == 4 || dalle == 5)
        {
            sprite.material.SetFloat("_Apparence", 0.50f);
        }
        else if (dalle == 6 || dalle == 7)
        {
            sprite.material.SetFloat("_Apparence", 0.75f);
        }

        configurationTerminee = true;
    }
}
