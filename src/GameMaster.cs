/*
 * Keeps the first GameMaster alive across scenes and loads each Settings asset from the stored
 * settings record by its id. Any later copy only re-applies brightness through init and then
 * destroys itself. save writes every Settings back and does nothing before a GameMaster has
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMaster : MonoBehaviour
{
	public static GameMaster singleton;
	public List<Settings> settings = new List<Settings>();

	public SaveSettings saveSettings {
		get {
			return SaveGame<SaveSettings>.instance;
		}
	}

	public void Start() {
		if (singleton) {
			init();
			Destroy(gameObject);
			return;
		}
		load();
		init();
	}

	public void init() {
		VideoSettings.setBrightness(VideoSettings.getBrightness());
	}

	public void load() {
		singleton = this;
		DontDestroyOnLoad(this.gameObject);

		for(int i = 0; i < settings.Count;i++) {
			settings[i].load(saveSettings.getSaveSettings(settings[i].getID()));
		}
	}

	public static void save() {
		if (!singleton) {
			return;
		}
		singleton.saveSettings.save(singleton.settings);
	}
}
