/*
 * Spawns a platform on each matching tile and, right after cloning, links it to any map line whose
 * first point lies within 0.1 units of it, enabling TransformKeys to move it between that line's
 * first two points. Lines must already be in the map's list when the tiles are read.
 */
using UnityEngine;
using TMX;

public class InstancePlatform : MonoBehaviour, ITmxTile
{
    public Sprite tile;
    public Vector3 offset;
    public Sprite[] ignoreTiles;

    public bool onTmxTile(InstanceManager obj, TileData tData)
    {
        if (tile == tData.tile)
        {
            InstancePlatform plat = Instantiate(this, tData.pos + offset, Quaternion.identity, tData.parent);
            plat.onInstantiate();
            return true;
        }
        return InstanceTile.listIgnore(ignoreTiles, tData);
    }

    void onInstantiate()
    {
        // The lookup climbs from the clone, so tData.parent must sit under an InstanceMap.
        InstanceMap map = GetComponentInParent<InstanceMap>();
        foreach (InstanceLine line in map.lines)
        {
            // Only x and y are compared, so depth does not block a match; if several lines start
            // here, the last one wins.
            if (((Vector2)line.points[0].position - (Vector2)transform.position).magnitude < 0.1f)
            {
                TransformKeys tKeys = GetComponent<TransformKeys>();
                tKeys.enabled = true;
                tKeys.p1 = line.points[0];
                tKeys.p2 = line.points[1];
            }
        }
    }
}
