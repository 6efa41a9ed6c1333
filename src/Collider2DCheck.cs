/*
 * Tracks one collider at a time touching this trigger sensor and reports changes to callback,
 * which must implement ICollider2DCheck. Trigger events set and clear col. When delayOverlap is
 * positive, reading inCollision also polls an overlap test and raises enter and exit events to
 * match its result. Callers can also force an exit or ignore one collider for a while, for example
 * while dropping through a platform.
 */
using UnityEngine;

public class Collider2DCheck : MonoBehaviour {

    public LayerMask layerMask;
    public bool collideTriggers;
    /// <summary>
    /// Gives the minimum seconds between overlap polls in inCollision. Zero or less turns polling
    /// off.
    /// </summary>
    public float delayOverlap;

    public Behaviour callback;
    [HideInInspector]
    public Collider2D col;
    /// <summary>
    /// Records the Time.time of the last overlap call, which sets the pace for polling.
    /// </summary>
    private float tOverlap;
    private Collider2D objCollider;
    private Collider2D colIgnorado;
    private float tIgnorar;

    static RaycastHit2D hit;

    void Start() {
        objCollider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D col) {

        // A collider marked by ignoreCollision is dropped until its time runs out.
        if (col == colIgnorado && tIgnorar >= Time.time) { return; }
        if (col.isTrigger && !collideTriggers) { return; }

        // When a different collider replaces the tracked one, the old one receives onColExit
        // before the new one receives onColEnter.
        if (this.col != col && this.col != null && callback != null) {
            (callback as ICollider2DCheck).onColExit(this);
        }

        this.col = col;

        if (callback != null) {
            (callback as ICollider2DCheck).onColEnter(this);
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        // Exits of colliders other than the tracked one are ignored.
        if (col == this.col) {
            if (callback != null) {
                (callback as ICollider2DCheck).onColExit(this);
            }
            this.col = null;
        }
    }

    public bool isOverlap() {
        return overlap() != null;
    }

    public Collider2D overlap() {

        // Records the time before the null check, so even a failed call delays the next poll.
        tOverlap = Time.time;

        if (objCollider == null) {
            return null;
        }

        if (objCollider as CircleCollider2D) {
            // Only circle and box colliders are tested. The box is tested unrotated. Any other
            // shape returns null.
            return Physics2D.OverlapCircle(objCollider.bounds.center, ((CircleCollider2D)objCollider).radius, layerMask);
        }

        if (objCollider as BoxCollider2D) {
            return Physics2D.OverlapBox(objCollider.bounds.center, ((BoxCollider2D)objCollider).size, 0, layerMask);
        }

        return null;
    }

    public Collider2D raycast(Vector2 dir) {
        // Works only when this object's collider is a CircleCollider2D, because the ray length is
        // its radius.
        hit = Physics2D.Raycast(transform.position, dir, ((CircleCollider2D)objCollider).radius, layerMask);
        return hit.collider;
    }

    /// <summary>
    /// Turns an overlap result into events. A new collider goes through the normal enter path,
    /// including the ignore check. No overlap while col is set triggers an exit.
    /// </summary>
    private void workEvents(Collider2D c) {
        if (c != null && c != col) {
            OnTriggerEnter2D(c);
        } else if (c == null && col != null) {
            exitCollision();
        }
    }

    public bool inCollision {
        get {

            // For example, with delayOverlap 0.2 the overlap test runs at most about every 0.2 s,
            // however often this is read.
            if (delayOverlap > 0 && Time.time > tOverlap + delayOverlap) {
                workEvents(overlap());
            }
            
            return col != null;
        }
    }

    public bool isSameTag {
        get {
            if (col == null) {
                return false;
            }
            // Compares the touched collider's tag with this sensor's own tag, so a sensor tagged
            // water matches only water.
            return col.CompareTag(tag);
        }
    }
    
    public bool inCollisionSameTag {
        get { return inCollision && isSameTag; }
    }

    public void exitCollision() {
        if (callback != null) {
            (callback as ICollider2DCheck).onColExit(this);
        }
        col = null;
    }

    public void ignoreCollision(Collider2D ignorar, float tolerancia) {

        colIgnorado = ignorar;
        tIgnorar = Time.time + tolerancia;
    }
    
    public void ignoreAndExitCollision(float tolerancia) {
        // Reads col before exitCollision clears it, so the collider being left is the one that
        // gets ignored.
        ignoreCollision(col, tolerancia);
        exitCollision();
    }
}
