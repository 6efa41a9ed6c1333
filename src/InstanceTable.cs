/*
 * An asset that decides what each TMX object, layer and tile becomes. Each instantiate method
 * offers the item to its handler list in order (onObjects, onLayers, onTiles) and stops at the
 * first handler that claims it; otherwise it falls back to a default: a collider, a plain layer
 * transform or a SpriteRenderer. clear resets the shared layer depth and the water material's
 * bounds before a rebuild.
 */
using UnityEngine;

[CreateAssetMenu]
public class InstanceTable : ScriptableObject {
	public Material matWater;
	public SpriteRenderer prefTile;
	public BoxCollider2D prefBox;
	public PolygonCollider2D prefPoly;

	public MonoBehaviour[] onObjects;
	public MonoBehaviour[] onLayers;
	public MonoBehaviour[] onTiles;

	/// <summary>
	/// Depth for the next layer: each created layer lowers it by 0.1, so the first layer gets 0,
	/// the second -0.1, the third -0.2.
	/// </summary>
	public static float zLayer = 0;

	public void clear() {
		zLayer = 0;
		matWater.SetVector("_WaterBounds1", Vector4.zero);
		matWater.SetVector("_WaterBounds2", Vector4.zero);
		matWater.SetVector("_WaterBounds3", Vector4.zero);
	}

	public void instantiateObject(InstanceManager obj, Transform parent, TMX.Object oData) {
		for (int i = 0; i < onObjects.Length; i++) {
			// Entries not implementing ItmxObject are skipped with a warning; a handler returning
			// true consumes the object and stops the search.
			if (onObjects[i] is ItmxObject) {
				if ((onObjects[i] as ItmxObject).onTmxObject(obj, parent, oData))
					return;
			} else Debug.LogWarning("* '" + onObjects[i].name + "' não é do tipo ITmxObject!");
		}
		instantiateCollider(parent, oData, prefBox, prefPoly);
	}

	public static Collider2D instantiateCollider(Transform parent, TMX.Object oData, BoxCollider2D prefBox, PolygonCollider2D prefPoly) {
		// A positive size gives a box centered on the object: x 10, y 5, width 2, height 4 gives
		// center (11, 3) and size 2 by 4. Otherwise a polygon, if present, becomes a polygon
		// collider at the object's origin; anything else yields null.
		if (oData.width > 0 && oData.height > 0) {
			var pos = new Vector3(oData.x + oData.width / 2, oData.y - oData.height / 2, parent.position.z);
			var cPlat = Instantiate<BoxCollider2D>(prefBox, pos, Quaternion.identity, parent);
			string name = string.IsNullOrEmpty(oData.type)? "box" : oData.type;
			cPlat.name = name + " (" + oData.id + ")";
			cPlat.size = new Vector2(oData.width, oData.height);
			return cPlat;
		} else if (oData.polygon != null) {
			var cPlat = Instantiate<PolygonCollider2D>(prefPoly, new Vector3(oData.x, oData.y, parent.position.z), Quaternion.identity, parent);
			string name = string.IsNullOrEmpty(oData.type) ? "poly" : oData.type;
			cPlat.name = name + " (" + oData.id + ")";
			cPlat.points = oData.polygon.values;
			return cPlat;
		}
		return null;
	}

	public Transform instantiateLayer(InstanceManager obj, Transform parent, TMX.Layer lData){
		Transform lLayer = null;
		for (int i = 0; i < onLayers.Length; i++) {
			if (onLayers[i] is ItmxLayer) {
				// A handler claims the layer by returning a transform; the depth still moves on so
				// the next layer stays below it.
				lLayer = (onLayers[i] as ItmxLayer).onTmxLayer(obj, parent, lData);
				if (lLayer != null) {
					zLayer -= 0.1f;
					return lLayer;
				}
			} else Debug.LogWarning("* '" + onLayers[i].name + "' não é do tipo ITmxLayer!");
		}
		// Default layer: an empty object at the layer offset and current depth, registered in
		// instanceMap.layers.
		lLayer = InstanceManager.newObj(lData.name, parent);
		lLayer.position = new Vector3(lData.offsetx, lData.offsety, zLayer);
		obj.instanceMap.layers.Add(lLayer);
		zLayer -= 0.1f;
		return lLayer;
	}

	public void instantiateTile(InstanceManager obj, TileData tData) {
		// The tile whose sprite is the player's tile is not instantiated; the player is moved
		// there at z 0 plus its offset.
		if (obj.player.tile == tData.tile) {
			tData.pos.z = 0;
			obj.player.transform.position = tData.pos + obj.player.offset;
			return;
		}
		for (int i = 0; i < onTiles.Length; i++) {
			if (onTiles[i] is ITmxTile) {
				if ((onTiles[i] as ITmxTile).onTmxTile(obj, tData))
					return;
			} else Debug.LogWarning("* '" + onTiles[i].name + "' não é do tipo ITmxTile!");
		}
		SpriteRenderer cTile = Instantiate<SpriteRenderer>(prefTile, tData.pos, Quaternion.identity, tData.parent);
		cTile.sprite = tData.tile;
		
		// Tiles on layers whose name starts with "water" are drawn at half opacity.
		if (tData.layer.name.StartsWith("water")) {
			cTile.color = new Color(1, 1, 1, 0.5f);
		}
		// Tiles on layers starting with "obj" get the water material when their position, shifted
		// by 0.25 on each axis, lies inside the water bounds.
		if (tData.layer.name.StartsWith("obj") && obj.instanceMap.waterBounds(tData.pos + Vector3.one * 0.25f)) {
			cTile.sharedMaterial = matWater;
		}
	}
}
