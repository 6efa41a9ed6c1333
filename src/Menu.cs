/*
 * A menu screen: on enable it clears the selection and selects firstSelected at end of frame,
 * keeps something selected by restoring the last selection, and turns Cancel input into a click on
 * its registered ButtonBack. loadMenu hides this menu and opens another with this one as its back
 * menu, and goBackMenu reverses that. pause and unPause stop and restore Time.timeScale with a
 * sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Menu : MonoBehaviour {

	public ButtonStyleTable buttonStyle;
	public GameObject firstSelected;
	public UnityEvent onEnable;

	[HideInInspector]
	public Menu backMenu;
	[HideInInspector]
	public ButtonBack buttonBack;

	private EventSystem eventSystem { get { return EventSystem.current; } }
	private GameObject oldSelected;

	void OnEnable() {
		onEnable.Invoke();
		oldSelected = null;
		StartCoroutine(highlightButton());
		MenuManager.calcEventSystem();
	}
	
	// Update is called once per frame
	void Update () {
		if (eventSystem.currentSelectedGameObject != null) {
			oldSelected = eventSystem.currentSelectedGameObject;
		} else {
			// If the selection is lost, the last selected object is selected again.
			if (oldSelected != null) eventSystem.SetSelectedGameObject(oldSelected);
		}

		// Clicking the back button runs every listener of a real click, sounds and navigation
		// alike.
		if (Input.GetButtonDown("Cancel") && buttonBack != null) {
			buttonBack.click();
		}
	}

	IEnumerator highlightButton() {
		// Selection is cleared now and set only at end of frame; the 0.1 s mute keeps ButtonSfx
		// silent for this automatic selection.
		eventSystem.SetSelectedGameObject(null);
		yield return new WaitForEndOfFrame();
		ButtonSfx.tMute = 0.1f;
		eventSystem.SetSelectedGameObject(firstSelected);
	}

	public void goBackMenu() {
		gameObject.SetActive(false);
		MenuManager.loadMenu(backMenu);
	}

	private float timeScale;
	public void pause() {
		// Pausing twice would overwrite the saved timeScale with 0, so a second call does nothing.
		if (Time.timeScale == 0) return;
		timeScale = Time.timeScale;
		Time.timeScale = 0;
		GetComponentInParent<AudioSource>().PlayOneShot(buttonStyle.sfxPauseIn, 0.7f);
	}

	public void unPause() {
		if (Time.timeScale != 0) return;
		Time.timeScale = timeScale;
		gameObject.SetActive(false);
		GetComponentInParent<AudioSource>().PlayOneShot(buttonStyle.sfxPauseOut);
		ButtonSfx.tMute = 0.1f;
	}

	public void loadMenu(Menu prefMenu) {
		// The current selection becomes firstSelected, so it is selected again when this menu is
		// reopened.
		firstSelected = eventSystem.currentSelectedGameObject;
		gameObject.SetActive(false);
		var menu = MenuManager.loadMenu(prefMenu);
		menu.backMenu = this;
	}
}
