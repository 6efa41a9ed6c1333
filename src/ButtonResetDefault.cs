using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonResetDefault : MonoBehaviour
{
	void Start() {
		Button b = GetComponent<Button>();
		if (b) {
			b.onClick.AddListener(reset);
		}
	}

	/// <summary>
	/// Resets the nearest UISettings above this object. Does nothing if there is none.
	/// </summary>
	public void reset() {
		UISettings x = GetComponentInParent<UISettings>();
		if (x) {
			x.reset();
		}
	}
}
