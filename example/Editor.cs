/*
 * Runs the tileset tools without the editor. It loads a PNG into a texture, hands it to a
 * TilesetBorderGen and fires that component's two context-menu actions. It then reads the two
 * files those actions wrote back in and prints their sizes beside the source's. It ends by sorting
 * a three-entry TilesetData through its own context action and printing the new order.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>The editor's part: runs the tools' [ContextMenu] actions.</summary>
public static class Editor {
    public static int run(string png) {
        var go = new GameObject("tools");
        var tex = new Texture2D(1, 1) { name = Path.GetFileName(png) };
        tex.LoadImage(File.ReadAllBytes(png));
        var gen = go.AddComponent<TilesetBorderGen>();
        gen.tileset = tex;
        Build.menu(gen, "Gen tilesetBorder.png");
        Build.menu(gen, "Save screen.png");
        foreach (var name in new[] { "tilesetBorder.png", "screen.png" }) {
            var made = new Texture2D(1, 1);
            // These files are read from Application.dataPath, so the generator's two actions must
            // have written them there before this loop runs.
            made.LoadImage(File.ReadAllBytes(Application.dataPath + "/" + name));
            Console.WriteLine($"{name}: {made.width} x {made.height} from {tex.width} x {tex.height}");
        }
        var data = ScriptableObject.CreateInstance<TilesetData>();
        data.tilesets = new[] { new TilesetSprite { source = "water.png" }, new TilesetSprite { source = "tiles.png" }, new TilesetSprite { source = "caves.png" } };
        Build.menu(data, "Sort by source name");
        Console.WriteLine("tilesets sorted: " + string.Join(", ", Array.ConvertAll(data.tilesets, t => t.source)));
        return 0;
    }
}
