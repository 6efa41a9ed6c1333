/*
 * Asset that holds shared UI styling: a color block for selectables, three font presets and a set
 * of sound clips. setAllStyles copies the color block onto every Selectable under a root object.
 * setAllText picks a font preset for each Text from the control on its direct parent. The sprite
 * state and clips are not applied by these methods.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu]
public class ButtonStyleTable : ScriptableObject
{
    [System.Serializable]
    public class TText
    {
        public Font font;
        public FontStyle fontStyle;
        public int fontSize;

        /// <summary>
        /// Copies only font, style and size onto the Text; other settings such as color stay as
        /// they are.
        /// </summary>
        public void setText(Text text)
        {
            text.font = font;
            text.fontStyle = fontStyle;
            text.fontSize = fontSize;
        }
    }

    [Header("Color Tint")]
    public ColorBlock colors;
    public SpriteState sprites;

    [Header("Font & Size")]
    public TText normal;
    public TText dropDown;
    public TText dropDownItem;

    [Header("Effects")]
    public AudioClip sfxSelect;
    public AudioClip sfxSubmit;
    public AudioClip sfxCancel;
    public AudioClip sfxPauseIn;
    public AudioClip sfxPauseOut;

    public void setAllStyles(GameObject _this)
    {
        // Passing true includes inactive children, so hidden menus are styled as well.
        Selectable[] sels = _this.GetComponentsInChildren<Selectable>(true);
        foreach (Selectable sel in sels)
        {
            sel.colors = colors;
        }
    }

    public void setAllText(GameObject _this)
    {
        Text[] texts = _this.GetComponentsInChildren<Text>(true);
        foreach (Text txt in texts)
        {
            // Only the immediate parent is checked, so a Text nested deeper inside a Dropdown or
            // Toggle gets the normal preset.
            Transform parent = txt.transform.parent;
            if (parent.GetComponent<Dropdown>() != null)
            {
                dropDown.setText(txt);
            }
            else if (parent.GetComponent<Toggle>() != null)
            {
                // Text under a Toggle gets the dropDownItem preset, since Toggles are what a
                // Dropdown's item template is built from.
                dropDownItem.setText(txt);
            }
            else
            {
                normal.setText(txt);
            }
        }
    }
}
