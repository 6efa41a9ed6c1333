/*
 * Rocks the object about its Z axis with shrinking amplitude for about two-thirds of a second,
 * then removes this component.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	void Update () {
        Vector3 euler = new Vector3(0, 0, 16 * t * Mathf.Cos(Mathf.PI / 2 + t * Mathf.PI * 5));
        transform.eulerAngles = euler;
        t -= Time.deltaTime * 1.5f;
        if (t <= 0) {
            Destroy(this);
        }
    }

    private float t = 1;
}
