/*
 * Quits the application when the attached Button is clicked, invoking onQuit listeners first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonQuit : MonoBehaviour {
	public UnityEvent onQuit;

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(quit);
	}

	public void quit() {
		onQuit.Invoke();
		Application.Quit();
	}
}
