/*
 * Builds a scene hierarchy from a TMX map: loadMap reads the map through the TMX_MapLoader on the
 * same object, then instantiateMap binds each tileset to a matching tilesetTable entry, clears the
 * previous instances, creates one child per object group filled with its objects, and creates each
 * layer with its tiles. Placing objects, layers and tiles is handed to instanceTable, which
 * receives this manager so it can reach instanceMap and player. Tilesets must be bound before
 * tiles are built, because getSprite reads the bound sprite sets.
 */
using UnityEngine;

public class InstanceManager : MonoBehaviour {
	public InstanceMap instanceMap;
	public InstanceTile player;
	public TilesetData tilesetTable;
	public InstanceTable instanceTable;
	public static float PPU = 32;
	
	private TMX.Map map;
	
	private TMX_MapLoader _mapLoader;
	public TMX_MapLoader mapLoader {
		
		get
		{
			if (_mapLoader == null)
			{
				_mapLoader = GetComponent<TMX_MapLoader>();
			}
			
			return _mapLoader;
		}
	}
	
	/// <summary>
	/// Editor action: reads the map file of mapLoader and builds it.
	/// </summary>
	[ContextMenu("Load map")]
	public void loadMap() {
		map = mapLoader.loadMap();
		instantiateMap();
	}
	
	private void instantiateMap() {
		foreach (var tileset in map.tilesets) {
			foreach (var tsSprite in tilesetTable.tilesets) {
				// Tilesets are matched by path suffix, so a table entry may name just the file
				// while the map stores a longer path; the first match wins.
				if (tileset.getSource().EndsWith(tsSprite.source)) {
					tileset.obj = tsSprite;
					break;
				}
			}
		}

		instanceMap.clear();
		instanceTable.clear();
		
		foreach (var objGroup in map.objectGroups) {
			var parent = newObj(objGroup.name, instanceMap.transform);
			if (objGroup.objects == null) continue;
			foreach (var objData in objGroup.objects) {
				instanceTable.instantiateObject(this, parent, objData);
			}
		}
		
		// One TileData and one position are reused for every tile, so handlers must copy any value
		// they keep.
		var tData = new TileData();
		var pos = Vector3.zero;
		foreach (var layer in map.layers) {
			Transform lLayer = instanceTable.instantiateLayer(this, instanceMap.transform, layer);
			
			// Cells are half a unit apart and map rows grow downward: cell (4, 2) with zero
			// offsets gives (4, -3), scaled to (2, -1.5); z then comes from the layer.
			for (int j = 0; j < map.height; j++) {
				for (int i = 0; i < map.width; i++) {
					tData.id = layer.getId(i, j);
					// Gid 0 is an empty cell, so nothing is created for it.
					if (tData.id == 0) continue;
					pos.x = i + layer.offsetx/PPU/2;
					pos.y = -j-1 - layer.offsety/PPU/2;
					pos *= 0.5f;
					pos.z = lLayer.position.z;
					tData.i = i;
					tData.j = j;
					tData.layer = layer;
					tData.parent = lLayer;
					tData.pos = pos;
					tData.tile = getSprite(tData.id);
					instanceTable.instantiateTile(this, tData);
				}
			}
		}
	}

	Sprite getSprite(int id) {
		var tilesets = map.tilesets;
		if (id <= 0) return null;
		// The gid belongs to the last tileset whose firstgid is not above it; that tileset's obj
		// must be a TilesetSprite. Subtracting its firstgid from the gid gives the sprite index.
		int t = 0;
		while (t + 1 < tilesets.Length && tilesets[t + 1].firstgid <= id) t++;
		return (tilesets[t].obj as TilesetSprite).sprites[id - tilesets[t].firstgid];
	}
	
	/// <summary>
	/// Creates an empty GameObject under parent and returns its transform.
	/// </summary>
	public static Transform newObj(string name, Transform parent) {
		var obj = (new GameObject(name)).transform;
		obj.parent = parent;
		return obj;
	}
}
