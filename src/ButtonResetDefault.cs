/*
 * Wires the attached button so that a click finds the nearest UISettings up the hierarchy and
 * calls its reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonResetDefault : MonoBehaviour
{
	void Start() {
		Button button = GetComponent<Button>();
		if (button) {
			button.onClick.AddListener(reset);
		}
	}

	public void reset() {
		UISettings uiSettings = GetComponentInParent<UISettings>();
		if (uiSettings) {
			uiSettings.reset();
		}
	}
}
