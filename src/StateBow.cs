/*
 * Animator state that registers itself as the actor's stBow and becomes the current state on
 * entry. On entry and every update it runs update, which wall-slides and sets the animation blend,
 * then lets the roll state check whether to start.
 */
using UnityEngine;

public class StateBow : State {
    public override void Init(Actor ator) {
        base.Init(ator);

        actor.stBow = this;
    }

    public float dir {
        get {
            // Returns -1 under the same wall-slide condition that update uses, and 1 otherwise.
            if(rigb.velocity.y < 1 && cols.wall.inCollision && !cols.jump.inCollision) {
                return -1;
            }

            return 1;
        }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo sInfo, int layerIndex) {
        actor.state = this;

        actor.stBow = this;

        update();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo sInfo, int layerIndex) {
        update();
    }

    void update() {
        Vector3 vel = rigb.velocity;
        float vy = 1;

        // Example: vel.y is 0.5, the wall check is touching and the jump check is not. vel.y is
        // then forced to -1 and blend is set to 1; any other case sets blend to 0 and leaves
        // velocity alone.
        if(vel.y < vy && cols.wall.inCollision && !cols.jump.inCollision) {
            vel.y = -vy;

            rigb.velocity = vel;

            anim.SetFloat("blend", 1);
        } else {
            anim.SetFloat("blend", 0);
        }

        actor.stRoll.checkAndPlay();
    }

    public bool bBowVel() {
        // True only while this state is current and the jump check is in collision.
        if(active && cols.jump.inCollision) {
            return true;
        }

        return false;
    }
}
