/*
 * Reads map objects whose type starts with "water", records their rectangles for the water
 * material and for InstanceMap.waterBounds, and builds colliders for them. Each rectangle is
 * stored as (left, top, right, bottom) and written to the material slot _WaterBounds1, 2 and so on
 * in the order found; onInitLevel later rewrites slots 1 to 3. A collider is built unless the type
 * contains "rect".
 */
using System.Collections.Generic;
using UnityEngine;
using TMX;

public class InstanceWater : MonoBehaviour, ItmxObject
{
    public Material matWater;
    public BoxCollider2D prefBox;
    public PolygonCollider2D prefPoly;

    public bool onTmxObject(InstanceManager obj, Transform parent, TMX.Object oData)
    {
        if (oData.type == null || !oData.type.StartsWith("water"))
        {
            return false;
        }
        // A rectangle is only recorded when it has a positive size and the type does not contain
        // "trigger".
        if (oData.width > 0 && oData.height > 0 && !oData.type.Contains("trigger"))
        {
            var pos = new Vector4(oData.x, oData.y, oData.x + oData.width, oData.y - oData.height);
            obj.instanceMap.waterRects.Add(pos);
            // Count after Add is 1-based, so the first rectangle goes to _WaterBounds1 and a
            // fourth would go to _WaterBounds4.
            matWater.SetVector("_WaterBounds" + obj.instanceMap.waterRects.Count, pos);
        }
        if (!oData.type.Contains("rect"))
        {
            InstanceTable.instantiateCollider(parent, oData, prefBox, prefPoly);
        }
        return true;
    }

    public void onInitLevel(List<Vector4> waterRects)
    {
        // Only three slots are set: with two rectangles, slot 3 gets Vector4.zero, and rectangles
        // past the third are not sent.
        for (int i = 1; i <= 3; i++)
        {
            if (waterRects.Count >= i)
            {
                matWater.SetVector("_WaterBounds" + i, waterRects[i -1]);
            }
            else
            {
                matWater.SetVector("_WaterBounds" + i, Vector4.zero);
            }
        }
    }
}
