/*
 * Relays animator events to the parent Player: resuming the move state, releasing the bow shot,
 * and playing footsteps only when out of water.
 */
using UnityEngine;

/// <summary>
/// objeto criado para receber eventos da animator.
/// </summary>
public class BoyAnimEvents : MonoBehaviour {

    Player boy;

    void Start () {
        boy = GetComponentInParent<Player>();
    }

    public void play_stMove() {
        boy.actor.stMove.play();
    }

    public void fire_stBow() {
        boy.bow.fire();
    }
    
    public void sfx_step() {
        if (!boy.cols.water.inCollisionSameTag) {
            boy.steps.Play();
        }
    }
}
