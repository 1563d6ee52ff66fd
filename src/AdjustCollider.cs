/*
 * Sizes the BoxCollider2D to the sprite's bounds and recenters it on the object's origin.
 */
using UnityEngine;

public class AdjustCollider : MonoBehaviour
{
    public void adjustColliderSize()
    {
        var sSize = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size;
        gameObject.GetComponent<BoxCollider2D>().size = sSize;
        gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
    }
}
