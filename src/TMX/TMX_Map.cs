using System.Xml.Serialization;
using System;

namespace TMX {
	// ================================================================================================
	// ================================================================================================
	// MAP

	[Serializable]
	[XmlRoot("map")]
	public class Map {
		
		/// <summary>
		/// Size in tiles.
		/// </summary>
		[XmlAttribute]
		public int width;
		
		[XmlAttribute]
		public int height;
		
		// XmlSerializer sets a missing element's array to null, even over an initial value, so
		// the getters give an empty array instead and a map without one of them still loads.
		private Tileset[] _tilesets;
		private Layer[] _layers;
		private ObjectGroup[] _objectGroups;
		
		[XmlElement("tileset")]
		public Tileset[] tilesets {
			get { return _tilesets ?? new Tileset[0]; }
			set { _tilesets = value; }
		}
		
		[XmlElement("layer")]
		public Layer[] layers {
			get { return _layers ?? new Layer[0]; }
			set { _layers = value; }
		}
		
		[XmlElement("objectgroup")]
		public ObjectGroup[] objectGroups {
			get { return _objectGroups ?? new ObjectGroup[0]; }
			set { _objectGroups = value; }
		}
	}
}
