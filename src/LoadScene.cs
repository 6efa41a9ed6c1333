/*
 * Loads the named scene delay seconds after Start, using MonoBehaviour.Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
    public string scene;
    public float delay = 6;

    void Start() {
        Invoke("load", delay);
    }

    void load() {
        SceneManager.LoadScene(scene);
    }
}
