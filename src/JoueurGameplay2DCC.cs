/*
 * Drives a side-scrolling character through a CharacterController, moving only along X, and feeds
 * its state to an Animator. Each fixed step in the Jouable state calls Mouvement and then
 * Animation; the Stanby state freezes both. The saut flag links the pieces: OnSaut starts the
 * DureeSaut timer, which holds saut true for half a second. While saut is true, Mouvement lifts
 * the character and Animation shows the jump. A collision clears saut early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JoueurGameplay2DCC : MonoBehaviour
{
    [SerializeField]
    private float vitesse = 7.5f;
    [SerializeField]
    private float forceSaut = 10f;
    [SerializeField]
    private float gravite = 10f;
    [SerializeField]
    private Etat etat;
    /// <summary>
    /// Stanby makes FixedUpdate skip both movement and animation, so the character stays still and
    /// keeps its last animator state.
    /// </summary>
    public enum Etat
    {
        Stanby = 0, Jouable = 1
    }
    private bool saut;
    private Vector3 mouvement;
    private CharacterController controlleur;
    private Animator animator;
    /// <summary>
    /// Jump window: saut is true for 0.5 s of real time and then goes back to false.
    /// </summary>
    IEnumerator DureeSaut()
    {
        saut = true;
        yield return new WaitForSeconds(0.5f);
        saut = false;
    }
    #region Controlleur et animateur
    /// <summary>
    /// The vector is rebuilt from zero each step, so the vertical speed never builds up. A fall or
    /// a rise moves the same distance in every step.
    /// </summary>
    void Mouvement()
    {
        //Mouvement
        mouvement = new Vector3(Input.GetAxis("Horizontal") * vitesse * Time.fixedDeltaTime, 0.0f, 0.0f).normalized;
        // Normalizing a vector that only has an X part leaves -1, 0 or 1, so analog stick strength
        // is lost. With vitesse 7.5 and a fixed step of 0.02 s, the move is 0.15 units per step.
        mouvement = mouvement * vitesse * Time.fixedDeltaTime;

        // Gravity applies only while airborne and not jumping. With gravite 10 and a 0.02 s step,
        // y is -0.2 units per step.
        if (!controlleur.isGrounded && saut == false)
        {
            mouvement.y = mouvement.y - gravite * Time.fixedDeltaTime;
        }
        else
        {
            // When grounded and not jumping, y stays 0.
            if (saut)
            {
                mouvement.y = mouvement.y + forceSaut * Time.fixedDeltaTime;
            }
        }

        controlleur.Move(mouvement);
    }
    // Animation Character 
    void Animation()
    {
        // "X" receives the signed axis value, while "IsMove" is true for any input other than
        // zero.
        if (Input.GetAxis("Horizontal") != 0.0f)
        {
            animator.SetBool("IsMove", true);
            animator.SetFloat("X", Input.GetAxis("Horizontal"));
        }

        else
        {
            animator.SetBool("IsMove", false);
        }

        animator.SetBool("Saut", saut);
    }
    #endregion
    #region Collision du Character
    private void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.name);

        // Any collision ends the jump early, including touching a wall, and stops its timer so it
        // cannot cut a later jump short.
        StopAllCoroutines();
        saut = false;
    }
    #endregion
    private void Awake()
    {
        animator = GetComponent<Animator>();
        controlleur = GetComponent<CharacterController>();
    }
    private void FixedUpdate()
    {
        switch (etat)
        {
            case Etat.Stanby:
                break;
            case Etat.Jouable:
                Mouvement();
                Animation();
                break;
        }
    }
    /// <summary>
    /// A new jump needs ground contact and no jump already running. Without this check, pressing
    /// again mid-jump would start a second, overlapping timer.
    /// </summary>
    private void OnSaut()
    {
        if (controlleur.isGrounded == true && saut == false)
        {
            StartCoroutine(DureeSaut());
        }
    }
}
