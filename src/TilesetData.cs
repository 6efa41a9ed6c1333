/*
 * Asset holding one TilesetSprite entry per source, with an inspector context-menu action that
 * sorts the entries by source through TilesetSprite.CompareTo.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class TilesetData : ScriptableObject {
    public TilesetSprite[] tilesets;

    [ContextMenu("Sort by source name")]
    private void sort() {
        List<TilesetSprite> newList = new List<TilesetSprite>(tilesets);
        newList.Sort();
        tilesets = newList.ToArray();
    }
}
