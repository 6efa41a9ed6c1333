/*
 * Animator state behaviour for ladder climbing. check allows a climb when vertical input is beyond
 * 0.2, the ladder sensor touches a ladder with a matching tag and the jump sensor is clear. While
 * in the state, OnStateUpdate turns off gravity, moves at three times the input and pulls the
 * actor toward the ladder's centre; leaving the ladder or touching with the jump sensor calls
 * exit, which plays the move state and restores gravity.
 */
using UnityEngine;

public class StateClimb : State
{
    public bool check
    { get
        {
            float y = Input.GetAxis("Vertical");
            return Mathf.Abs(y) > 0.2f && cols.ladder.inCollision && !cols.jump.inCollision && cols.ladder.isSameTag;
        }
    }

    public void play()
    {
        anim.Play(ActorStates.climb);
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

    public void exit()
    {
        actor.stMove.play();
        rigb.gravityScale = 1;
    }

    public override void Init(Actor ator)
    {
		base.Init(ator);
        actor.stClimb = this;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        actor.state = this;
        actor.stClimb = this;
        // Only rotation is frozen, which clears the x freeze the move state sets while standing
        // still.
        rigb.constraints = RigidbodyConstraints2D.FreezeRotation;
	}

    void setPosLadder(float y)
    {
        cols.ladder.transform.localPosition = (Vector3.up * y);
    }

    public void update()
    {
        float y = Input.GetAxis("Vertical");
        // The ladder sensor is moved to 0.32 while pushing up, 0.12 while pushing down and 0.22
        // otherwise.
        if (y > 0.2f)
        {
            setPosLadder(0.32f);
        }
        else if (y < -0.2f)
        {
            setPosLadder(0.12f);
        }
        else
        {
            setPosLadder(0.22f);
        }
        actor.stClimb.checkAndPlay();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo sInfo, int layerIndex)
    {
        if (!cols.ladder.inCollision || cols.jump.inCollision)
        {
            exit();
            return;
        }
        rigb.gravityScale = 0;
        Vector3 vel = Vector3.zero;
        vel.y = Input.GetAxis("Vertical");
        vel.x = rigb.velocity.x;
        anim.SetFloat("vel", Mathf.Abs(vel.y));
        if (Mathf.Abs(vel.y) > 0.2f)
        {
            // Horizontal speed gains twice the x gap to the ladder collider's centre, so a 0.25
            // offset adds 0.5; this happens only while climb input is given.
            vel.x += (cols.ladder.col.transform.position.x - actor.pos.x) * 2;
        }
        // Full input of 1 gives a climb speed of 3 units per second.
        vel.y *= 3;
        rigb.velocity = vel;
    }
}
