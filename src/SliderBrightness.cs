/*
 * Binds a slider to VideoSettings brightness with a 0.1 scale, so a slider at 10 means brightness
 * 1.0. Reset moves the slider to defaultValue, which fires setBrightness; the default of 1 stores
 * 0.1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderBrightness : MonoBehaviour
{
	public float defaultValue = 1;
	Slider slider;
	const float toNormalize = 0.1f;

	public void Start() {
		UISettings.addResetListener(gameObject, reset);
		slider = GetComponent<Slider>();
		if (slider && VideoSettings.singleton) {
			slider.value = (VideoSettings.getBrightness() / toNormalize);
			slider.onValueChanged.AddListener(setBrightness);
		}
	}

	public void setBrightness(float value) {
		VideoSettings.setBrightness(value*toNormalize);
	}

	public void reset() {
		if (slider) {
			slider.value = defaultValue;
		}
	}
}
