/*
 * Places a copy of this mushroom prefab on each matching map tile and plays its sprite animation
 * when jump is called. Tiles in the ignore list count as used without a spawn.
 */
using UnityEngine;
using TMX;

public class InstanceMushroom : MonoBehaviour, ITmxTile
{
    public Sprite tile;
    public Vector3 offset;
    public Sprite[] ignoreTiles;
    public SpriteAnim sAnim;

    public bool onTmxTile(InstanceManager obj, TileData tData)
    {
        if (tile == tData.tile)
        {
            Instantiate(this, tData.pos + offset, Quaternion.identity, tData.parent);
            return true;
        }
        return InstanceTile.listIgnore(ignoreTiles, tData);
    }

    public void jump()
    {
        sAnim.play();
    }
}
