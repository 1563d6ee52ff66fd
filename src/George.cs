/*
 * Pairs each of the first two renderers with the matching-index skin sprite.
 */
using UnityEngine;

public class George : MonoBehaviour {

    public SpriteRenderer[] skinsElements;
    public Sprite[] skins;

    public void BadSkin() {
        // Each array needs at least two entries, else indexing throws.
        skinsElements[0].sprite = skins[0];
        skinsElements[1].sprite = skins[1];
    }

}
