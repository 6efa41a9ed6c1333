using UnityEngine;
using UnityEngine.UI;

public class ButtonSaveConfirm : MonoBehaviour
{
	void Start() {
		Button b = GetComponent<Button>();
		if (b) {
			b.onClick.AddListener(confirm);
		}
	}

	/// <summary>
	/// Writes all settings through GameMaster. Does nothing without one.
	/// </summary>
	public void confirm() {
		GameMaster.save();
	}
}
