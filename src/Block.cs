/*
 * Turns a platform block into a crumbling one. When the player first touches it, the sprite starts
 * to shake. One second later the body becomes dynamic and falls, and the next collision while
 * falling destroys the block.
 */
using UnityEngine;

public class Block : MonoBehaviour {

    public Rigidbody2D rigb;
    public Collider2D col;
    public SpriteRenderer block;
    /// <summary>
    /// Tracks the block's state: 0 is idle, 1 is shaking and 2 is falling.
    /// </summary>
    private int est;
    private Vector3 pos;

    void Start() {
        // Disables Update until the player touches the block, so the shake starts only on contact.
        enabled = false;
        pos = block.transform.localPosition;
    }

    void Update() {
        // Jitters the sprite around its rest position by up to 0.03125 units in any direction.
        block.transform.localPosition = pos + Random.insideUnitSphere * 0.03125f;
    }

    void OnCollisionEnter2D(Collision2D col) {
        if (est == 0 && col.collider.CompareTag("Player")) {
            est = 1;
            enabled = true;
            if (!IsInvoking()) {
                Invoke("cair", 1);
            }
        } else if (est == 2) {
            Destroy(gameObject);
        }
    }
    
    private void cair() {
        est = 2;
        enabled = false;
        // Hands the collider to its effector while the block falls.
        col.usedByEffector = true;
        rigb.bodyType = RigidbodyType2D.Dynamic;
    }
}
