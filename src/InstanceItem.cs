/*
 * Spawns a copy of this item prefab at every tile whose sprite matches tile, shifted by offset;
 * tiles in ignoreTiles are reported as used but spawn nothing.
 */
using UnityEngine;

public class InstanceItem : MonoBehaviour, ITmxTile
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
        return InstanceTile.listIgnore(ignoreTiles, tData);
    }
}
