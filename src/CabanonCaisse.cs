/*
 * Pushes a crate one move at a time when a layer 11 trigger hits it. OnTriggerEnter2D picks a
 * target 10 units away based on the hitting collider's name and starts DeplacementCaisse.
 * DeplacementCaisse freezes every other crate in place, then steps this body toward the target
 * each physics step until DelaisDeplacement clears clamp after 1 s, then stops the body and lets
 * the others move again. The clamp flag both ends the move and blocks a new push while one is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pushable crate. A layer 11 collider named for a direction pushes it that way for 1 s, towards
/// a point 10 units off.
/// </summary>
public class CabanonCaisse : MonoBehaviour
{   
    /// <summary>
    /// True from a push until the 1 s timer ends; a hit while it is set is ignored.
    /// </summary>
    private bool clamp;
    private Vector3 destinationDeplacement;
    [SerializeField]
    private GameObject effetFrappe;
    private Rigidbody2D body;
    /// <summary>
    /// Holds every other crate in the scene, found once in Start. These crates are held fixed
    /// during a push, so this crate stops against them instead of shoving them.
    /// </summary>
    private List<CabanonCaisse> autresCaisse;

    private IEnumerator DeplacementCaisse()
    {
        for (int i = 0; i < autresCaisse.Count; i++)
        {
            autresCaisse[i].Rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }

        StartCoroutine(DelaisDeplacement());

        while (clamp)
        {
            // Each physics step's move is capped at velocite × fixedDeltaTime, e.g. 7.5 × 0.02 =
            // 0.15 units, so the crate covers the same distance at any frame rate.
            float velociteCalculs = Mathf.Clamp(velocite, 0, velocite * Time.fixedDeltaTime);
            // At 0.15 units per step over about 50 steps in 1 s, the crate travels roughly 7.5
            // units, so the 10-unit target mostly sets the direction.
            body.MovePosition(Vector2.MoveTowards(body.position, destinationDeplacement, velociteCalculs));
            yield return new WaitForFixedUpdate();
        }

        // Zeroing both velocities and putting the body to sleep stops it from drifting after the
        // scripted move.
        body.velocity = Vector2.zero;
        body.angularVelocity = 0;
        body.Sleep();
        yield return new WaitForSeconds(Time.deltaTime * 2.0f);

        for (int i = 0; i < autresCaisse.Count; i++)
        {
            // Sets the others to rotation-only freezing, not back to whatever constraints they had
            // before the push.
            autresCaisse[i].Rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
            
    }

    private IEnumerator DelaisDeplacement()
    {
        yield return new WaitForSeconds(1.0f);
        clamp = false;
    }

    public Rigidbody2D Rigidbody
    {
        get{return body;}
    }

    private void Start()
    {
        body = GetComponent<Rigidbody2D>();
        // Every crate is found, then this one is removed from the list, so the list never holds
        // the pushed crate itself.
        autresCaisse = FindObjectsOfType<CabanonCaisse>().ToList<CabanonCaisse>();
        autresCaisse.Remove(this);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11 && !clamp)
        {
            Instantiate(effetFrappe, transform);
            clamp = true;

            switch (collision.gameObject.name)
            {
                case "FrappeHaut":
                    destinationDeplacement = new Vector3(transform.position.x, transform.position.y + 10.0f, 0.0f);
                    break;
                case "FrappeBas":
                    destinationDeplacement = new Vector3(transform.position.x, transform.position.y - 10.0f, 0.0f);
                    break;
                case "FrappeGauche":
                    destinationDeplacement = new Vector3(transform.position.x - 10.0f, transform.position.y, 0.0f);
                    break;
                case "FrappeDroite":
                    destinationDeplacement = new Vector3(transform.position.x + 10.0f, transform.position.y, 0.0f);
                    break;
            }

            StartCoroutine(DeplacementCaisse());
        }
    }

    /// <summary>
    /// Top speed in units per second, read each physics step by DeplacementCaisse.
    /// </summary>
    private float velocite = 7.5f;
}
