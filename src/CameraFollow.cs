/*
 * Keeps the camera behind target at offset, pulled back by distance along its own forward axis. It
 * tracks X exactly and eases Y and Z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform target;
    public float distance;
    public Vector3 offset;

    Vector3 vel;

    [ContextMenu("Follow")]
    public void follow() {
        // Snaps straight to the follow position. The context menu allows this in the editor.
        transform.position = target.position + offset - transform.forward * distance;
    }

    Vector3 posFollow {
        get { return target.position + offset - transform.forward * distance; }
    }

    void Update() {

        // Smooths over about 0.15 s, and vel carries the damping velocity between frames.
        Vector3 newPos = Vector3.SmoothDamp(transform.position, posFollow, ref vel, 0.15f);
        // Overrides the smoothed X, so horizontal movement has no lag.
        newPos.x = target.position.x;

        transform.position = newPos;
    }
}
