/*
 * Editor context-menu tool that fills this object with 25 clones of a level button, each given an
 * id, a letter name and its on/off sprites from index i.
 */
using UnityEngine;

public class ButtonGenerator : MonoBehaviour
{
    public ButtonLevel button;
    public Sprite[] on;
    public Sprite[] off;

    [ContextMenu("Gerar")]
    void gerar()
    {
        for (int i = 1; i < 26; i++)
        {
            var btn = Instantiate(button, transform);
            btn.id = i;
            // i = 1 gives "mapB" and i = 25 gives "mapZ"; on and off need at least 26 entries,
            // since index 25 is read.
            btn.name = "map" + (char)('A' + i);
            btn.image.sprite = on[i];
            btn._on = on[i];
            btn.off = off[i];
        }
    }
}
