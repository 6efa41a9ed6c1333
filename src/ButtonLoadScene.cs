/*
 * Loads a scene when the attached Button is clicked, invoking onLoadScene first so its listeners
 * run before SceneManager.LoadScene replaces the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonLoadScene : MonoBehaviour, ISelectHandler {

	public string sceneName;
	public UnityEvent onLoadScene;

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(loadScene);
	}

	public void OnSelect(BaseEventData eventData) {
		// no select
	}

	public void loadScene() {
		onLoadScene.Invoke();
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Same as loadScene() but with a scene name given by the caller instead of sceneName.
	/// </summary>
	public void loadScene(string name) {
		onLoadScene.Invoke();
		SceneManager.LoadScene(name);
	}
}
