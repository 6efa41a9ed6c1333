/*
 * Settings asset that stores the chosen language as JSON. load parses the saved string; on null or
 * empty input it falls back to the default record filled with the system language. It then pushes
 * a non-empty language to LocalizationManager, and getSave copies the current language back before
 * serializing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "Settings/GameSettings")]
public class GameSettings : Settings
{
	[System.Serializable]
	public class GameSettingsSave
	{
		public string language = null;
	}

	public GameSettingsSave defaultSaveSettings;
	public static GameSettings singleton;

	static GameSettingsSave currentSettings;
	
	public override void load(string s) {
		singleton = this;
		GameSettingsSave save = null;
		if (!string.IsNullOrEmpty(s)) {
			save = JsonUtility.FromJson<GameSettingsSave>(s);
		}
		if (save != null) {
			currentSettings = save;
		} else {
			currentSettings = defaultSaveSettings;
			currentSettings.language = LocalizationManager.getLocalLanguage();
		}
		if(!string.IsNullOrEmpty(currentSettings.language)) {
			LocalizationManager.language = currentSettings.language;
		}
	}

	public override string getSave() {
		currentSettings.language = LocalizationManager.language;
		return JsonUtility.ToJson(currentSettings);
	}

	public override string getID() {
		return "GameSettings";
	}

	public static void setLanguage(string lang) {
		// setLanguage needs load to have run first, because currentSettings is unset until then.
		LocalizationManager.language = currentSettings.language = lang;
	}
}
