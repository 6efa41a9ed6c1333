using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "AudioSettings", menuName = "Settings/AudioSettings")]
public class AudioSettings : Settings
{
	/// <summary>
	/// Each name is an exposed parameter of the mixer.
	/// </summary>
	public enum TAudio { master, music, sfx }

	[System.Serializable]
	public class AudioParam
	{
		public TAudio type;
		public float value;
	}

	[System.Serializable]
	public class AudioSettingsSave
	{
		// Only volumes set at least once are listed.
		public List<AudioParam> volumes = new List<AudioParam>();
	}

	public AudioMixer mixer;
	public AudioSettingsSave defaultSaveSettings = new AudioSettingsSave();
	public static AudioSettings singleton;

	// Starts empty so the lookups work before load.
	static AudioSettingsSave currentSettings = new AudioSettingsSave();

	/// <summary>
	/// Empty input falls back to the defaults, the same object as defaultSaveSettings. The stored
	/// volumes are then applied to the mixer.
	/// </summary>
	public override void load(string s) {
		singleton = this;
		AudioSettingsSave save = null;
		if (!string.IsNullOrEmpty(s)) {
			save = JsonUtility.FromJson<AudioSettingsSave>(s);
		}
		currentSettings = save != null ? save : defaultSaveSettings;

		foreach (AudioParam param in currentSettings.volumes) {
			setMixer(param.type, param.value);
		}
	}

	public override string getSave() {
		return JsonUtility.ToJson(currentSettings);
	}

	public override string getID() {
		return "AudioSettings";
	}

	/// <summary>
	/// The stored volume, or defaultValue when none is stored yet.
	/// </summary>
	public static float getAudioParam(TAudio type, float defaultValue) {
		AudioParam param = currentSettings.volumes.Find(p => p.type == type);
		return param != null ? param.value : defaultValue;
	}

	public static void setAudioParam(TAudio type, float value) {
		AudioParam param = currentSettings.volumes.Find(p => p.type == type);
		if (param == null) {
			param = new AudioParam();
			param.type = type;
			currentSettings.volumes.Add(param);
		}
		param.value = value;
		setMixer(type, value);
	}

	static void setMixer(TAudio type, float value) {
		if (singleton && singleton.mixer) {
			singleton.mixer.SetFloat(type.ToString(), value);
		}
	}
}
