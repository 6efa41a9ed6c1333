/*
 * Fills a dropdown with the names in LocalizationManager.languageNames, selects the current
 * language, and applies a new choice through GameSettings.setLanguage. Setup is skipped when
 * GameSettings has not been loaded yet. A settings reset selects the language from
 * getLocalLanguage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DropdownLanguages : MonoBehaviour
{
	void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);

		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown && GameSettings.singleton) {
			dropdown.options = optionsLanguageNames();
			dropdown.value = LocalizationManager.getLanguageNamesIndex(LocalizationManager.language);
			dropdown.onValueChanged.AddListener(setLanguage);
		}
	}

	void setLanguage(int i) {
		// Index i matches languageNames because optionsLanguageNames builds the options from that
		// list in order.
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
		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown) dropdown.value = LocalizationManager.getLanguageNamesIndex(LocalizationManager.getLocalLanguage());
	}
}
