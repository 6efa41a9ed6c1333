/*
 * Per-tile arguments for InstanceTable.instantiateTile: gid, cell, layer, parent, position and
 * sprite.
 */
using UnityEngine;

public class TileData {
	public int id;
	public int i;
	public int j;
	public TMX.Layer layer;
	public Transform parent;
	public Vector3 pos;
	public Sprite tile;
}
