/*
 * Animator state behaviour for rolling. check needs the roll input, no water contact with a
 * matching tag, no wall contact and a horizontal speed above 0.1. Entering makes the pawn
 * invulnerable until the state exits, and bRollVel reports true only once the jump sensor has
 * touched during this roll while the state is active.
 */
using UnityEngine;

public class StateRoll : State
{
    public bool check
    {
        get
        {
            return InputManager.rollDown && !cols.water.inCollisionSameTag && !cols.wall.inCollision && Mathf.Abs(rigb.velocity.x) > 0.1f;
        }
    }

    public void play()
    {
        anim.Play(ActorStates.roll);
    }

    public bool checkAndPlay()
    {
        if (check)
        {
            play();
            return true;
        }
        return false;
    }

    public override void Init(Actor ator)
    {
        base.Init(ator);
        actor.stRoll = this;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        actor.state = this;
        actor.stRoll = this;
        
        // Reset on every entry, so a roll begun in the air waits for the jump sensor to touch
        // before bRollVel returns true.
        bFriction = false;
        actor.pawn.status.vulnerable = false;
    }

	public override void OnStateExit(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        actor.pawn.status.vulnerable = true;
	}

    bool bFriction;
    public bool bRollVel()
    {
        if (cols.jump.inCollision)
        {
            bFriction = true;
        }
        return active && bFriction;
    }
}
