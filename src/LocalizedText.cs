/*
 * Localizes a UI Text. Start captures the Text's initial content as the id before base.Start
 * subscribes and calls verify, and literal backslash-n pairs in the translation become line
 * breaks.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Localization/LocalizedText")]
[RequireComponent(typeof(Text))]
public class LocalizedText : LocalizedTextBase {

    private Text text;
    private string id;

    public override void Start() {
        text = GetComponent<Text>();

        if(text) {
            id = text.text;
        }

        base.Start();
    }

    public override void verify() {
        string newText = LocalizationManager.getLocalizedValue(id).Replace("\\n", "\n");

        if(text) {
            text.text = newText;
        }

    }

    private void reset() {
        text = GetComponent<Text>();
    }
}
