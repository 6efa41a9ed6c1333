/*
 * Per-level store that the map handlers fill while the map is built: layers, line paths, water
 * rectangles and hide triggers. Start hands the water rectangles to the water component, and clear
 * empties all four lists.
 */
using System.Collections.Generic;
using UnityEngine;
using TMX;

public class InstanceMap : MonoBehaviour
{
    [Header("References")]
    public InstanceWater instWater;
    public List<Transform> layers = new List<Transform>();
    public List<InstanceLine> lines = new List<InstanceLine>();
    public List<Vector4> waterRects = new List<Vector4>();
    public List<InstanceHide> hides = new List<InstanceHide>();

    void Start()
    {
        instWater.onInitLevel(waterRects);
    }

    public void clear()
    {
        layers.Clear();
        lines.Clear();
        waterRects.Clear();
        hides.Clear();
    }

    public bool waterBounds(Vector3 pos)
    {
        foreach (Vector4 v in waterRects)
        {
            // Each Vector4 is (left, top, right, bottom) with top above bottom, as built by
            // InstanceWater; points on the edges count as inside.
            if (pos.x >= v.x && pos.y <= v.y && pos.x <= v.z && pos.y >= v.w)
            {
                return true;
            }
        }
        return false;
    }
}
