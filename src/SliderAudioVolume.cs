/*
 * Binds a slider to one AudioSettings volume type, scaling by 0.1, so a slider at 10 stores 1.0.
 * Reset moves the slider to defaultValue, which fires setVolume with defaultValue times 0.1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderAudioVolume : MonoBehaviour
{
	public AudioSettings.TAudio type;
	public float defaultValue = 1;
	Slider slider;
	const float toNormalize = 0.1f;

	public void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);
		slider = GetComponent<Slider>();
		if (slider && AudioSettings.singleton) {
			slider.value = (AudioSettings.getAudioParam(type, defaultValue* toNormalize) / toNormalize);
			slider.onValueChanged.AddListener(setVolume);
		}
	}

	public void setVolume(float value) {
		AudioSettings.setAudioParam(type, value * toNormalize);
	}

	public void reset() {
		if (slider) {
			slider.value = defaultValue;
		}
	}
}
