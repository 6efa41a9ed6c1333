/*
 * Callback contract for enter and exit notifications that carry a Collider2DCheck.
 */
using UnityEngine;

public interface ICollider2DCheck {
	void onColEnter (Collider2DCheck obj);
	void onColExit (Collider2DCheck obj);
}
