/*
 * Builds the splash and title scenes and the menu pieces the level reuses. style makes the shared
 * button look and sounds. control adds a captioned, localized row under a Menu, and button puts a
 * Button on that row. menu registers the style calls on the menu's onEnable, and ui adds the event
 * system and MenuManager. title assembles the levels, options and main menus as prefab assets,
 * each scaling in when enabled, and hands main to the MenuManager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>The splash and title scenes, and the menu parts the level scene shares.</summary>
public static class Menus {
    /// <summary>
    /// Set only while the title scene is built, and read later to report the options' values.
    /// </summary>
    public static Menu options;

    public static ButtonStyleTable style() {
        var s = asset<ButtonStyleTable>("buttonStyle");
        s.colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.yellow, colorMultiplier = 1 };
        var font = new Font { name = "font" };
        s.normal = new ButtonStyleTable.TText { font = font, fontSize = 16 };
        s.dropDown = new ButtonStyleTable.TText { font = font, fontSize = 14 };
        s.dropDownItem = new ButtonStyleTable.TText { font = font, fontSize = 12 };
        // The five clips are assigned in the order they are named.
        var c = clips("select", "submit", "cancel", "pauseIn", "pauseOut");
        (s.sfxSelect, s.sfxSubmit, s.sfxCancel, s.sfxPauseIn, s.sfxPauseOut) = (c[0], c[1], c[2], c[3], c[4]);
        return s;
    }

    /// <summary>A captioned control under the menu, one row below the last; the caption is a localized id.</summary>
    public static GameObject control(Menu m, string id) {
        // The row is placed by the menu's child count, counting this new child: the first control
        // sits at y 0 and the third at -80. Any other child, like the title text, also takes a
        // row.
        var go = obj(id, m.transform);
        ((RectTransform)go.AddComponent<RectTransform>()).anchoredPosition = new Vector2(0, -40 * (m.transform.childCount - 1));
        var caption = add<Text>(obj("caption", go.transform), t => t.text = id);
        caption.gameObject.AddComponent<LocalizedText>();
        go.AddComponent<ButtonSfx>();
        return go;
    }

    public static Button button(Menu m, string id, Action<Button> init = null) {
        var b = control(m, id).AddComponent<Button>();
        init?.Invoke(b);
        return b;
    }

    /// <summary>The style is applied each time the menu opens, as the scene's onEnable calls did.</summary>
    public static void menu(Menu m, ButtonStyleTable s) {
        m.buttonStyle = s;
        // Both style calls receive the menu's own object each time onEnable fires.
        m.onEnable.AddPersistentListener<GameObject>(s.setAllStyles, m.gameObject);
        m.onEnable.AddPersistentListener<GameObject>(s.setAllText, m.gameObject);
        // An unset firstSelected falls back to the first child; one set earlier is kept.
        if (m.firstSelected == null && m.transform.childCount > 0) m.firstSelected = m.transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// A level passes no main menu, and the title passes no pause menu.
    /// </summary>
    public static MenuManager ui(Menu main, Menu pause) {
        var go = obj("ui");
        go.AddComponent<EventSystem>();
        go.AddComponent<InputModule>();
        go.AddComponent<AudioSource>();
        return add<MenuManager>(go, mm => { mm.mainMenu = main; mm.pause = pause; });
    }

    public static void splash() {
        // The splash scene only loads the menu scene, with a delay of 1.
        add<LoadScene>(obj("splash"), l => { l.scene = "menu"; l.delay = 1; });
    }

    /// <summary>The GameMaster with its settings and the SaveMaster that every scene holds.</summary>
    public static void masters() {
        var gm = add<GameMaster>(obj("gameMaster"));
        var audio = asset<AudioSettings>("audioSettings");
        audio.mixer = new AudioMixer { name = "mixer" };
        // Settings are added in this order: game, video, audio.
        gm.settings.AddRange(new Settings[] { asset<GameSettings>("gameSettings"), asset<VideoSettings>("videoSettings"), audio });
        obj("saveMaster").AddComponent<SaveMaster>();
    }

    public static void title() {
        var s = style();
        masters();
        add<GameAssets>(obj("gameAssets"), g => { g.gameObject.AddComponent<AudioSource>(); g.assetsTable = asset<AssetsTable>("assets"); });

        var levels = Host.asset(obj("levels")).AddComponent<Menu>();
        var grid = obj("grid", levels.transform);
        // The levels grid gets a ButtonGenerator with 26 on and 26 off sprites and a template
        // button, mapA.
        var gen = add<ButtonGenerator>(grid, g => { g.on = sprites("on", 26); g.off = sprites("off", 26); });
        var first = obj("mapA", grid.transform);
        first.AddComponent<RectTransform>();
        add<Text>(obj("caption", first.transform), t => t.text = "level");
        first.AddComponent<ButtonSfx>();
        first.AddComponent<Button>();
        // The template starts with the first on and off sprites and a locked sprite of its own.
        gen.button = add<ButtonLevel>(first, b => {
            b.image = first.AddComponent<Image>();
            b.star = add<Image>(obj("star", first.transform));
            (b._on, b.off, b.locked) = (gen.on[0], gen.off[0], new Sprite { name = "locked" });
        });
        // Gerar is invoked only after gen.button and its sprites are set.
        Build.menu(gen, "Gerar");
        levels.firstSelected = first;
        button(levels, "back").gameObject.AddComponent<ButtonBack>();
        menu(levels, s);

        options = Host.asset(obj("options")).AddComponent<Menu>();
        options.gameObject.AddComponent<UISettings>();
        // The four dropdowns are the menu's first four children, so GetChild 0 to 3 below map to
        // language, quality, resolution and controls. Reordering this array would attach the wrong
        // components.
        foreach (var id in new[] { "language", "quality", "resolution", "controls" }) {
            var d = control(options, id).AddComponent<Dropdown>();
            d.captionText = add<Text>(obj("value", d.transform));
        }
        options.transform.GetChild(0).gameObject.AddComponent<DropdownLanguages>();
        options.transform.GetChild(1).gameObject.AddComponent<DropdownQuality>();
        options.transform.GetChild(2).gameObject.AddComponent<DropdownResolutions>();
        var controls = options.transform.GetChild(3).gameObject;
        // Each controls option is an empty child object, in the listed order.
        add<DropdownControls>(controls, d => d.controls = new[] { "automatic", "keyboard", "xbox", "playstation" }.Select(n => obj(n, controls.transform)).ToArray());
        control(options, "fullscreen").AddComponent<Toggle>().gameObject.AddComponent<ToggleFullScreen>();
        add<SliderBrightness>(control(options, "brightness").AddComponent<Slider>().gameObject, b => b.defaultValue = 10);
        // One volume slider per TAudio value, named by the value's ToString and defaulting to 10.
        foreach (var t in new[] { AudioSettings.TAudio.master, AudioSettings.TAudio.music, AudioSettings.TAudio.sfx })
            add<SliderAudioVolume>(control(options, t.ToString()).AddComponent<Slider>().gameObject, v => { v.type = t; v.defaultValue = 10; });
        button(options, "reset").gameObject.AddComponent<ButtonResetDefault>();
        button(options, "save").gameObject.AddComponent<ButtonSaveConfirm>();
        button(options, "back").gameObject.AddComponent<ButtonBack>();
        menu(options, s);

        var main = Host.asset(obj("main")).AddComponent<Menu>();
        // The title Text is child 0 of main, so the first button, play, is child 1 and lands one
        // row down at y -40.
        var title = add<Text>(obj("title", main.transform), t => t.text = "title");
        title.gameObject.AddComponent<RectTransform>();
        var marks = add<TextMarks>(title.gameObject, m => {
            m.coin1 = obj("coin1", title.transform).AddComponent<RectTransform>() as RectTransform;
            m.coin2 = obj("coin2", title.transform).AddComponent<RectTransform>() as RectTransform;
        });
        // TextMarks.updateCoins runs whenever the localized title text updates.
        title.gameObject.AddComponent<LocalizedTextEvent>().onUpdate.AddPersistentListener(marks.updateCoins);
        button(main, "play", b => add<ButtonLoadScene>(b.gameObject, l => l.sceneName = "mapA"));
        button(main, "levels", b => add<ButtonMenu>(b.gameObject, m => m.prefMenu = levels));
        button(main, "options", b => add<ButtonMenu>(b.gameObject, m => m.prefMenu = options));
        button(main, "quit", b => b.gameObject.AddComponent<ButtonQuit>());
        // Selection starts on play, skipping the title text at child 0.
        main.firstSelected = main.transform.GetChild(1).gameObject;
        menu(main, s);
        foreach (var m in new[] { levels, options, main }) {
            // time and timeDisable are both 0.2 through the chained assignment, and play runs each
            // time the menu is enabled.
            var scale = add<ObjScale>(m.gameObject, o => o.time = o.timeDisable = 0.2f);
            m.onEnable.AddPersistentListener(scale.play);
        }

        var manager = ui(main, null);
        // marks sits under the MenuManager object and holds two coin RectTransforms, as TextMarks
        // does.
        add<ButtonMarks>(obj("marks", manager.transform), m => {
            m.coin1 = obj("coin1", m.transform).AddComponent<RectTransform>() as RectTransform;
            m.coin2 = obj("coin2", m.transform).AddComponent<RectTransform>() as RectTransform;
        });
    }
}
