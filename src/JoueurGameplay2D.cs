using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// 2D player controller: horizontal movement through the legacy Input axis, jump and pause through
/// Input System messages, ground check, and contact damage.
/// </summary>
public class JoueurGameplay2D : MonoBehaviour
{
    // Variables
    #region
    [SerializeField] private float forceSaut = 10f;

    [SerializeField] private bool jouable;
    private bool toucheSol;
    private bool degat;

    [SerializeField] private float vitesse = 10f;
    private float horizontal;
    #endregion

    // Composants
    #region
    [SerializeField] private GameObject substitutHud;
    [SerializeField] private GameObject menuPause;

    // Hitbox au sol
    [SerializeField] private Transform[] detectionSol;

    // Références aux composants du joueur
    private Animator animator;
    private Rigidbody2D rb;
    #endregion

    // Effets sonores
    #region
    [SerializeField] private AudioClip sonSaut;
    #endregion

    // Liste des fonctions
    #region Code principal
    IEnumerator PriseDegat()
    {
        ProjectDreamGeneral.Alex().Bibliotheque.SonDivers(0);
        // One heart is lost per hit; degat then blocks further hits for 1 s.
        ProjectDreamGeneral.Alex().Donnees.PointsCoeur -= 1;

        degat = true;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(1f);
        degat = false;
        animator.SetBool("Degat", degat);
        yield return new WaitForSeconds(Time.deltaTime);
    }

    // Systèmes de gestion des états de l'animation
    private void AnimationSystem()
    {
        // Actif seulement si le joueur peut se mouvoir
        // Jouable affecte également l'animation
        if (Input.GetAxis("Horizontal") != 0 && jouable == true)
        {
            // Si le joueur bouge, l'animateur reçoit la direction automatiquement via le système input (un peu comme des conditions aux paliers respectifs)
            animator.SetFloat("X", Input.GetAxis("Horizontal"));

            // Active l'animation de marche
            animator.SetBool("IsMove", true);
        }
        else
        {
            // Vient arrêter l'animation de marche
            animator.SetBool("IsMove", false);
        }

        if (toucheSol == true)
        {
            animator.SetBool("Saut", false);
        }
        else
        {
            animator.SetBool("Saut", true);
        }
    }

    // Système de déplacements du joueur
    private void Mouvement()
    {
        // Récupération de l'axe horizontal auquel les flèches touches et lettres écrites sur le clavier qti répondent
        horizontal = Input.GetAxis("Horizontal") * vitesse * Time.fixedDeltaTime;

        // Addition de la vitesse du joueur à son axe horizontal
        transform.Translate(horizontal, 0, 0);
    }

    // Ouverture du menu pause
    private void MenuPause()
    {
        // GameObject.Find matches by name, so the pause prefab's instance must be named
        // "MenuPause" for this to block duplicates.
        if (!GameObject.Find("MenuPause"))
        {
            Instantiate(menuPause);
        }
    }
    #endregion

    // Propriétés
    #region 
    public bool Jouable
    {
        get { return jouable; }
        set
        {
            jouable = value;

            if (jouable == false)
            {
                animator.SetBool("IsMove", false);
            }
        }
    }

    public Animator Animator
    {
        get { return animator; }
    }
    #endregion

    #region Collisions prises du dégât en cours d'arrivée sur les ennemis
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Le joueur perd un point de vie s'il percute l'ennemi du genre 'final' dans le MiniBoss
        if (collision.gameObject.tag == "EnemyStrong1" && degat == false && jouable == true)
        {
            StartCoroutine(PriseDegat());
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        // Le joueur perd un point de vie s'il percute l'ennemi du genre 'final' dans le MiniBoss
        if (collision.gameObject.tag == "EnemyStrong1" && degat == false && jouable == true && toucheSol == false)
        {
            StartCoroutine(PriseDegat());
        }
    }
    #endregion

    // Base
    #region Unity
    IEnumerator Start()
    {
        // Récupération de l'animator du joueur
        animator = GetComponent<Animator>();

        // Récupération du rigibody 2D du joueur
        rb = GetComponent<Rigidbody2D>();

        yield return new WaitForSeconds(0.2f);

        // Activation du hud visuel
        Instantiate(substitutHud);
    }

    void FixedUpdate()
    {
        // Grounded if any collider overlaps the box between the two markers, including the
        // player's own if it lies inside.
        toucheSol = Physics2D.OverlapArea(detectionSol[0].position, detectionSol[1].position);

        if (jouable == true)
        {
            Mouvement();
        }

        AnimationSystem();
    }

    // Via New Input System
    private void OnSaut()
    {
        if (jouable == true && toucheSol == true)
        {
            animator.SetBool("Saut", true);

            ProjectDreamGeneral.EffetSonore(ProjectDreamDonnees.SONOREFRAPPE, sonSaut);

            // Application d'une force vers le haut sur le rigidbody du joueur au moment du saut
            rb.AddForce(transform.up * forceSaut * vitesse);
        }
    }

    private void OnPause()
    {
        // Pause is allowed only on the ground and when ChronoRetourneActivation reports false.
        if (jouable == true && ProjectDreamGeneral.ChronoRetourneActivation() == false && toucheSol == true)
        {
             MenuPause();
        }
    }
    #endregion
}
