/*
 * Cannonball that moves each physics step toward the Destination set by CapitalBounCanon. Once it
 * sits on that point, the first trigger it overlaps is tagged PlayerBlow for 0.2 s, and then the
 * ball is destroyed.
 */
using System.Collections;
using UnityEngine;

public class CapitalBounBoulet : MonoBehaviour
{
    [SerializeField]
    private float vitesse = 7.5f;
    private Vector3 destination;
    
    [SerializeField]
    private GameObject effetExplosion;

    private Collider2D colliderBoulet;

    private void Awake()
    {
        colliderBoulet = GetComponent<Collider2D>();
    }

    private void FixedUpdate()
    {
        if (transform.position != destination)
        {
            // At 7.5 units per second and a 0.02 s step, the ball moves 0.15 units per step.
            // MoveTowards lands exactly on the target, so the equality checks become true.
            transform.position = Vector3.MoveTowards(transform.position, destination, vitesse * Time.fixedDeltaTime);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Overlaps during flight are ignored; only a trigger touched at the destination is
        // retagged.
        if (transform.position == destination)
        {
            StartCoroutine(RetablissementPotence(collision.gameObject));
        }
    }

    public IEnumerator RetablissementPotence(GameObject potence)
    {
        Instantiate(effetExplosion, transform.position, Quaternion.identity);
        potence.tag = "PlayerBlow";
        // Turning the collider off keeps later trigger steps from starting a second retag
        // coroutine.
        colliderBoulet.enabled = false;
        yield return new WaitForSeconds(0.2f);
        // The tag is reset to Untagged, whatever it was before the retag.
        potence.tag = "Untagged";
        Destroy(gameObject);
    }

    public Vector3 Destination
    {
        set => destination = value;
        get => destination;
    }
}
