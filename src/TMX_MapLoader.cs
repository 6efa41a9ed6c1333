/*
 * Loads a TMX XML map file into a TMX.Map and converts it for Unity. After deserializing, it links
 * each tileset, layer and object group back to the map and turns each layer's comma-separated tile
 * text into an int array. It also converts object positions, sizes and polygon points from pixels
 * to world units, negating y because TMX y grows downward and Unity y grows upward. Set filename
 * before calling loadMap; the result is also kept in the map field.
 */
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Globalization;
using TMX;
using UnityEngine;

public class TMX_MapLoader : MonoBehaviour {
    public string filename;
    public Map map;

    /// <summary>
    /// Pixels per world unit, so an x of 64 becomes 2.
    /// </summary>
    public static float PPU = 32.0f;

    public Map loadMap()
    {
		XmlSerializer xSerializer = new XmlSerializer (typeof(Map));
        FileStream fs = new FileStream(filename, FileMode.Open);
        XmlReader rdr = XmlReader.Create(fs);

        map = xSerializer.Deserialize (rdr) as Map;
		fs.Close ();
		if (map != null) {
			foreach (Tileset ts in map.tilesets) {
				ts.map = map;
			}
			foreach (Layer l in map.layers) {
				l.map = map;
				// int.Parse accepts whitespace such as line breaks around each value but throws on
				// an empty entry.
				string[] vals = l.data.text.Split (',');
				l.data.ids = new int[vals.Length];
				for (int i=0; i<vals.Length; i++) {
					l.data.ids [i] = int.Parse (vals [i]);
				}
				// Once parsed, the text is dropped, so ids is the only tile data kept.
				l.data.text = null;
			}
			foreach (ObjectGroup group in map.objectGroups) {
				group.map = map;
				if (group.objects == null)
					continue;
				foreach (TMX.Object obj in group.objects) {
					obj.objGroup = group;
					obj.x /= PPU;
					// Dividing by -PPU flips the axis, so a y of 64 becomes -2.
					obj.y /= -PPU;
					obj.width /= PPU;
					obj.height /= PPU;
					Polygon poly = obj.getPolygon ();
					if (poly == null)
						continue;
					string[] points = poly.points.Split (' ');
					poly.values = new Vector2[points.Length];
					for (int i=0; i<points.Length; i++) {
						string[] val = points [i].Split (',');
						// Each space-separated "x,y" pair is parsed with InvariantCulture and
						// scaled like the position, so "32,64" becomes (1,-2).
						poly.values [i] = new Vector2 (float.Parse (val [0], CultureInfo.InvariantCulture) / PPU, float.Parse (val [1], CultureInfo.InvariantCulture) / -PPU);
					}
					poly.points = null;
				}
			}
		}
		return map;
	}
}
