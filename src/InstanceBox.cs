/*
 * Breakable box that is placed from map tiles and drops loot when destroyed. onTmxTile clones this
 * prefab where the tile matches, or reports an ignored tile as used. When this box is the callback
 * of a Status, a killing hit calls onDie, which waits half a second before explosion spawns coins
 * (plus a cap for treasure boxes) and destroys the box.
 */
using UnityEngine;

public class InstanceBox : MonoBehaviour, ITmxTile, IStatus
{
    public TypeBox type;
    public Sprite tile;
    public Vector3 offset;
    public Sprite[] ignoreTiles;

    /// <summary>
    /// Returns true when the tile was used, either by spawning a box or because it is in the ignore
    /// list; false means this handler did not take it.
    /// </summary>
    public bool onTmxTile(InstanceManager obj, TileData tData)
    {
        if (tile == tData.tile)
        {
            Instantiate(this, tData.pos + offset, Quaternion.identity, tData.parent);
            return true;
        }
        return InstanceTile.listIgnore(ignoreTiles, tData);
    }

    /// <summary>
    /// Left empty, so a hit that does not kill has no effect on a box.
    /// </summary>
    public void onHit()
    {
    }

    public void onDie()
    {
        Invoke("explosion", 0.5f);
    }
    
    void explosion()
    {
        if (type == TypeBox.normal)
        {
            // Normal and explosive boxes drop the same three coins here.
            AssetsTable.instantiateCoin(transform.position, transform.parent, 3);
        }
        else if (type == TypeBox.explosive)
        {
            AssetsTable.instantiateCoin(transform.position, transform.parent, 3);
        }
        else if (type == TypeBox.treasure)
        {
            AssetsTable.instantiateCap(transform.position + Vector3.up*0.5f, transform.parent);
            AssetsTable.instantiateCoin(transform.position, transform.parent, 3);
        }
        Destroy(gameObject);
    }
}
