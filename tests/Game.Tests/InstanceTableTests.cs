/*
 * Tests InstanceTable, which turns map objects into scene objects and tiles into sprites. The
 * first test calls instantiateObject directly. Each object is offered to the onObjects handlers in
 * order until one accepts it. An object nobody accepts becomes a copy of the box or polygon
 * collider prefab under the parent. The second test writes a small TMX file and loads it through
 * level(). It then checks tile transparency on water layers, the water material on obj tiles and
 * how gids map to sprites.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class InstanceTableTests : World {
    class Plain : MonoBehaviour { }

    class Taker : MonoBehaviour, ItmxObject {
        public string takes;
        public List<string> seen = new List<string>();
        /// <summary>
        /// Records every type it is offered and accepts only the one in takes, so the test can see
        /// which handler was reached.
        /// </summary>
        public bool onTmxObject(InstanceManager m, Transform parent, TMX.Object o) { seen.Add(o.type); return o.type == takes; }
    }

    [Fact]
    public void objects_go_to_the_first_handler_taking_them_wrong_types_warn_others_get_a_box_or_polygon() {
        var table = ScriptableObject.CreateInstance<InstanceTable>();
        table.prefBox = Host.asset(new GameObject("box")).AddComponent<BoxCollider2D>();
        table.prefPoly = Host.asset(new GameObject("poly")).AddComponent<PolygonCollider2D>();
        var first = new GameObject("first").AddComponent<Taker>();
        var second = new GameObject("second").AddComponent<Taker>();
        first.takes = second.takes = "ladder";
        table.onObjects = new MonoBehaviour[] { new GameObject("plain").AddComponent<Plain>(), first, second };
        var parent = new GameObject("objects").transform;
        parent.position = new Vector3(0, 0, -0.3f);
        var points = new[] { new Vector2(0, 0), new Vector2(1, -0.5f) };

        // first accepts the ladder, so no collider is made and second is never asked.
        table.instantiateObject(null, parent, new TMX.Object { id = 1, type = "ladder", x = 2, y = 5, width = 4, height = 2 });
        Assert.Equal(0, parent.childCount);
        table.instantiateObject(null, parent, new TMX.Object { id = 2, x = 2, y = 5, width = 4, height = 2 });
        table.instantiateObject(null, parent, new TMX.Object { id = 3, x = 1, y = 2, width = 0, polygon = new TMX.Polygon { values = points } });
        table.instantiateObject(null, parent, new TMX.Object { id = 4, type = "dot", x = 1, y = 2 });

        // plain does not implement ItmxObject, so each of the four objects logs this warning and
        // then moves on to the next handler.
        Assert.Equal(4, Host.log.Count(l => l == "Warning: * 'plain' não é do tipo ITmxObject!"));
        // first is offered all four objects. second only gets the three that first turned down.
        Assert.Equal((4, 3), (first.seen.Count, second.seen.Count));
        // Object 4 has a type nobody takes, no size and no polygon, so it adds no child.
        Assert.Equal(2, parent.childCount);
        var box = parent.GetChild(0).GetComponent<BoxCollider2D>();
        // The box's name comes from the prefab name plus the object id. Its centre is (x +
        // width/2, y - height/2) = (2 + 2, 5 - 1) = (4, 4), and it takes the parent's z of -0.3.
        Assert.Equal(("box (2)", new Vector3(4, 4, -0.3f), new Vector2(4, 2)), (box.name, box.transform.position, box.size));
        var poly = parent.GetChild(1).GetComponent<PolygonCollider2D>();
        // The polygon stays at the object's x and y, with its points copied unchanged.
        Assert.Equal(("poly (3)", new Vector3(1, 2, -0.3f), points), (poly.name, poly.transform.position, poly.points));
    }

    [Fact]
    public void tiles_on_water_layers_are_half_transparent_obj_tiles_inside_water_take_its_material_and_gids_count_from_their_tileset() {
        // The water object covers only column 0. The obj layer has tiles in columns 0 and 3, and
        // the back layer uses gid 22 from the second tileset.
        var path = Path.Combine(dir, "water.tmx");
        File.WriteAllText(path, @"<map width=""4"" height=""1"" tilewidth=""16"" tileheight=""16"">
 <tileset firstgid=""1"" name=""tiles"" tilewidth=""16"" tileheight=""16""><image source=""tiles.png""/></tileset>
 <tileset firstgid=""21"" name=""more"" tilewidth=""16"" tileheight=""16""><image source=""tiles.png""/></tileset>
 <objectgroup name=""objects""><object id=""1"" type=""water"" x=""0"" y=""0"" width=""16"" height=""16""/></objectgroup>
 <layer name=""water"" width=""4"" height=""1""><data encoding=""csv"">0,2,0,0</data></layer>
 <layer name=""obj"" width=""4"" height=""1""><data encoding=""csv"">1,0,0,1</data></layer>
 <layer name=""back"" width=""4"" height=""1""><data encoding=""csv"">0,0,22,0</data></layer>
</map>");
        level(path);
        var layers = LevelScene.manager.instanceMap.layers;
        // A layer has one child for each non-zero gid, so index 1 in obj is the tile in column 3.
        SpriteRenderer tile(string layer, int i) => layers.Single(l => l.name == layer).GetChild(i).GetComponent<SpriteRenderer>();

        Assert.Equal(0.5f, tile("water", 0).color.a);
        var (inside, outside) = (tile("obj", 0), tile("obj", 1));
        // The column 0 tile lies inside the water rectangle and gets matWater. The column 3 tile
        // lies outside and keeps no material.
        Assert.Same(LevelScene.manager.instanceTable.matWater, inside.sharedMaterial);
        Assert.Null(outside.sharedMaterial);
        Assert.Equal(1f, inside.color.a);
        // gid 22 is local tile 1 of "more" (22 - firstgid 21), the same image tile as gid 2 in
        // "tiles", and takes that sprite name.
        Assert.Equal("water", tile("back", 0).sprite.name);
    }
}
