/*
 * Generic tile handler that clones this prefab at a matching tile, and holds the shared
 * ignore-list check that the other tile handlers here call.
 */
using UnityEngine;
using TMX;

public class InstanceTile : MonoBehaviour, ITmxTile
{
    public Sprite tile;
    public Vector3 offset;
    public Sprite[] ignoreTiles;

    public bool onTmxTile(InstanceManager obj, TileData tData)
    {
        if (tile == tData.tile)
        {
            Instantiate(this, tData.pos + offset, Quaternion.identity, tData.parent);
            return true;
        }
        return listIgnore(ignoreTiles, tData);
    }

    /// <summary>
    /// Returns true when the tile's sprite is in the list, so the tile counts as used with nothing
    /// spawned; a null or empty list gives false.
    /// </summary>
    public static bool listIgnore(Sprite[] ignoreTiles, TileData tData)
    {
        if (ignoreTiles != null)
        {
            for (int i = 0; i < ignoreTiles.Length; i++)
            {
                if (ignoreTiles[i] == tData.tile)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
