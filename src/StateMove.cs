/*
 * Animator state behaviour for ground and air movement that picks the animation each frame from
 * the rigidbody velocity and the wall and jump sensors. Init registers it as the actor's current
 * and move state and keeps the pawn as Player. Each update may play wall slide, jump, fall, idle
 * or run, then lets the roll state start if its check passes.
 */
using UnityEngine;

public class StateMove : State
{
    Player boy;

    public void play()
    {
        update();
    }

    public override void Init(Actor ator)
    {
		base.Init(ator);
        actor.state = this;
        actor.stMove = this;
        boy = actor.pawn as Player;
    }

	public override void OnStateEnter(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        actor.state = this;
        actor.stMove = this;
	}

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        update();
    }

    void update()
    {
        Vector3 vel = rigb.velocity;
        float y = 1;
        // Touching a wall with the jump sensor clear and moving up slower than 1, vertical speed
        // is set to -1, a fixed slow wall slide.
        if (vel.y < y && cols.wall.inCollision && !cols.jump.inCollision)
        {
            vel.y = -y;
            rigb.velocity = vel;
            anim.Play(ActorStates.wall);
        }
        else if (!cols.jump.inCollision)
        {
            if (vel.y > 0)
            {
                anim.Play(ActorStates.jump);
            }
            else
            {
                anim.Play(ActorStates.fall);
            }
        }
        // Standing still on the ground freezes x so the body does not slide; any x motion or
        // leaving the ground releases it.
        if (Mathf.Abs(vel.x) <= 0.01f && cols.jump.inCollision)
        {
            rigb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            rigb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        // The idle or run choice follows input, not velocity, so pushing against something still
        // plays run.
        if (Mathf.Abs(boy.axis.x) <= 0.01f && cols.jump.inCollision)
        {
            anim.Play(ActorStates.idle);
        }
        else if (cols.jump.inCollision)
        {
            anim.Play(ActorStates.run);
        }
        actor.stRoll.checkAndPlay();
    }
}
