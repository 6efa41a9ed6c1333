/*
 * Localizes a UI Text the same way as LocalizedText: Start captures the initial text as the id,
 * and each refresh restores line breaks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[AddComponentMenu("Localization/LocalizedTextEvent")]
[RequireComponent(typeof(Text))]
public class LocalizedTextEvent : LocalizedTextBase {

    private Text text;
    private string id;

    public UnityEvent onUpdate;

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

        // Fires on the first verify from Start and after every language change, so listeners
        // always see the new text.
        onUpdate.Invoke();
    }

    private void reset() {
        text = GetComponent<Text>();
    }
}
