/*
 * Drives the game from the command line without the editor. register maps scene names to their
 * builders, and Main loads either a level or the splash scene. Each space-separated key token then
 * goes through play, which holds inputs for a number of frames and releases them. After each token
 * Main prints the level or menu state and any new log lines, plus a changed settings0 preference
 * in menu mode. It stops early once the host quits.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes, runs frames, feeds keys and prints what happened.
///   level &lt;map.tmx&gt; "&lt;keys&gt;"   menu "&lt;keys&gt;"   editor &lt;tileset.png&gt;
/// A key token is name[+name...][*frames]: right left up down jump fire roll pause submit cancel wait.
/// </summary>
public static class Program {
    public static void register() {
        Host.register("splash", Menus.splash);
        Host.register("menu", Menus.title);
        // map?.tmx matches exactly one character after map, as in mapA.tmx, and each map registers
        // under its file name. The path is copied to a local so each lambda keeps its own file.
        foreach (var map in Directory.GetFiles(Application.dataPath + "/Maps", "map?.tmx")) {
            var path = map;
            Host.register(Path.GetFileNameWithoutExtension(map), () => LevelScene.scene(path));
        }
    }

    /// <summary>Holds the keys of one token for its frames, then lets go for one frame.</summary>
    public static void play(string token) {
        var parts = token.Split('*');
        // A token with no count lasts one frame. "right+jump*10" sets Horizontal and Jump, runs 10
        // frames, releases all input and runs one more frame, 11 in all. int.Parse throws on a
        // count that is not a number.
        int frames = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        foreach (var key in parts[0].Split('+')) {
            switch (key) {
                case "right": Input.set("Horizontal", 1); break;
                case "left": Input.set("Horizontal", -1); break;
                case "up": Input.set("Vertical", 1); break;
                case "down": Input.set("Vertical", -1); break;
                case "jump": Input.set("Jump", 1); break;
                case "fire": Input.set("Fire", 1); break;
                case "roll": Input.set("Roll", 1); break;
                // Pause and submit each set two input names, so either name sees the press.
                case "pause": Input.set("xbox.Pause", 1); Input.set("gen.Pause", 1); break;
                case "submit": Input.set("xbox.Submit", 1); Input.set("gen.Submit", 1); break;
                case "cancel": Input.set("Cancel", 1); break;
                case "wait": break;
                default: throw new ArgumentException("unknown key: " + key);
            }
        }
        // Stops early if a frame made the host quit.
        for (int i = 0; i < frames && !Host.quit; i++) Host.frame();
        Input.releaseAll();
        Host.frame();
    }

    public static string levelState() {
        var p = LevelScene.boy;
        if (!p) return "scene " + Host.sceneName;
        var info = p.anim.GetCurrentAnimatorStateInfo(0);
        // Reports the first listed state the animator is in, or nothing when none matches.
        var state = new[] { "idle", "run", "jump", "fall", "wall", "bow", "roll", "climb", "die" }.FirstOrDefault(info.IsName);
        return $"scene {Host.sceneName} pos {p.transform.position} state {state} hp {p.status.hp} coins {LevelScene.hud.textCoins.text} caps {((StatusHud)p.status).numCaps}"
            + $" camera {p.camera.transform.position} bg {p.camera.GetComponent<CameraBG>().posCamera.position} size {p.camera.orthographicSize}"
            + (Time.timeScale == 0 ? " paused, selected " + selected() : "");
    }

    static GameObject sel => EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;

    /// <summary>The selected control and its caption.</summary>
    static string selected() => sel ? sel.name + " \"" + sel.GetComponentInChildren<Text>()?.text + "\"" : "none";

    public static string menuState() {
        var s = "scene " + Host.sceneName + " selected " + selected();
        var level = sel ? sel.GetComponent<ButtonLevel>() : null;
        // For a level button, this adds the name of the sprite it shows and whether its star is
        // on.
        if (level) s += " shows " + level.image.sprite.name + (level.star.gameObject.activeSelf ? " with star" : "");
        var o = Menus.options ? optionValues() : null;
        return o == null ? s : s + "\n  options " + o;
    }

    static string optionValues() {
        // Values come from the live UISettings under the event system. Entries with no dropdown,
        // slider or toggle value, such as buttons, end in "=" and are dropped.
        var live = EventSystem.current?.GetComponentsInChildren<UISettings>().FirstOrDefault();
        if (!live) return null;
        return string.Join(", ", live.GetComponentsInChildren<Selectable>(true).Select(c =>
            c.name + "=" + (c is Dropdown d ? d.captionText.text : c is Slider sl ? sl.value.ToString() : c is Toggle t ? t.isOn.ToString() : "")).Where(x => !x.EndsWith("=")));
    }

    public static int Main(string[] args) {
        if (args.Length < 2) {
            Console.Error.WriteLine("usage: level <map.tmx> \"<keys>\" | menu \"<keys>\" | editor <tileset.png>");
            return 1;
        }
        // A fixed seed makes every run produce the same random values.
        UnityEngine.Random.InitState(1);
        register();
        if (args[0] == "editor") return Editor.run(args[1]);
        string prefs = null;
        if (args[0] == "level") {
            // A level run registers the given file under "level" with its full path and loads it
            // directly; a menu run starts at the splash scene.
            Host.register("level", () => LevelScene.scene(Path.GetFullPath(args[1])));
            Host.load("level");
        } else Host.load("splash");
        // The keys are always the last argument.
        var keys = args[args.Length - 1];
        Console.WriteLine("start: " + (args[0] == "level" ? levelState() : menuState()));
        foreach (var token in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            int from = Host.log.Count;
            play(token);
            // The level report is used only while the player exists and the scene is not the menu.
            Console.WriteLine(token + ": " + (LevelScene.boy && Host.sceneName != "menu" ? levelState() : menuState()));
            foreach (var line in Host.log.Skip(from)) Console.WriteLine("  " + line);
            var now = PlayerPrefs.GetString("settings0", null);
            // settings0 is printed only in menu mode, and only when it changes to a non-null
            // value.
            if (now != prefs && now != null && args[0] == "menu") Console.WriteLine("  PlayerPrefs settings0 = " + now);
            prefs = now;
            if (Host.quit) break;
        }
        return 0;
    }
}
