/*
 * Groups a pawn's rigidbody, capsule and named Collider2DCheck sensors, so actors and states can
 * query ground, wall, water, ladder and enemy areas by field.
 */
using UnityEngine;

public class Colliders : MonoBehaviour {

    public Rigidbody2D rigb;
    public CapsuleCollider2D capsule;
    public Collider2DCheck jump;
    public Collider2DCheck wall;
    public Collider2DCheck water;
    public Collider2DCheck ice;
    public Collider2DCheck ladder;

    public Collider2DCheck mushroom;
    public Collider2DCheck door;

    [Header("Enemies")]
    public Collider2DCheck hole;
    public Collider2DCheck view;
    public Collider2DCheck awake;
}
