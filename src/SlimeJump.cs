/*
 * Enemy that hangs on the roof until a ray toward its wake check first hits the player, then hops
 * along the ground. Each Update refreshes a half-second alert window from the view check, applies
 * water drag and buoyancy toward the last splash height, and jumps once its timer expires while in
 * water or over ground. A calm jump turns it around when the hole check has no overlap and picks a
 * random direction otherwise. On death it drops coins and destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlimeJump : Pawn, ICollider2DCheck, IStatus
{
	public bool onRoof;
	public GameObject alert;
	public SpriteAnim prefSplash;
	const float delayJump = 1.0f;
	float _dir = -1;
	static RaycastHit2D hit;
	/// <summary>
	/// Assigning v schedules the next jump 0.4 s plus a random 0 to v seconds ahead: an alerted
	/// slime jumps after 0.4 to 0.6 s, a calm one after 0.4 to 1.4 s.
	/// </summary>
	public float tJump
	{
		get { return _tJump - Time.time; }
		set { _tJump = Time.time + 0.4f + Random.value * value; }
	}
	float _tJump;
	/// <summary>
	/// True for 0.5 s after the last true assignment; assigning false leaves the window running.
	/// </summary>
	public bool speed
	{
		get { return _tSpeed - Time.time >= 0; }
		set { if(value) _tSpeed = Time.time + 0.5f; }
	}
	float _tSpeed;

	void Start() {
		tJump = delayJump;
	}
	
	/// <summary>
	/// Static, so every SlimeJump shares this buffer; it is filled and used within a single Update
	/// or awake call.
	/// </summary>
	static Vector3 mov;
	Vector3 pWater;
	void Update() {
		if (onRoof) {
			awake();
			return;
		}
		mov = cols.rigb.velocity;
		speed = cols.view.inCollision;
		//water
		if (cols.water.inCollisionSameTag) {
			rigb.drag = 8;
			rigb.gravityScale = 0.4f;
			// The pull grows with depth below pWater; 0.5 units down gives a force of 150.
			rigb.AddForce(Vector2.up * (pWater.y - transform.position.y) * 300f);
		} else {
			rigb.drag = 0;
			rigb.gravityScale = 1f;
		}
		
		//jump
		if (tJump <= 0) {
			if (cols.water.inCollisionSameTag || cols.jump.isOverlap()) {
				tJump = speed ? 0.2f : delayJump;
				mov.y = 9;
				if(!speed) {
					if(!cols.hole.isOverlap()) {
						dir = -dir;
					}
					else {
						dir = Random.value > 0.5f ? 1f : -1f;
					}
				}
			}
		}
		if (cols.jump.inCollision) {
			// While the jump check is in contact, x is frozen and horizontal speed is zeroed;
			// otherwise the slime walks at dir, doubled when alerted.
			rigb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
			mov.x = 0;
		} else {
			rigb.constraints = RigidbodyConstraints2D.FreezeRotation;
			mov.x = speed ? dir * 2 : dir;
		}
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

	void splash() {
		SpriteAnim splash = Instantiate(prefSplash, pWater, Quaternion.identity);
		splash.gameObject.SetActive(true);
		Destroy(splash.gameObject, 0.8f);
	}

	void awake() {
		if(!onRoof) return;
		if (cols.awake.inCollision) {
			mov = cols.awake.col.transform.position + Vector3.up * 0.2f - transform.position;
			// Trigger hits are enabled for this ray only, and afterwards the global setting is
			// left false.
			Physics2D.queriesHitTriggers = true;
			hit = Physics2D.Raycast(transform.position, mov, mov.magnitude, cols.awake.layerMask);
			Physics2D.queriesHitTriggers = false;
			if (hit.collider != null && hit.collider.CompareTag("Player")) {
				onRoof = false;
				cols.awake.gameObject.SetActive(false);
				cols.view.gameObject.SetActive(true);
				rigb.gravityScale = 1f;
				status.render.flipY = false;
				status.render.transform.localPosition = Vector3.zero;
				dir = mov.x > 0 ? 1 : -1;
			}
		}
	}

	public void onColEnter(Collider2DCheck obj) {
		if (obj == cols.wall) {
			dir = -dir;
		}
		else if(obj == cols.water && cols.water.isSameTag){
			hit = Physics2D.Raycast(cols.water.transform.position + Vector3.up, Vector3.down, 2, cols.water.layerMask);
			// pWater keeps this surface point for the splash position and as the buoyancy target.
			pWater = hit.point;
			splash();
		}
	}
	
	public void onColExit(Collider2DCheck obj) {
	}
	
	public void onHit() {
		
	}
	
	public void onDie() {
		AssetsTable.instantiateCoin(transform.position,transform.parent, 3);
		Destroy(gameObject);
	}
}
