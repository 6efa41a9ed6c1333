/*
 * Plays menu sound effects from the enclosing Menu's ButtonStyleTable through the nearest parent
 * AudioSource. Start looks for a Button, Dropdown, Toggle or Slider in that order and hooks only
 * the first one found to a submit, cancel or select sound. Pointer hover and selection play the
 * select sound. A shared static mute deadline lets any code silence all of these sounds for a
 * short time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSfx : MonoBehaviour, IPointerEnterHandler, ISelectHandler {
	ButtonStyleTable buttonStyle;
	AudioSource audioSource;
	bool usePointEnter = true;

	/// <summary>
	/// _tMute holds an absolute unscaled-time deadline; tMute reads as the seconds left (zero or
	/// negative once past) and setting it to 0.1 mutes for the next 0.1 s.
	/// </summary>
	static float _tMute;
	public static float tMute {
		get { return _tMute - Time.unscaledTime; }
		set { _tMute = Time.unscaledTime + value; }
	}
	
	void Start () {
		buttonStyle = GetComponentInParent<Menu>().buttonStyle;
		audioSource = GetComponentInParent<AudioSource>();
		
		var button = GetComponent<Button>();
		if (button != null) {
			if (GetComponent<ButtonBack>()) {
				button.onClick.AddListener(sfxCancel);
			} else {
				button.onClick.AddListener(sfxSubmit);
			}
			return;
		}

		var drop = GetComponent<Dropdown>();
		if (drop != null) {
			drop.onValueChanged.AddListener(sfxSubmitDropdown);
			return;
		}

		var tog = GetComponent<Toggle>();
		if (tog != null) {
			// Toggles inside a Dropdown get no value-change sound, and on hover they play nothing
			// and disable this component instead.
			if (GetComponentInParent<Dropdown>() == null) {
				tog.onValueChanged.AddListener(sfxSubmitToggle);
			} else usePointEnter = false;
			return;
		}

		var slider = GetComponent<Slider>();
		if (slider != null) {
			slider.onValueChanged.AddListener(sfxSelectSlider);
			return;
		}
	}
	

	public void playSfx(AudioClip clip) {
		// Every sound goes through this check, so nothing plays while the mute deadline is still
		// ahead.
		if (tMute <= 0) audioSource.PlayOneShot(clip);
	}
	
	public void OnPointerEnter(PointerEventData eventData) {
		if (usePointEnter) {
			playSfx(buttonStyle.sfxSelect);
		} else enabled = false;
	}
	public void OnSelect(BaseEventData eventData) {
		// Selection can arrive before Start has run, so the references are fetched here while
		// still missing.
		if (audioSource == null) {
			buttonStyle = GetComponentInParent<Menu>().buttonStyle;
			audioSource = GetComponentInParent<AudioSource>();
		}
		playSfx(buttonStyle.sfxSelect);
	}

	void sfxSelectSlider(float f){
		playSfx(buttonStyle.sfxSelect);
	}

	void sfxSubmit() {
		playSfx(buttonStyle.sfxSubmit);
		// Submitting mutes further sounds for 0.1 s.
		tMute = 0.1f;
	}

	void sfxSubmitDropdown(int i) {
		playSfx(buttonStyle.sfxSubmit);
		tMute = 0.1f;
	}

	void sfxSubmitToggle(bool b) {
		playSfx(buttonStyle.sfxSubmit);
	}

	void sfxCancel() {
		playSfx(buttonStyle.sfxCancel);
	}
}
