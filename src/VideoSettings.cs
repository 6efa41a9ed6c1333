using UnityEngine;

[CreateAssetMenu(fileName = "VideoSettings", menuName = "Settings/VideoSettings")]
public class VideoSettings : Settings
{
	[System.Serializable]
	public class VideoSettingsSave
	{
		public int quality = 0;
		// A width or height of 0 keeps the screen's resolution.
		public int width = 0;
		public int height = 0;
		public bool fullScreen = true;
		public float brightness = 1;
	}

	public VideoSettingsSave defaultSaveSettings = new VideoSettingsSave();
	public static VideoSettings singleton;

	// Starts with the defaults so the setters work before load.
	static VideoSettingsSave currentSettings = new VideoSettingsSave();

	/// <summary>
	/// Empty input falls back to the defaults, the same object as defaultSaveSettings. The stored
	/// values are then applied to the quality level and the screen.
	/// </summary>
	public override void load(string s) {
		singleton = this;
		VideoSettingsSave save = null;
		if (!string.IsNullOrEmpty(s)) {
			save = JsonUtility.FromJson<VideoSettingsSave>(s);
		}
		currentSettings = save != null ? save : defaultSaveSettings;

		QualitySettings.SetQualityLevel(currentSettings.quality);
		Screen.fullScreen = currentSettings.fullScreen;
		if (currentSettings.width > 0 && currentSettings.height > 0) {
			Screen.SetResolution(currentSettings.width, currentSettings.height, currentSettings.fullScreen);
		}
		Screen.brightness = currentSettings.brightness;
	}

	public override string getSave() {
		return JsonUtility.ToJson(currentSettings);
	}

	public override string getID() {
		return "VideoSettings";
	}

	/// <summary>
	/// The names of QualityVideoSettings, in order; they are also localization keys.
	/// </summary>
	public static string[] getQualityNames() {
		return System.Enum.GetNames(typeof(QualityVideoSettings));
	}

	public static int getQualityId() {
		return currentSettings.quality;
	}

	public static void setQuality(int i) {
		currentSettings.quality = i;
		QualitySettings.SetQualityLevel(i);
	}

	public static Resolution[] getResolutions {
		get {
			return Screen.resolutions;
		}
	}

	/// <summary>
	/// Index in getResolutions of the screen's current size, or -1 when it is not listed.
	/// </summary>
	public static int getScreenResolutionId() {
		Resolution[] resolutions = getResolutions;
		for (int i = 0; i < resolutions.Length; i++) {
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height) {
				return i;
			}
		}
		return -1;
	}

	public static void setResolution(int i) {
		Resolution reso = getResolutions[i];
		currentSettings.width = reso.width;
		currentSettings.height = reso.height;
		Screen.SetResolution(reso.width, reso.height, Screen.fullScreen);
	}

	/// <summary>
	/// Index of the largest resolution (by area, the first one on a tie), or -1 when there is
	/// none. Nothing is applied here; the caller selects it.
	/// </summary>
	public static int resetResolution() {
		Resolution[] resolutions = getResolutions;
		int id = -1;
		for (int i = 0; i < resolutions.Length; i++) {
			if (id < 0 || resolutions[i].width * resolutions[i].height > resolutions[id].width * resolutions[id].height) {
				id = i;
			}
		}
		return id;
	}

	public static bool getFullScreen() {
		return Screen.fullScreen;
	}

	public static void setFullScreen(bool full) {
		currentSettings.fullScreen = Screen.fullScreen = full;
	}

	/// <summary>
	/// The stored value, so setBrightness(getBrightness()) applies it to the screen again.
	/// </summary>
	public static float getBrightness() {
		return currentSettings.brightness;
	}

	public static void setBrightness(float value) {
		currentSettings.brightness = Screen.brightness = value;
	}
}
