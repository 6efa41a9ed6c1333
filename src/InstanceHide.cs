/*
 * Hidden-area trigger built from map data: a map object whose type starts with "hide" becomes a
 * collider that carries this component, and a map layer with the same name becomes the art it
 * reveals. The object pass adds each hide to the map's list, and the layer pass looks it up by
 * name to set layerHide, so objects must be read before layers. When the player enters, the
 * collider turns off, the sprites under this object and the layer are gathered, and Update fades
 * their alpha along curve over half a second before switching on vActive.
 */
using System.Collections.Generic;
using UnityEngine;
using TMX;

public class InstanceHide : MonoBehaviour, ItmxObject, ItmxLayer
{
    public Transform layerHide;
    public BoxCollider2D prefBox;
    public PolygonCollider2D prefPoly;
    public AnimationCurve curve;
    public GameObject[] vActive;
    [HideInInspector]
    public string layerName;

    Color cor = Color.white;
    SpriteRenderer[] vRender;
    float t;

    void Update()
    {
        // Time is doubled, so t passes 1 after half a second; curve maps t to the alpha shared by
        // all gathered sprites.
        t += Time.deltaTime * 2;
        cor.a = curve.Evaluate(t);
        for (int i = 0; i < vRender.Length; i++)
        {
            vRender[i].color = cor;
        }
        if (t > 1)
        {
            enabled = false;
            for (int i = 0; i < vActive.Length; i++)
            {
                vActive[i].SetActive(true);
            }
        }
    }

    public bool onTmxObject(InstanceManager obj, Transform parent, TMX.Object oData)
    {
        // Null type is checked first because StartsWith on null would throw.
        if (oData.type == null || !oData.type.StartsWith("hide"))
        {
            return false;
        }
        var col = InstanceTable.instantiateCollider(parent, oData, prefBox, prefPoly);
        // The InstanceHide is read from the returned collider's object, so the prefab used there
        // must carry this component.
        var hide = col.GetComponent<InstanceHide>();
        // The full type string, for example "hide1", is kept so that a layer with that exact name
        // can be matched to it.
        hide.layerName = oData.type;
        obj.instanceMap.hides.Add(hide);
        return true;
    }

    public Transform onTmxLayer(InstanceManager obj, Transform parent, Layer lData)
    {
        if (!lData.name.StartsWith("hide"))
        {
            return null;
        }
        // Each hide layer is created and registered even when no hide object matches it.
        var layer = InstanceManager.newObj(lData.name, parent);
        layer.position = new Vector3(lData.offsetx, lData.offsety, InstanceTable.zLayer);
        obj.instanceMap.layers.Add(layer);
        // Find returns null when no hide object has this layer name; the layer then stays shown.
        var inst = obj.instanceMap.hides.Find(o => { return o.layerName.Equals(lData.name);});
        if (inst != null) inst.layerHide = layer;
        return layer;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // The collider is turned off on the first player contact so the reveal starts only
            // once; sprites are gathered now, when the layer has been built.
            GetComponent<Collider2D>().enabled = false;
            var vRenders = new List<SpriteRenderer>();
            vRenders.AddRange(GetComponentsInChildren<SpriteRenderer>());
            vRenders.AddRange(layerHide.GetComponentsInChildren<SpriteRenderer>());
            vRender = vRenders.ToArray();
            enabled = true;
        }
    }
}
