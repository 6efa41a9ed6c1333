using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DropdownLanguages : MonoBehaviour
{
	void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);

		Dropdown d = GetComponent<Dropdown>();
		// Set up only after GameSettings has loaded.
		if (d && GameSettings.singleton) {
			d.options = optionsLanguageNames();
			d.value = LocalizationManager.getLanguageNamesIndex(LocalizationManager.language);
			d.onValueChanged.AddListener(setLanguage);
		}
	}

	void setLanguage(int i) {
		// Option i matches languageNames[i], because optionsLanguageNames builds the options in
		// that order.
		GameSettings.setLanguage(LocalizationManager.languageNames[i].lang);
	}

	List<Dropdown.OptionData> optionsLanguageNames() {
		List<Dropdown.OptionData> names = new List<Dropdown.OptionData>();
		foreach (LocalizationManager.LanguageInfo lang in LocalizationManager.languageNames) {
			names.Add(new Dropdown.OptionData(lang.name));
		}
		return names;
	}

	public void reset() {
		Dropdown x = GetComponent<Dropdown>();
		// Selecting the device language fires setLanguage through the listener.
		if (x) x.value = LocalizationManager.getLanguageNamesIndex(LocalizationManager.getLocalLanguage());
	}
}
