/*
 * Forms the base for Player and Bat, holding their status, collider set and actor state. rigb and
 * anim are shortcuts into those.
 */
using UnityEngine;

public class Pawn : MonoBehaviour {
    
    [Header("Pawn")]
    public Status status;
    public Colliders cols;
    public Actor actor;

    public Rigidbody2D rigb { get { return cols.rigb; } }
    public Animator anim { get { return actor.anim; } }
}
