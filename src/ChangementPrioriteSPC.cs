/*
 * Same sorting swap as ChangementPriorite, but between 6 while Alex is inside and 4 otherwise. The
 * sprite is always looked up on this object or its parents.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ChangementPrioriteSPC : MonoBehaviour
{
    private BoxCollider2D changementPriorite;
    private SpriteRenderer sprite;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "Alex") sprite.sortingOrder = 6;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Alex") sprite.sortingOrder = 4;
    }

    private void Start()
    {
        changementPriorite = GetComponent<BoxCollider2D>();
        changementPriorite.isTrigger = true;
        sprite = GetComponentInParent<SpriteRenderer>();
    }
}
