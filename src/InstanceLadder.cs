/*
 * Builds a ladder from each map object whose type starts with "ladder": the clone is centred on
 * the object's rectangle, its box collider takes the object's height and its platform transform is
 * moved to the object's top edge.
 */
using UnityEngine;
using TMX;

public class InstanceLadder : MonoBehaviour, ItmxObject
{
    public Transform platform;

    public bool onTmxObject(InstanceManager obj, Transform parent, TMX.Object oData)
    {
        if (oData.type == null || !oData.type.StartsWith("ladder"))
        {
            return false;
        }
        // oData.y is the top edge here; for example x = 4, y = 10, width = 1, height = 6 gives a
        // centre of (4.5, 7).
        Vector3 pos = new Vector3(oData.x + (oData.width / 2), oData.y - (oData.height / 2), parent.position.z);
        var ladder = Instantiate(this, pos, Quaternion.identity, parent);
        ladder.setData(oData);
        return true;
    }

    void setData(TMX.Object oData)
    {
        name = oData.type + " (" + oData.id + ")";

        BoxCollider2D box = GetComponent<BoxCollider2D>();
        box.size = new Vector2(box.size.x, oData.height);

        // Only y changes, so the platform keeps its x and z.
        platform.position = new Vector3(platform.position.x, oData.y, platform.position.z);
    }
}
