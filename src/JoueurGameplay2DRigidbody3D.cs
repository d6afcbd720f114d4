/*
 * Moves a 3D Rigidbody character sideways by translation and handles jumping, landing, damage and
 * the pause menu. Ground contact comes from collisions with objects tagged "Scene3DSol". That
 * contact allows a jump and decides whether extra downward force is added in FixedUpdate. Touching
 * an "EnemyStrong1" object costs one heart through PriseDegat, which gives one second of immunity
 * through the degat flag. Animation runs in Update and physics runs in FixedUpdate; both only work
 * while jouable is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class JoueurGameplay2DRigidbody3D : MonoBehaviour
{
    [SerializeField]
    private float forceSaut = 10f;
    [SerializeField]
    private float vitesse = 7.5f;
    [SerializeField]
    private float gravite = 10f;
    [SerializeField]
    private bool jouable;
    private bool toucheSol;
    private float horizontal;
    private float vertical;
    private Animator animator;
    private Rigidbody rb;
    [SerializeField]
    private GameObject menuPause;
    [SerializeField]
    private AudioClip sonSaut;
    private bool degat;
    /// <summary>
    /// Each call plays sound 0, takes one heart from the shared data and sets "Degat" for one
    /// second. During that second, OnCollisionEnter starts no new call, so touching the enemy again
    /// costs nothing.
    /// </summary>
    IEnumerator PriseDegat()
    {
        ProjectDreamGeneral.Alex().Bibliotheque.SonDivers(0);
        ProjectDreamGeneral.Alex().Donnees.PointsCoeur -= 1;
        degat = true;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(1f);
        degat = false;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(Time.deltaTime);

    }
    void AnimationSystem()
    {
        if (Input.GetAxis("Horizontal") != 0.0f)
        {
            animator.SetFloat("X", Input.GetAxis("Horizontal"));
            animator.SetBool("IsMove", true);
            return;
        }

        animator.SetBool("IsMove", false);
    }
    /// <summary>
    /// The translation is in the object's own axes and skips the physics forces. Full input with
    /// vitesse 7.5 and a 0.02 s step moves 0.15 units per fixed step.
    /// </summary>
    void Mouvement()
    {
        horizontal = Input.GetAxis("Horizontal") * vitesse * Time.fixedDeltaTime;
        transform.Translate(horizontal, vertical, 0.0f);
    }
    /// <summary>
    /// The prefab is only created when no object named "MenuPause" exists in the scene.
    /// </summary>
    void MenuPause()
    {
        if (!GameObject.Find("MenuPause"))
        {
            Instantiate(menuPause);
        }
    }
    /// <summary>
    /// Leaving any ground-tagged object marks the character as airborne.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if(collision.gameObject.tag == "Scene3DSol")
        {
             toucheSol = false;
        }
      
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Scene3DSol")
        {
            toucheSol = true;
            // Landing clears the jump animation that OnSaut set.
            animator.SetBool("Saut",false);
        }

        if(collision.gameObject.tag == "EnemyStrong1")
        {
            if(degat == false)
            {
                StartCoroutine(PriseDegat());
            }

        }
    }
    private void Awake()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
    }
    private void Update()
    {
        if (jouable)
        {
            AnimationSystem();
        }
    }
    private void FixedUpdate()
    {
        if (jouable)
        {
            Mouvement();
            if (toucheSol == false)
            {
                // Extra gravite force is added only while airborne, on top of the Rigidbody's own
                // gravity.
                rb.AddForce(-transform.up * gravite);
            }
        }
    }
    #region Gestion du système d'entré
    /// <summary>
    /// A jump needs both control and ground contact. The upward force uses AddForce's default mode
    /// and is applied once per press.
    /// </summary>
    void OnSaut()
    {
        if (jouable == true && toucheSol == true)
        {
            animator.SetBool("Saut", true);
            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonSaut);
            rb.AddForce(transform.up * forceSaut);
        }
    }
    void OnPause()
    {
        if (jouable)
        {
            MenuPause();
        }
    }
    #endregion

}
