/*
 * Spins its object about Z at vel degrees per second and destroys it after half a second.
 */
using UnityEngine;

public class HitParticle : MonoBehaviour {

    public float vel = 1;

    void Start() {
        Destroy(gameObject, 0.5f);
    }

    void Update() {
        transform.eulerAngles = new Vector3(0, 0, Time.time * vel);
    }
}
