/*
 * Ground enemy that patrols, turning at walls and wherever its hole check finds neither contact
 * nor overlap. For 0.5 s after its view check reports contact it moves twice as fast. Water adds
 * drag, lowers gravity and cuts horizontal speed to 60%, so an alerted speed of 4 becomes 2.4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlimeStep : Pawn, ICollider2DCheck, IStatus
{
	public GameObject alert;
	float _dir = -1;
	public bool speed
	{
		get { return _tSpeed - Time.time >= 0; }
		set { if(value) _tSpeed = Time.time + 0.5f; }
	}
	float _tSpeed;
	
	void Update() {
		if (!cols.hole.inCollision && !cols.hole.isOverlap()) {
			dir = -dir;
		}

		speed = cols.view.inCollision;

		//water
		if (cols.water.inCollisionSameTag) {
			rigb.drag = 8;
			rigb.gravityScale = 0.4f;
		} else {
			rigb.drag = 0;
			rigb.gravityScale = 1f;
		}

		Vector3 mov = cols.rigb.velocity;
		mov.x = speed ? dir * 4 : dir * 2;
			if(cols.water.inCollisionSameTag) mov.x *= 0.6f;
		alert.SetActive(speed);
		cols.rigb.velocity = mov;
	}
	
	public virtual float dir {
		get { return _dir; }
		set {
			_dir = value;
			transform.localScale = new Vector3(-dir, 1, 1);
		}
	}

	public void onColEnter(Collider2DCheck obj) {
		if (obj == cols.wall) {
			dir = -dir;
		}
	}
	
	public void onColExit(Collider2DCheck obj) {
	}
	
	public void onHit() {
		
	}
	
	public void onDie() {
		AssetsTable.instantiateCoin(transform.position,transform.parent, 2);
		Destroy(gameObject);
	}
}
