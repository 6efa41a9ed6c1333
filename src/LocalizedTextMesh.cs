/*
 * Localizes a TextMesh. Start captures its text as the id before base.Start triggers the first
 * verify, and every language change rewrites the text with line breaks restored.
 */
using UnityEngine;

[AddComponentMenu("Localization/LocalizedTextMesh")]
[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : LocalizedTextBase {
    TextMesh text;
    string id;

    public override void Start() {
        text = GetComponent<TextMesh>();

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
        text = GetComponent<TextMesh>();
    }
}
