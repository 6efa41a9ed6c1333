/*
 * Turns each map polyline whose type starts with "line" into a transform with one child point per
 * vertex, and records it in the map's lines list. InstancePlatform later searches these lines for
 * one that starts at its own position.
 */
using UnityEngine;
using TMX;

public class InstanceLine : MonoBehaviour, ItmxObject
{
    public Transform[] points;

    public bool onTmxObject(InstanceManager obj, Transform parent, TMX.Object oData)
    {
        if (oData.type == null || !oData.type.StartsWith("line"))
        {
            return false;
        }
        var pos = new Vector3(oData.x, oData.y, parent.position.z);
        InstanceLine inst = Instantiate(this, pos, Quaternion.identity, parent);
        inst.setData(oData);
        obj.instanceMap.lines.Add(inst);
        return true;
    }

    void setData(TMX.Object oData)
    {
        name = oData.type + " (" + oData.id + ")";
        int i = 0;
        // Vertices are offsets from the object's origin, so each point sits at the clone's
        // position plus the vertex; origin (2, 5) and vertex (3, 0) give (5, 5).
        points = new Transform[oData.polyline.values.Length];
        foreach (Vector2 v in oData.polyline.values)
        {
            var inst = InstanceManager.newObj("p" + i, transform);
            points[i] = inst;
            inst.position = transform.position + new Vector3(v.x, v.y, 0);
            i++;
        }
    }
}
