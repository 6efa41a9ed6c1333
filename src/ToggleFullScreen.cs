/*
 * Binds a Toggle to the full-screen setting. Start reads the current value from VideoSettings and
 * forwards later changes to it, and registers reset with the nearest UISettings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Toggle))]
public class ToggleFullScreen : MonoBehaviour {
    void Start() {
        ButtonSfx.tMute = 0.1f;

        UISettings.addResetListener(this.gameObject, reset);

        Toggle toggle = GetComponent<Toggle>();

        if(toggle && VideoSettings.singleton) {
            toggle.isOn = VideoSettings.getFullScreen();
            // isOn is set before this listener is added, so the initial value isn't sent back to
            // VideoSettings.
            toggle.onValueChanged.AddListener(VideoSettings.setFullScreen);
        }
    }

    public void reset() {
        Toggle toggle = GetComponent<Toggle>();

        if(toggle) {
            // Changing isOn fires onValueChanged, which applies full screen through the listener
            // added in Start.
            toggle.isOn = true;
        }
    }
}
