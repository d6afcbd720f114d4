/*
 * Trigger zone that draws a sprite at sorting order 2 while the collider named Alex stays inside
 * and resets it to 0 on exit. If no sprite is assigned, Start takes the first SpriteRenderer on
 * this object or its parents.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ChangementPriorite : MonoBehaviour
{
    private BoxCollider2D changementPriorite;
    [SerializeField] private SpriteRenderer sprite;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name == "Alex") sprite.sortingOrder = 2;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name == "Alex") sprite.sortingOrder = 0;
    }

    private void Start()
    {
        changementPriorite = GetComponent<BoxCollider2D>();
        changementPriorite.isTrigger = true;
        if (sprite == null) sprite = GetComponentInParent<SpriteRenderer>();
    }
}
