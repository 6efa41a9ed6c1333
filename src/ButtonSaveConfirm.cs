/*
 * Makes the attached button write every current setting to storage through GameMaster.save when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSaveConfirm : MonoBehaviour
{
	void Start() {
		Button button = GetComponent<Button>();
		if (button) {
			button.onClick.AddListener(confirm);
		}
	}

	public void confirm() {
		GameMaster.save();
	}
}
