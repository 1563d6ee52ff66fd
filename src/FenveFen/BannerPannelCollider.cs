/*
 * Sizes this object's BoxCollider2D to cover the ad banner in world space. It moves the object to
 * the banner's anchor point on screen and shifts the box inward from that edge.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace FenveFen
{
[RequireComponent(typeof(BoxCollider2D))]
public class BannerPannelCollider : BannerListener
{
	private BoxCollider2D collider2d;
	private Transform tr;

	public float margin = 0.2f;

	private void Awake()
	{
		collider2d = GetComponent<BoxCollider2D>();
		tr = transform;
	}

	protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
	{
		if (null != ManagerGoogle.Instance && null != collider2d) {
			Vector2 size = Vector2.zero;
			Vector2 offset = Vector2.zero;

			Camera cam = Camera.main;
			if (cam == null) {
				cam = FindObjectOfType<Camera> ();
			}
			if (null != cam) {
				// Both sizes are taken as the difference of two converted points, so the camera's
				// own position cancels out.
				Vector2 pos = cam.ScreenToWorldPoint (sz);
				Vector2 zero = cam.ScreenToWorldPoint (Vector2.zero);

				size = pos - zero;

				offset = new Vector2 (Screen.width * anchor.x, Screen.height * anchor.y);
				offset = cam.ScreenToWorldPoint (offset);
			}

			Vector2 half = size * 0.5f;

			// Both sides grow by height × margin: a 6×1 box with margin 0.2 becomes 6.2×1.2.
			size.x += size.y * margin;
			size.y += size.y * margin;

			collider2d.size = size;

			// Example: bottom-centre anchor (0.5,0) becomes (-1,0), giving offset (0, half
			// height), so the box rises from the bottom edge; a top anchor gives y = -2 and the
			// box hangs downward.
			anchor *= -2;

			half.x *= (anchor.x + 1);
			half.y *= (anchor.y + 1);

			collider2d.offset = half;
			tr.position = offset;
		}
	}

}

}
