/*
 * Turns each map object whose type starts with "ice" into a collider under the given parent, built
 * from prefBox or prefPoly by InstanceTable.instantiateCollider.
 */
using UnityEngine;
using TMX;

public class InstanceIce : MonoBehaviour, ItmxObject
{
    public BoxCollider2D prefBox;
    public PolygonCollider2D prefPoly;

    public bool onTmxObject(InstanceManager obj, Transform parent, TMX.Object oData)
    {
        if (oData.type == null || !oData.type.StartsWith("ice"))
        {
            return false;
        }
        InstanceTable.instantiateCollider(parent, oData, prefBox, prefPoly);
        return true;
    }
}
