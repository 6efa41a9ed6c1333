/*
 * Bobs the object vertically around the position captured by play. A random phase between 0 and 10
 * keeps copies out of step; calling play again re-anchors the motion at the current position.
 */
using UnityEngine;

public class Senoid : MonoBehaviour {
    public float frequence = 1, amplitude = 0.1f;
    [HideInInspector]
    public float rand;
    Vector3 pos;

    void Awake() {
        rand = UnityEngine.Random.Range(0f, 10f);
        play();
    }

    void Update() {
        transform.position = pos + Vector3.up * Mathf.Sin(rand + Time.time * frequence) * amplitude;
    }

    public void play() {
        enabled = true;
        pos = transform.position;
    }
}
