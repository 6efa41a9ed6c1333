/*
 * Classes mirroring the Tiled TMX map format for XmlSerializer: tilesets with their image,
 * terrains and tiles, tile layers with their gid data, and object groups with objects and polygon
 * shapes. Fields marked with Xml attributes take their values from the file's attributes, elements
 * and text. The rest hold run-time values, such as the map back-references, decoded gids in
 * Data.ids, points in Polygon.values and the sprite set bound to a tileset through obj.
 */
using System.Xml.Serialization;
using System;
using UnityEngine;

namespace TMX {
	// ================================================================================================
	// ================================================================================================
	// TILESET

	[Serializable]
	public class Tileset {
		
		[NonSerialized]
		[HideInInspector]
		public Map map;					// Referencia ao mapa
		
		/// <summary>
		/// A gid from firstgid up to the next tileset's firstgid is tile (gid - firstgid) of this
		/// tileset.
		/// </summary>
		[XmlAttribute]
		public int firstgid;
		
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public int tilewidth;
		
		[XmlAttribute]
		public int tileheight;
		
		[XmlAttribute]
		public int tilecount;
		
		[XmlAttribute]
		public int columns;
		
		/// <summary>
		/// Path of an external tileset; embedded tilesets carry an image element instead.
		/// </summary>
		[XmlAttribute]
		public string source;
		
		[XmlElement("image")]
		public Image image;
		
		[XmlArray("terraintypes")]
		[XmlArrayItem("terrain")]
		public Terrain[] terrainTypes;
		
		[XmlElement("tile")]
		public Tile[] tiles;

		/// <summary>
		/// Set when the map is built: InstanceManager stores the matching tilesetTable entry here
		/// and reads it as a TilesetSprite.
		/// </summary>
		public object obj;
		
		/// <summary>
		/// Prefers the image path, then the external tileset path, and returns an empty string
		/// rather than null.
		/// </summary>
		public string getSource() {
			if (image != null && image.source != null) return image.source;
			else if (source != null) return source;
			return string.Empty;
		}
	}
	
	[Serializable]
	public class Image {
		
		[XmlAttribute]
		public string source;
		
		[XmlAttribute]
		public int width;
		
		[XmlAttribute]
		public int height;
	}
	
	[Serializable]
	public class Terrain {
		
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public int tile;
	}

	[Serializable]
	public class Tile {

		[XmlAttribute]
		public int id;

		[XmlAttribute]
		public string terrain;	//Terrainset ex: "0,0,0,0" == índice 0

		/// <summary>
		/// Drops the commas and parses the digits as one number: "1,0,2,3" gives "1023" and so
		/// 1023.
		/// </summary>
		public int terrainId {
			get {
				return int.Parse(terrain.Replace(",", string.Empty));
			}
		}
	}
	
	
	
	// ================================================================================================
	// ================================================================================================
	// LAYER
	
	
	[Serializable]
	public class Layer {
		
		[NonSerialized]
		[HideInInspector]
		public Map map;					// Referencia ao mapa
		
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public int width;
		
		[XmlAttribute]
		public int height;
		
		/// <summary>
		/// Pixel offsets; InstanceManager divides them by PPU and halves them when placing tiles,
		/// and InstanceTable uses them as-is for the default layer position.
		/// </summary>
		[XmlAttribute]
		public int offsetx;
		
		[XmlAttribute]
		public int offsety;
		
		[XmlElement("data")]
		public Data data;

		/// <summary>
		/// Row-major lookup: cell (3, 2) of a 10-wide layer reads ids[23]; cells outside the layer
		/// read as 0, the empty gid.
		/// </summary>
		public int getId(int x, int y) {
			if (x < 0 || y < 0 || x >= width || y >= height)
				return 0;
			return data.ids[x + y * width];
		}
	}
	
	[Serializable]
	public class Data {
		
		[XmlAttribute]
		public string encoding;
		
		/// <summary>
		/// Raw text of the data element, in the format named by encoding; ids holds the decoded
		/// gids read by Layer.getId.
		/// </summary>
		[XmlText]
		[HideInInspector]
		public string text;

		public int[] ids;
	}
	
	
	
	
	// ================================================================================================
	// ================================================================================================
	// OBJECT GROUP
	
	
	[Serializable]
	public class ObjectGroup {
		
		[NonSerialized]
		[HideInInspector]
		public Map map;					// Referencia ao mapa
		
		[XmlAttribute]
		public string name;
		
		[XmlElement("object")]
		public Object[] objects;
	}
	
	[Serializable]
	public class Object {
		
		[NonSerialized]
		[HideInInspector]
		public ObjectGroup objGroup; 	//Referência ao objectGroup pai
		
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public string type;
		
		[XmlAttribute]
		public int id;
		
		[XmlAttribute]
		public int gid;
		
		[XmlAttribute]
		public float x;
		
		[XmlAttribute]
		public float y;
		
		[XmlAttribute]
		public float width;
		
		[XmlAttribute]
		public float height;
		
		[XmlElement("polygon")]
		public Polygon polygon;
		
		/// <summary>
		/// Both shapes share the Polygon type; getPolygon tells them apart by setting type.
		/// </summary>
		[XmlElement("polyline")]
		public Polygon polyline;

		/// <summary>
		/// Returns the polygon if it is not null by isNull, else the polyline on the same test,
		/// else null, and tags the result so callers know whether the shape is closed.
		/// </summary>
		public Polygon getPolygon() {
			if (polygon != null && !polygon.isNull()) {
				polygon.type = "polygon";
				return polygon;
			}
			if (polyline != null && !polyline.isNull()) {
				polyline.type = "polyline";
				return polyline;
			}
			return null;
		}
	}
	
	[Serializable]
	public class Polygon {
		
		[XmlAttribute]
		[HideInInspector]
		public string points;

		[HideInInspector]
		public string type;

		public Vector2[] values;

		/// <summary>
		/// True only when both points and type are empty, so once getPolygon has set type the shape
		/// never counts as null again.
		/// </summary>
		public bool isNull() {
			if (string.IsNullOrEmpty(points) && string.IsNullOrEmpty(type)) return true;
			return false;
		}
	}
}
