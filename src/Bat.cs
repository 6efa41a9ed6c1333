/*
 * Drives an enemy that stays asleep until the player enters its awake sensor, then chases the
 * player by pushing its rigidbody toward them. The awake sensor switches off and the view and
 * water sensors switch on. The view sensor sets a short burst of extra speed and shows the alert.
 * Water removes contact damage and caps speed at 3. On death it drops three coins.
 */
using UnityEngine;

public class Bat : Pawn, ICollider2DCheck, IStatus {

	public GameObject alert;
	public SpriteAnim sAnim;
	public SetHit setHit;

	private float tTarget;
	private Transform target;

	public AnimationCurve animMov;

	private Vector2 mov;

	/// <summary>
	/// Holds the Time.time until which the speed boost lasts.
	/// </summary>
	private float _tSpeed;
	public bool speed {
		get { return _tSpeed - Time.time >= 0; }
		// Setting true moves the deadline 0.5 s ahead. Setting false does nothing, so a boost runs
		// out on its own.
		set { if (value) { _tSpeed = Time.time + 0.5f; } }
	}

	private float velMax {
		get {
			if (cols.water.inCollisionSameTag) {
				return 3;
			}
			// The curve is sampled at a tenth of the seconds since the player was spotted. For
			// example, 5 s in reads the curve at 0.5, and the result is scaled by 4 while boosted
			// or by 3 otherwise.
			return animMov.Evaluate((Time.time - tTarget) / 10) * (speed ? 4 : 3);
		}
	}

	void FixedUpdate () {

		// Until onColEnter sets a target, the bat does not move.
		if (target == null) { return; }

		if (cols.water.inCollisionSameTag) {
			alert.SetActive(false);
			setHit.dano = 0;
		} else {
			setHit.dano = 1;
			speed = cols.view.inCollision;
			alert.SetActive(speed);
		}

		mov.Set(target.position.x - transform.position.x, target.position.y - transform.position.y);
		mov.Normalize();
		// A constant force of 6 points toward the target. The velocity is then clamped so that
		// acceleration cannot exceed velMax.
		rigb.AddForce(mov * 6);

		mov = rigb.velocity;
		if (mov.magnitude > velMax) {
			rigb.velocity = mov.normalized * velMax;
		}
	}
	
	#region INTERFACES

	public void onColEnter(Collider2DCheck obj) {

		// Only the awake sensor meeting the Player tag wakes the bat. Other sensors reporting here
		// are ignored.
		if (obj == cols.awake && obj.col.CompareTag("Player")) {

			enabled = true;
			// Starts the clock that velMax uses to read the speed curve.
			tTarget = Time.time;
			target = obj.col.transform;

			sAnim.enabled = true;
			cols.awake.gameObject.SetActive(false);
			cols.view.gameObject.SetActive(true);
			cols.water.gameObject.SetActive(true);

			GameAssets.playSfx(AssetsTable.sfxBat, 0.3f);
		}
	}

	public void onColExit(Collider2DCheck obj) { }

	public void onHit() { }

	public void onDie() {
		AssetsTable.instantiateCoin(transform.position, transform.parent, 3);
        Destroy(gameObject);
	}

	#endregion //INTERFACES
}
