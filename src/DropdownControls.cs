/*
 * Drives a control-scheme dropdown whose index picks which one of the controls objects is shown: 0
 * is automatic, 1 keyboard, 2 Xbox and 3 Playstation. The dropdown value is stored in
 * InputManager.opController. Option labels are rebuilt when the language changes, and a settings
 * reset returns the dropdown to automatic.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class DropdownControls : MonoBehaviour
{
	public GameObject[] controls;
	Dropdown dropdown;

	void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);
		LocalizationManager.onUpdateLanguage.AddListener(changeLanguage);

		dropdown = GetComponent<Dropdown>();
		dropdown.options = getControlsNames();
		// The value is set before the listener is added, so this assignment does not call
		// setControl, and the next line applies the choice itself.
		dropdown.value = InputManager.opController;
		setControl(InputManager.opController);
		dropdown.onValueChanged.AddListener(setControl);
	}

	/// <summary>
	/// On automatic, each frame shows 1, 2 or 3 from the connected input. The dropdown and the
	/// stored setting stay at 0.
	/// </summary>
	void Update() {
		if (dropdown.value != 0) {
			return;
		}
		if (!InputManager.calcUseJoystick()) {
			setControl(1);
		} else if (InputManager.calcContainXbox()) {
			setControl(2);
		} else {
			setControl(3);
		}
	}

	public void OnDestroy() {
		LocalizationManager.onUpdateLanguage.RemoveListener(changeLanguage);
	}

	void setControl(int i) {
		// This stores the dropdown value rather than i, so the detected scheme never overwrites
		// the stored choice.
		InputManager.opController = dropdown.value;
		foreach(GameObject go in controls) {
			go.SetActive(false);
		}
		// controls needs at least four entries, one for each option index from 0 to 3.
		controls[i].SetActive(true);
	}

	public void reset() {
		if(dropdown) dropdown.value = 0;
	}

	List<Dropdown.OptionData> getControlsNames() {
		List<Dropdown.OptionData> names = new List<Dropdown.OptionData>();
		names.Add(new Dropdown.OptionData(LocalizationManager.getLocalizedValue("automatic")));
		names.Add(new Dropdown.OptionData(LocalizationManager.getLocalizedValue("keyboard")));
		names.Add(new Dropdown.OptionData("Xbox"));
		names.Add(new Dropdown.OptionData("Playstation"));
		return names;
	}

	void changeLanguage() {
		if(dropdown) dropdown.options = getControlsNames();
	}
}
