/*
 * Eases the object toward target plus offset each frame with SmoothDamp over about 0.3 s; follow
 * jumps there at once.
 */
using UnityEngine;

public class TargetFollow : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;

	[ContextMenu("Follow")]
	public void follow() {
		transform.position = target.position + offset;
	}

	Vector3 posFollow {
		get { return target.position + offset; }
	}

	Vector3 vel;
	void Update() {
		transform.position = Vector3.SmoothDamp(transform.position, posFollow, ref vel, 0.3f);
	}
}
