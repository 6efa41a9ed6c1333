/*
 * Maps the object's position within boxOffset's bounds onto a local offset for posCamera, giving a
 * parallax background.
 */
using UnityEngine;

public class CameraBG : MonoBehaviour {

    public BoxCollider2D boxOffset;
    public Transform posCamera;

    void Start () {
        setPos();
    }

    void LateUpdate() {
        setPos();
    }

    private void setPos() {

        Vector3 pos = posCamera.localPosition;
        // InverseLerp clamps to 0 to 1, so the offset stays fixed once the object leaves the box.
        pos.x = Mathf.InverseLerp(boxOffset.bounds.min.x, boxOffset.bounds.max.x, transform.position.x);
        pos.y = Mathf.InverseLerp(boxOffset.bounds.min.y, boxOffset.bounds.max.y, transform.position.y);

        // Recenters 0 to 1 onto -2 to 2. The box center gives 0 and its max edge gives 2.
        pos.x = (pos.x - 0.5f) * 4;
        pos.y = (pos.y - 0.5f) * 4;

        posCamera.localPosition = pos;
    }
}
