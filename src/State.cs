/*
 * Base for animator state behaviours that Init binds to one Actor, with shortcuts to its animator,
 * transform, rigidbody and colliders. active is true only while the actor's current state is this
 * behaviour.
 */
using UnityEngine;

public class State : StateMachineBehaviour {
    protected Actor actor;

    public bool active {
        get {
            return actor.state == this;
        }
    }

    public Animator anim {
        get {
            return actor.anim;
        }
    }

    public Transform transform {
        get {
            return actor.transform;
        }
    }

    public Rigidbody2D rigb {
        get {
            return actor.rigb;
        }
    }

    public Colliders cols {
        get {
            return actor.cols;
        }
    }

    public virtual void Init(Actor ator) {
        actor = ator;
    }
}
