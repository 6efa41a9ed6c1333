/*
 * Shows the quality levels named by VideoSettings as localized labels and passes the chosen index
 * straight to VideoSettings.setQuality. The labels are rebuilt when the language changes, that
 * listener is removed on destroy, and a settings reset selects index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class DropdownQuality : MonoBehaviour
{
	static UnityEngine.Events.UnityAction<int> q;

	void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);
		LocalizationManager.onUpdateLanguage.AddListener(changeLanguage);
		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown && VideoSettings.singleton) {
			dropdown.options = getQualityNames();
			// The stored id is set before the listener is attached, so loading it does not call
			// setQuality again.
			dropdown.value = VideoSettings.getQualityId();
			dropdown.onValueChanged.AddListener(VideoSettings.setQuality);
		}
	}

	public void OnDestroy() {
		LocalizationManager.onUpdateLanguage.RemoveListener(changeLanguage);
	}

	public void reset() {
		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown) dropdown.value = 0;
	}

	List<Dropdown.OptionData> getQualityNames() {
		List<Dropdown.OptionData> names = new List<Dropdown.OptionData>();
		foreach (string name in VideoSettings.getQualityNames()) {
			names.Add(new Dropdown.OptionData(LocalizationManager.getLocalizedValue(name)));
		}
		return names;
	}

	void changeLanguage() {
		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown) dropdown.options = getQualityNames();
	}
}
