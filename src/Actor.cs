/*
 * Wires an actor's animator state behaviours to it. On Awake, each State on the animator gets this
 * actor through Init, and states then reach the pawn's colliders, rigidbody and position through
 * the shortcut properties below.
 */
using UnityEngine;

public class Actor : MonoBehaviour {
    public Pawn pawn;

    public Animator anim;

    [HideInInspector]
    public State state;
    [HideInInspector]
    public StateMove stMove;
    [HideInInspector]
    public StateBow stBow;
    [HideInInspector]
    public StateRoll stRoll;
    [HideInInspector]
    public StateClimb stClimb;

    public Colliders cols {
        get {
            return pawn.cols;
        }
    }

    public Rigidbody2D rigb {
        get {
            return pawn.cols.rigb;
        }
    }

    public Vector3 pos {
        get {
            return pawn.transform.position;
        }
    }

    public virtual void Awake() {

        setup();
    }

    void setup() {
        State[] sts = anim.GetBehaviours<State>();

        foreach(State st in sts)
            st.Init(this);
    }
}
