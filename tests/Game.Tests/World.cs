using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh stand-in and game state for each test, with prefs in a temporary file.</summary>
public abstract class World : IDisposable {
    protected readonly string dir = Directory.CreateTempSubdirectory("game-tests").FullName;

    protected World() {
        Host.reset();
        PlayerPrefs.path = Path.Combine(dir, "prefs.json");
        PlayerPrefs.DeleteAll();
        set(typeof(StatusHud), "numCoins", 0);
        set(typeof(SaveMaster), "_saveSlot", null);
        set(typeof(SaveGame<SaveSlot>), "_instance", null);
        set(typeof(SaveGame<SaveSettings>), "_instance", null);
        set(typeof(GameMaster), "singleton", null);
        SaveMaster.currentLevel = 0;
        InputManager.opController = 0;
        Screen.SetResolution(1280, 720, true);
        QualitySettings.SetQualityLevel(0);
        Program.register();
    }

    static void set(Type t, string field, object value) =>
        t.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);

    /// <summary>Writes a map of 16 px tiles; rows of gids, one string a row, space separated.</summary>
    protected string map(string objects, params string[] rows) {
        int w = rows[0].Split(' ').Length;
        var data = string.Join(",\n", Array.ConvertAll(rows, r => r.Replace(' ', ',')));
        var path = Path.Combine(dir, "map.tmx");
        File.WriteAllText(path, $@"<map width=""{w}"" height=""{rows.Length}"" tilewidth=""16"" tileheight=""16"">
 <tileset firstgid=""1"" name=""tiles"" tilewidth=""16"" tileheight=""16""><image source=""tiles.png""/></tileset>
 <objectgroup name=""objects"">{objects}</objectgroup>
 <layer name=""obj"" width=""{w}"" height=""{rows.Length}""><data encoding=""csv"">{data}</data></layer>
</map>");
        return path;
    }

    /// <summary>Builds the level scene on that map, as the example's level command does, and runs a frame.</summary>
    protected Player level(string path) {
        Host.register("level", () => LevelScene.scene(path));
        Host.load("level");
        Host.frame();
        return LevelScene.boy;
    }

    protected static void keys(string tokens) {
        foreach (var t in tokens.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Program.play(t);
    }

    public void Dispose() {
        Host.reset();
        Directory.Delete(dir, true);
    }
}
