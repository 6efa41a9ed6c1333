/*
 * Checks that TMX_MapLoader.loadMap reads a map file written by the world's map helper, including
 * its grid size, its tile ids and its objects converted to world units.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MapTests : World {
    [Fact]
    public void loadMap_scales_by_ppu_flips_y_and_reads_polygons() {
        var path = map(@"<object id=""7"" type=""ice"" x=""64"" y=""32"" width=""32"" height=""16""/>
 <object id=""8"" x=""16"" y=""48""><polygon points=""0,0 32,-16 64.5,0""/></object>", "0 1 2", "3 0 0");
        var loader = new GameObject("loader").AddComponent<TMX_MapLoader>();
        loader.filename = path;

        var culture = CultureInfo.CurrentCulture;
        // pt-BR uses a comma as the decimal separator, so "64.5" only parses right if the loader
        // ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        var loaded = loader.loadMap();
        CultureInfo.CurrentCulture = culture;

        // The rows "0 1 2" and "3 0 0" give width 3, height 2, and ids stored row by row.
        Assert.Equal((3, 2), (loaded.width, loaded.height));
        Assert.Equal(new[] { 0, 1, 2, 3, 0, 0 }, loaded.layers[0].data.ids);
        var ice = loaded.objectGroups[0].objects[0];
        // Pixels are divided by 32: x 64 becomes 2, width 32 becomes 1, height 16 becomes 0.5, and
        // y 32 flips to -1.
        Assert.Equal(("ice", 7, 2f, -1f, 1f, 0.5f), (ice.type, ice.id, ice.x, ice.y, ice.width, ice.height));
        // Polygon points get the same scaling and y flip, so (32,-16) becomes (1, 0.5) and 64.5
        // becomes 2.015625.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0.5f), new Vector2(2.015625f, 0) }, loaded.objectGroups[0].objects[1].polygon.values);
        Assert.Same(loaded.objectGroups[0], ice.objGroup);
    }
}
