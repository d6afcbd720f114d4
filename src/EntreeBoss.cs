/*
 * A boss door that is shown open, closed or as beaten depending on the world's saved state. On
 * Start it resolves the world. A beaten boss disables the animator and swaps the _Tete texture. An
 * already open door removes the effects, triggers "Fini" and activates versLeBoss. Once the world
 * is finished, the first trigger entry runs OuverturePorte. That coroutine freezes the player and
 * moves the camera to the energy, then plays Apparition and Invocation, waiting each time for
 * partie1 and then partie2 to turn true. It then moves the camera to the door and back to the
 * player, opens the way and unfreezes the player. The three public methods play the fairy trigger
 * and the magic sounds.
 */
using System.Collections;
using UnityEngine;

public class EntreeBoss : MonoBehaviour
{
    /// <summary>
    /// The coroutine polls these flags, but nothing in this class sets them. If no outside source
    /// sets them to true, the sequence waits forever with the player frozen.
    /// </summary>
    [SerializeField] bool partie1;
    [SerializeField] bool partie2;

    // GESTION
    private int mondeRattachement;
    private bool ouvertureLancee;

    [SerializeField] GameObject versLeBoss;
    [SerializeField] GameObject groupeEffet;
    [SerializeField] Transform energie;
    [SerializeField] Transform porte;

    // COMPOSANT
    private Animator animator;
    [SerializeField] SpriteRenderer spriteRenderer;
    [SerializeField] Texture spritePorteBossVaincu;

    private AudioSource audioSource;
    [SerializeField] AudioClip tirMagie;
    [SerializeField] AudioClip explosionMagie;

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
    /// Because the player stays blocked until the last step, every wait inside must finish.
    /// </summary>
    IEnumerator OuverturePorte()
    {
        // Attend une frame que tout les composant se charge
        yield return null;

        // Bloque le joueur
        ProjectDreamGeneral.Alex().Blocage = true;

        ProjectDreamGeneral.AnimatorAlex().SetBool("IsMove", false);

        // Déplace la caméra
        ProjectDreamGeneral.CameraChangerCible((ProjectDreamGeneral.CameraMemoireVitesse()), energie);

        yield return new WaitForSeconds(1f);

        animator.SetTrigger("Apparition");

        // Attend la fonction du premier waiting dans l'animator
        while (!partie1)
        {
            yield return null;
        }

        animator.SetTrigger("Invocation");

        // Attend la fonction du second waiting dans l'animator
        while (!partie2)
        {
            yield return null;
        }

        // Déplace la caméra
        ProjectDreamGeneral.CameraChangerCible((ProjectDreamGeneral.CameraMemoireVitesse()), porte);

        yield return new WaitForSeconds(2f);

        // The effects group is removed only after the camera has stayed on the door for 2 seconds.
        Destroy(groupeEffet);

        ProjectDreamGeneral.CameraChangerCible((ProjectDreamGeneral.CameraMemoireVitesse()), ProjectDreamGeneral.TransformAlex());

        // Control is only handed back once the camera has returned to within 0.1 of the player.
        while (ProjectDreamGeneral.Distance(Camera.main.transform, ProjectDreamGeneral.TransformAlex(), 0.1f) == false)
        {
            yield return null;
        }

        // The way to the boss opens before the world flag is set and before the player is freed.
        versLeBoss.SetActive(true);

        // Porte du boss ouverte
        monde.BossPorteOuverte = true;

        // Débloque le joueur
        ProjectDreamGeneral.Alex().Blocage = false;
    }

    public void FeeEnvol()
    {
        animator.SetTrigger("FeeEnvol");
    }

    /// <summary>
    /// Each sound method swaps the clip on the single AudioSource, so a new call cuts off any sound
    /// still playing.
    /// </summary>
    public void MagieTir()
    {
        audioSource.clip = tirMagie;
        audioSource.Play();
    }

    public void MagieExplosition()
    {
        audioSource.clip = explosionMagie;
        audioSource.Play();
    }


    void Start()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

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

        // A beaten boss stops the animator and shows the beaten texture on the door.
        if (monde.BossVaincu)
        {
            animator.enabled = false;
            spriteRenderer.material.SetTexture("_Tete", spritePorteBossVaincu);
        }

        // This check is independent of the one above, so both can apply. It removes the effects
        // and activates versLeBoss without replaying the opening.
        if (monde.BossPorteOuverte)
        {
            Destroy(groupeEffet);
            animator.SetTrigger("Fini");
            versLeBoss.SetActive(true);
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any collider entering starts the sequence, once: BossPorteOuverte is only set at the end
        // of the coroutine, so ouvertureLancee keeps a second contact during it from starting it
        // again.
        if (!monde.BossPorteOuverte && monde.MondeTermine == true && !ouvertureLancee)
        {
            ouvertureLancee = true;
            StartCoroutine(OuverturePorte());
        }
    }
}
