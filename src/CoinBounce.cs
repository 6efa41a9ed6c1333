/*
 * Launches a coin upward with a random sideways push and enables its collider after half a second.
 * While its water check reports contact, the coin sinks slowly, and it spawns a short-lived splash
 * where it enters water.
 */
using UnityEngine;

public class CoinBounce : MonoBehaviour, ICollider2DCheck
{
	public Rigidbody2D rigb;
	public Collider2D col;
	public Collider2DCheck water;
	
	static RaycastHit2D hit;

	void Start() {
		if (rigb) {
			rigb.velocity = new Vector2(1.2f * Random.Range(-1f, 1f), Random.Range(8f, 10f));
		}
		// Until active runs, the collider stays off, so nothing touches the coin in its first 0.5
		// s.
		Invoke("active", 0.5f);
	}

	void FixedUpdate() {
		if (water == null) {
			return;
		}
		if (water.inCollisionSameTag) {
			rigb.drag = 8;
			rigb.gravityScale = 0.4f;
		} else {
			rigb.drag = 0;
			rigb.gravityScale = 1f;
		}
	}

	void active() {
		col.enabled = true;
	}

	public void onColEnter(Collider2DCheck obj) {
		if(obj == water && water.isSameTag){
			// Casts downward from one unit above the water check to find the surface point for the
			// splash.
			hit = Physics2D.Raycast(water.transform.position + Vector3.up, Vector3.down, 2, water.layerMask);
			GameObject splash = AssetsTable.instantiateSplash(hit.point, null);
			splash.SetActive(true);
			Destroy(splash, 0.8f);
		}
	}
	
	public void onColExit(Collider2DCheck obj) {
	}
}
