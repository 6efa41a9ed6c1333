/*
 * Shoots an instant horizontal arrow for the parent Player. Update starts the bow animation when
 * fire is held while moving or rolling out of water, and an animation event later calls fire. fire
 * raycasts along the facing direction, leaves a stuck arrow on whatever it hits, deals one hit to
 * a GetHit there, and shows a trace line for 0.05 s.
 */
using UnityEngine;

public class Bow : MonoBehaviour {

    [Header("References")]
    public GameObject objLine;
    public GameObject objArrow;
    public LayerMask solidLayer;
    
    public float distance = 5;

    Player boy;
    static RaycastHit2D hit;

    void Start() {
        boy = GetComponentInParent<Player>();
        // Both templates are detached so that positions set in fire are world positions,
        // unaffected by the player's scale flip.
        objLine.transform.parent = null;
        objLine.SetActive(false);
        objArrow.transform.parent = null;
        objArrow.SetActive(false);
    }

    bool bFire {
        get { return (boy.actor.stMove.active || boy.actor.stRoll.active) && !boy.cols.water.inCollisionSameTag; }
    }

    float dir { 
        // Multiplies the player's facing direction by the bow state's direction. The product's
        // sign decides which way the shot goes.
        get { return boy.dir * boy.actor.stBow.dir; } 
    }

    void Update() {

        // Skips input while the game is paused with zero timescale.
        if (Time.deltaTime == 0) { return; }

        if (InputManager.fireDown && bFire) {
            boy.anim.Play(ActorStates.bow);
        }
    }

    public void hideLine() {
        objLine.SetActive(false);
    }
    
    public void fire() {

        // The water check is repeated here because the shot fires later than the press, from an
        // animation event.
        if (boy.cols.water.inCollisionSameTag) {
            return;
        }

        Vector3 vec = Vector3.right * distance * dir;
        hit = Physics2D.Raycast(transform.position, Vector2.right * dir, distance, solidLayer);

        if (hit.collider != null) {

            // Shortens the shot to the hit point. For example, a wall 3 units to the left gives
            // vec = (-3,0,0).
            vec = (Vector3)hit.point - transform.position;
            // The arrow copy is parented to the hit collider, so it moves with that object.
            GameObject obj = Instantiate(objArrow, transform.position + vec, Quaternion.identity, hit.collider.transform);

            // Mirrors the arrow sprite when shooting left.
            obj.transform.localScale = new Vector3(dir, 1, 1);
            obj.SetActive(true);

            GetHit getHit = hit.collider.GetComponent<GetHit>();
            if (getHit) {
                getHit.addHit(boy, 1);
                AssetsTable.instantiateHit(hit.point, null);
            }
        }

        GameAssets.playSfx(AssetsTable.sfxArrow, 0.6f);

        objLine.transform.position = transform.position + vec * 0.5f;
        // The line is centered halfway along the shot, and its X scale is the signed length. An
        // unblocked shot with distance 5 facing left gives center -2.5 and scale -5.
        objLine.transform.localScale = new Vector3(vec.x, 1, 1);
        objLine.SetActive(true);

        // Cancels any pending hide, so rapid shots each stay visible for a full 0.05 s.
        CancelInvoke();
        Invoke("hideLine", 0.05f);
    }
}
