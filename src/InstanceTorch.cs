/*
 * Spawns a torch on each matching tile and, when the torch stands inside a hide trigger, hands its
 * vActive objects to that trigger. They are switched off at once and joined to the hide's own
 * vActive list, so they come on only after the hidden area is revealed. Hides must be registered
 * before torch tiles are read.
 */
using System.Collections.Generic;
using UnityEngine;
using TMX;

public class InstanceTorch : MonoBehaviour, ITmxTile
{
    public Sprite tile;
    public Vector3 offset;
    public Sprite[] ignoreTiles;
    public GameObject[] vActive;

    public bool onTmxTile(InstanceManager obj, TileData tData)
    {
        if (tile == tData.tile)
        {
            var inst = Instantiate(this, tData.pos + offset, Quaternion.identity, tData.parent);
            inst.onInstantiate();
            return true;
        }
        return InstanceTile.listIgnore(ignoreTiles, tData);
    }

    void onInstantiate()
    {
        InstanceMap map = GetComponentInParent<InstanceMap>();
        foreach (InstanceHide hide in map.hides)
        {
            Collider2D col = hide.GetComponent<Collider2D>();
            // Only the first hide whose collider contains the torch position takes its objects.
            if (col.OverlapPoint(transform.position))
            {
                var active = new List<GameObject>(vActive);
                active.ForEach(o => { o.SetActive(false); });
                active.AddRange(hide.vActive);
                hide.vActive = active.ToArray();
                break;
            }
        }
    }
}
