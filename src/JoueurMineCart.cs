/*
 * Runs a rail-cart run in which the cart moves automatically and the player can speed it up, jump
 * and pause. Start is a coroutine: it rolls the cart in until x reaches 0, plays a dialogue, fades
 * out a sprite and waits for a countdown. Only then does it set parti, which turns on movement,
 * jumping, pausing and the field-of-view coroutine. Collision callbacks keep surRails up to date,
 * play the landing effect and take damage. Trigger tags end the run, either by zeroing hearts or
 * by starting the success sequence.
 */
using System.Collections;
using UnityEngine;

public class JoueurMineCart : MonoBehaviour {
    /// <summary>
    /// Shared gate for all run-time behaviour. It becomes true only after the countdown, and
    /// becomes false when hearts reach zero, on a void trigger, or at the end of Reussi.
    /// </summary>
    private bool parti = false;
    /// <summary>
    /// Set by touching and leaving objects tagged Scene3DSol. Jumping and pausing need it, and
    /// FixedUpdate uses it to choose between extra downward force and playing the rail sound.
    /// </summary>
    private bool surRails;
    private bool degat;
    [SerializeField]
    private float forceSaut = 10f;
    [SerializeField]
    private float vitesse = 3f;
    [SerializeField]
    private float gravite = 10f;
    [SerializeField]
    private float mouvementHorizontal;
    [SerializeField]
    private GameObject effetAtterrisage;
    [SerializeField]
    private GameObject substitutHud;
    [SerializeField]
    private GameObject reineDesFees;
    [SerializeField]
    private GameObject disparition;
    [SerializeField]
    private GameObject menuPause;

    private Animator animator;
    [SerializeField]
    private ParticleSystem particulesVitesse;
    private Rigidbody rb;
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip musiqueAmbiance;
    [SerializeField]
    private AudioClip sonSaut;

    private Camera cameraPrincipale;

    [SerializeField]
    private ProjectDreamDialogues explication;
    [SerializeField]
    private ProjectDreamDialogues retente;

    /// <summary>
    /// Plays a sound, removes one heart and holds the Degat animator flag for one second.
    /// OnCollisionEnter checks degat, so further enemy contacts in that second cost nothing.
    /// </summary>
    private IEnumerator PriseDegat() {
        ProjectDreamGeneral.Alex().Bibliotheque.SonDivers(0);
        ProjectDreamGeneral.Alex().Donnees.PointsCoeur -= 1;
        degat = true;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(1);
        degat = false;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(Time.deltaTime);
    }

    /// <summary>
    /// Runs for as long as parti stays true. Holding right past 0.5 widens the view by 10 degrees
    /// per second up to 70, with particles and a higher pitch. Holding left narrows it to 50. With
    /// no input it steps 0.5 per frame back toward 60.
    /// </summary>
    private IEnumerator AccelerationDecceleration() {
        while (parti) {
            while (Input.GetAxis("Horizontal") > 0.5f) {
                particulesVitesse.Play();
                audioSource.pitch = 1.2f;

                // The inner ramp runs to completion even if the key is released, and the snap to
                // exactly 70 lets the 0.5 steps below land exactly on 60: from 70 it takes 20
                // steps.
                while (cameraPrincipale.fieldOfView < 70f) {
                    cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView + 10f * Time.deltaTime;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                cameraPrincipale.fieldOfView = 70f;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            while (Input.GetAxis("Horizontal") < -0.5f) {
                particulesVitesse.Stop();
                audioSource.pitch = 0.9f;

                while (cameraPrincipale.fieldOfView > 50f) {
                    cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView - 10f * Time.deltaTime;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                cameraPrincipale.fieldOfView = 50f;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            // Starting from 70 or 50 exactly, each 0.5 step stays exact in float, so the
            // inequality test ends on 60.
            while (cameraPrincipale.fieldOfView != 60f) {
                particulesVitesse.Stop();
                audioSource.pitch = 1f;

                if (cameraPrincipale.fieldOfView < 60f) {
                    cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView + 0.5f;
                    yield return new WaitForSeconds(Time.deltaTime);
                } 
                if (cameraPrincipale.fieldOfView > 60f) {
                    cameraPrincipale.fieldOfView = cameraPrincipale.fieldOfView - 0.5f;
                    yield return new WaitForSeconds(Time.deltaTime);
                }
                yield return null;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The landing effect shows for half a second, and only once the run has started, so ground
    /// contacts during the roll-in show nothing.
    /// </summary>
    private IEnumerator Atterrisage() {
        if (parti) {
            effetAtterrisage.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            effetAtterrisage.SetActive(false);
        }
    }

    /// <summary>
    /// Marks this world's cart run as finished and saves before changing scene. parti stays true
    /// until the end, so the cart keeps moving during the fade and the scene change.
    /// </summary>
    private IEnumerator Reussi() {
        ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MineCartTermine = true;
        ProjectDreamGeneral.GameManager().Sauvegarde();
        ProjectDreamGeneral.TransformAlex().position = new Vector3(-22.5f, 40, 0);
        ProjectDreamGeneral.FonduFermantForme();
        yield return new WaitForSeconds(1.0f);

        ProjectDreamGeneral.ChangementDeScene("MontagneVerteCaverne", ProjectDreamGeneral.AnimatorAlex(), (int)Orientations.Devant);
        yield return new WaitForSeconds(1.0f);

        parti = false;
    }

    /// <summary>
    /// Spawns the disparition effect at the sprite's position, then lowers its alpha by 2 per
    /// second, so about half a second, before destroying the object.
    /// </summary>
    private IEnumerator EffacerReineDesFees() {
        SpriteRenderer spriteRdF = reineDesFees.GetComponent<SpriteRenderer>();
        Color color = new Color(1, 1, 1, 1);
        Instantiate(disparition, reineDesFees.transform.position, Quaternion.identity);

        while (spriteRdF.color.a > 0f) {
            // The compound assignment lowers the local alpha first. The last step can go below
            // zero, which ends the loop.
            color = new Color(1, 1, 1, color.a -= Time.deltaTime * 2);
            spriteRdF.color = color;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        Destroy(reineDesFees);
    }

    private void MenuPause() {
        // A new menu is instantiated only when no object named MenuPause exists, which keeps
        // repeated pause inputs from stacking menus.
        if (!GameObject.Find("MenuPause")) {
            Instantiate(menuPause);
        }
    }

    private void OnTriggerEnter(Collider other) {
        // Falling into a void trigger zeroes hearts and stops the rail sound. That also ends the
        // run, both here and through the heart check in FixedUpdate.
        if (other.gameObject.tag == "Scene3DVide") {
            audioSource.Stop();
            ProjectDreamGeneral.Alex().Donnees.PointsCoeur = 0;
            if (parti) {
                parti = false;
            }
        }
        if (other.gameObject.tag == "Finish") {
            StartCoroutine(Reussi());
        }
    }

    private void OnCollisionExit(Collision collision) {
        if (collision.gameObject.tag == "Scene3DSol") {
            surRails = false;
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "Scene3DSol") {
            StartCoroutine(Atterrisage());
            surRails = true;
        }
        // Damage is taken only outside the one-second window that PriseDegat holds open.
        if (collision.gameObject.tag == "EnemyStrong1" && !degat) {
            StartCoroutine(PriseDegat());
        }
    }

    /// <summary>
    /// Caches the components that the coroutines and physics callbacks use, and sets the animator
    /// to face along +X.
    /// </summary>
    private void Awake() {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        animator.SetFloat("X", 1);
        animator.SetFloat("Y", 0);
        cameraPrincipale = GetComponentInChildren<Camera>();
    }

    private IEnumerator Start() {
        yield return new WaitForSeconds(0.2f);
        
        Instantiate(substitutHud);

        animator.SetBool("IsMove", true);
        audioSource.Play();
        // Moves the cart at vitesse units per second with z forced to 0. For example, with vitesse
        // 3 and a start at x = -6, the roll-in takes about 2 seconds.
        while (transform.position.x < 0) {
            animator.SetBool("IsMove", true);
            transform.position = new Vector3(transform.position.x + vitesse * Time.deltaTime, transform.position.y, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }

        audioSource.Stop();
        StartCoroutine(GestionDialogues.instance.Ouverture());
        yield return new WaitForSeconds(ProjectDreamDonnees.TEMPSOUVERTUREINTERFACE);
        // Plays the explanation on a first attempt and the retry dialogue once the run is already
        // marked finished.
        if (!ProjectDreamGeneral.GameManager().RetourneMondes.MontagneVerte().MineCartTermine) {
            GestionDialogues.instance.DemarreDialogue(explication);
        } else {
            GestionDialogues.instance.DemarreDialogue(retente);
        }
        // Waits one frame before polling whether the dialogue is still being read.
        yield return null;
        while (GestionDialogues.instance.RetourneLecture()) {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        StartCoroutine(EffacerReineDesFees());

        // Starts the shared countdown and waits every frame until it reports that it has ended.
        ProjectDreamGeneral.CompteARebour();
        while (!ProjectDreamGeneral.VerificationFinCompteARebour()) {
            yield return null;
        }

        // Switches the ambient music on the AudioSource of the object named GeneralScene, so that
        // object must exist.
        AudioSource audioManager = GameObject.Find("GeneralScene").GetComponent<AudioSource>();
        audioManager.clip = musiqueAmbiance;
        audioManager.Play();
        
        animator.SetBool("IsMove", false);
        // Set before starting the coroutine, because AccelerationDecceleration's outer loop exits
        // at once while parti is false.
        parti = true;
        animator.SetBool("IsMove", true);

        StartCoroutine(AccelerationDecceleration());
    }

    private void OnSaut() {
        // A single upward force is applied only when on the ground and running. The rail sound
        // stops, and FixedUpdate restarts it after landing.
        if (surRails && parti) {
            ProjectDreamGeneral.EffetSonore(0.5f, sonSaut);
            rb.AddForce(transform.up * forceSaut);
            audioSource.Stop();
        }
    }

    private void OnPause() {
        if (parti && surRails) {
            MenuPause();
        }
    }

    private void FixedUpdate() {
        if (parti) {
            // Adds a step each physics tick by moving the transform directly. For example, with
            // vitesse 3 and fixedDeltaTime 0.02 the base is 0.06. Input is clamped to the range
            // 0.05 to 0.3, so no input or full left gives 0.11 and full right gives 0.36. The cart
            // therefore never stops or reverses.
            mouvementHorizontal = vitesse * Time.fixedDeltaTime + Mathf.Clamp(Input.GetAxis("Horizontal"), 0.05f, 0.3f);
            transform.position += new Vector3(mouvementHorizontal, 0, 0);
            if (!surRails) {
                // While airborne, the extra downward force is added on top of the Rigidbody's own
                // physics.
                rb.AddForce(-transform.up * gravite);
                audioSource.Stop();
            } 
            if (surRails) {
                if (!audioSource.isPlaying) {
                    audioSource.Play();
                }
            }
            // Any source of zero hearts, whether damage, a void trigger or the timer, stops the
            // run here.
            if (ProjectDreamGeneral.Alex().Donnees.PointsCoeur <= 0 ) {
                audioSource.Stop();
                parti = false;
            }
        }
    }
}
