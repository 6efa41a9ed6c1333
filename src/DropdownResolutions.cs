/*
 * Lists VideoSettings.getResolutions as "width x height" options, selects the stored resolution
 * and forwards each choice to VideoSettings.setResolution by index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class DropdownResolutions : MonoBehaviour
{
	void Start() {
		ButtonSfx.tMute = 0.1f;
		UISettings.addResetListener(gameObject, reset);

		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown && VideoSettings.singleton) {
			dropdown.options = getResolutionsNames();
			dropdown.value = VideoSettings.getScreenResolutionId();
			dropdown.onValueChanged.AddListener(setResolution);
		}
	}

	void setResolution(int i) {
		VideoSettings.setResolution(i);
	}

	public void reset() {
		Dropdown dropdown = GetComponent<Dropdown>();
		if (dropdown && VideoSettings.singleton) {
			int i = VideoSettings.resetResolution();
			// Changing dropdown.value fires the listener, so setResolution runs for the new index.
			// A negative result falls back to the last option; for example, with 5 options index 4
			// is chosen.
			if (i >= 0) {
				dropdown.value = i;
			} else {
				dropdown.value = dropdown.options.Count-1;
			}
		}
	}

	public static List<Dropdown.OptionData> getResolutionsNames() {
		List<Dropdown.OptionData> names = new List<Dropdown.OptionData>();
		foreach(Resolution reso in VideoSettings.getResolutions) {
			names.Add(new Dropdown.OptionData(reso.width + " x " + reso.height));
		}
		return names;
	}
}
