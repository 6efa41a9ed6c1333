/*
 * Pairs a tileset source name with its sprites and a table of four-digit codes, and looks codes up
 * by 1-based sprite id.
 */
using UnityEngine;
using System;

[Serializable]
public class TilesetSprite : IComparable<TilesetSprite> {
    public string source;
    public Sprite[] sprites;
    public int[] terranIds;

    public int CompareTo(TilesetSprite other) {
        return source.CompareTo(other.source);
    }

    /// <summary>
    /// Returns the last digit of the 1-based entry, so a code of 1023 gives 3; an id past the end
    /// gives -1.
    /// </summary>
    public int decode(int spriteId) {
        if (spriteId > terranIds.Length) {
            return -1;
        } else {
            int t = terranIds[spriteId - 1];
            return t - (t / 10) * 10 ;
        }
    }

    /// <summary>
    /// Packs four single digits, so (1,0,2,3) gives 1023, and returns the 1-based index of the
    /// first match, or 0 when nothing matches.
    /// </summary>
    public int encode(int t1, int t2, int t3, int t4) {
        int val = t1 * 1000 + t2 * 100 + t3 * 10 + t4;

        for (int i = 0; i < terranIds.Length; i++) {
            if (terranIds[i] == val) {
                return i + 1;
            }
        }
        return 0;
    }
}
