/*
 * Maps the ActorStates enum onto Animator calls by each value's name, so enum names must match
 * animator state names exactly.
 */
using UnityEngine;

public static class ExtensionEstado {

    public static bool IsName(this AnimatorStateInfo sInfo, ActorStates est) {
        return sInfo.IsName(est.ToString());
    }

    public static void Play(this Animator anim, ActorStates est) {
        anim.Play(est.ToString());
    }

    public static void Play(this Animator anim, ActorStates est, float delay) {
        anim.CrossFade(est.ToString(), delay);
    }
}
