/*
 * Single-slot timer polled through update. Because newAction is cleared before the action runs, an
 * action that calls invoke on this object stays scheduled; otherwise the slot empties.
 */
using System;
using UnityEngine;

public class Invoke {
    public float time;
    public Action action;

    Action newAction;

    public void invoke(Action action, float time) {
        this.time = Time.time + time;
        this.action = newAction = action;
    }

    public void update() {
        if(action != null && Time.time >= time) {
            newAction = null;
            action();
            action = newAction;
        }
    }
}
