/*
 * Runs the game end to end. Most tests build a small level from object boxes and tile gids through
 * play(), map() and level(). Menu tests start a scene with Host.load. Each test then drives the
 * game with scripted key sequences through keys() and checks the results: positions, animator
 * states, HUD images, saved slots, settings, scene names and lines in Host.log. Log lines such as
 * "[sound] jump" or "[scene] level" show that a side effect happened without a real audio or scene
 * system. Static state, such as the HUD coin count, the save instance and Screen, is set or
 * restored by reflection or direct calls where a test depends on it.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job the game does, each driven from the example's start.</summary>
public class JobTests : World {
    /// <summary>An untyped (ground) or typed object box, in tiles.</summary>
    static string box(int x, int y, int w, int h = 1, string type = null) =>
        $"<object x=\"{x * 16}\" y=\"{y * 16}\" width=\"{w * 16}\" height=\"{h * 16}\" type=\"{type}\"/>";

    /// <summary>Builds the level on a w x h map of the objects and the tiles (column, row, gid).</summary>
    Player play(string objects, int w, int h, params (int c, int r, int gid)[] put) =>
        level(map(objects, Enumerable.Range(0, h).Select(r =>
            string.Join(" ", Enumerable.Range(0, w).Select(c => put.FirstOrDefault(p => p.c == c && p.r == r).gid))).ToArray()));

    static InstanceMap built => LevelScene.manager.instanceMap;
    static GameObject selected => EventSystem.current.currentSelectedGameObject;
    /// <summary>
    /// Finds the selectable with this name anywhere under the event system and reads its first Text
    /// child.
    /// </summary>
    static string caption(string control) =>
        EventSystem.current.GetComponentsInChildren<Selectable>().First(s => s.name == control).GetComponentInChildren<Text>().text;

    [Fact]
    public void the_editor_action_builds_every_kind_of_object_of_mapA() {
        // mapA is read from the Maps folder next to the program, so this test covers the real
        // level file rather than a generated one.
        var boy = level(Application.dataPath + "/Maps/mapA.tmx");

        Assert.Equal(new Vector3(1.25f, -6, 0), boy.transform.position);
        Assert.Equal(129, built.GetComponentsInChildren<SpriteRenderer>().Count(r => r.sprite?.name == "ground"));
        Assert.Equal(20, built.GetComponentsInChildren<SpriteRenderer>().Count(r => r.sprite?.name == "water" && r.color.a == 0.5f));
        // The names are sorted as strings, so "box (9)" comes after "box (2)".
        Assert.Equal(new[] { "box (1)", "box (2)", "box (9)", "poly (3)" },
            built.GetComponentsInChildren<Collider2D>().Select(c => c.name).Where(n => n.StartsWith("box (") || n.StartsWith("poly (")).OrderBy(n => n));
        Assert.Equal(2, built.waterRects.Count);
        Assert.Equal(2, built.GetComponentsInChildren<BoxCollider2D>().Count(c => c.CompareTag("water")));
        Assert.Equal(new[] { "coin", "heart", "cap" }, built.GetComponentsInChildren<InstanceItem>().Select(i => i.tag));
        Assert.Equal(new[] { TypeBox.normal, TypeBox.heart, TypeBox.explosive, TypeBox.treasure }, built.GetComponentsInChildren<InstanceBox>().Select(b => b.type));
        Assert.Equal(new[] { typeof(SlimeStep), typeof(SlimeJump), typeof(Bat) }.OrderBy(t => t.Name), built.GetComponentsInChildren<Pawn>(true).Select(p => p.GetType()).OrderBy(t => t.Name));
        Assert.Single(built.GetComponentsInChildren<InstanceMushroom>());
        Assert.Single(built.GetComponentsInChildren<Block>());
        Assert.Single(built.GetComponentsInChildren<Transform>(), t => t.CompareTag("door"));
        Assert.Equal(3, built.GetComponentInChildren<InstanceLadder>().GetComponent<BoxCollider2D>().size.y);
        var keys = built.GetComponentInChildren<InstancePlatform>().GetComponent<TransformKeys>();
        Assert.True(keys.enabled);
        Assert.Same(built.lines.Single().points[1], keys.p2);
        var hide = built.hides.Single();
        Assert.Equal("hide1", hide.layerHide.name);
        Assert.Equal(20, hide.layerHide.childCount);
        Assert.Same(built.GetComponentInChildren<InstanceTorch>().vActive[0], hide.vActive.Single());
    }

    [Fact]
    public void the_player_runs_into_a_wall_then_jumps_over_it() {
        var boy = play(box(0, 4, 12) + box(5, 3, 1), 12, 5, (1, 3, 3));

        keys("right*60");
        Assert.True(boy.anim.GetCurrentAnimatorStateInfo(0).IsName("run"));
        // The one-tile wall at column 5 stops him, so x stays in this band however long right is
        // held.
        Assert.InRange(boy.transform.position.x, 2.3f, 2.5f);

        keys("jump+right*10");
        Assert.True(boy.actor.stMove.active);
        Assert.True(boy.transform.position.y > -1.5f);
        keys("right*20 wait*40");
        Assert.True(boy.transform.position.x > 3);
        // He ends past the wall, at rest and standing at y -2.
        Assert.Equal(-2, boy.transform.position.y, 3);
        Assert.True(boy.anim.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        Assert.Contains("[sound] jump", Host.log);
    }

    [Fact]
    public void holding_down_drops_through_a_platform_onto_the_ground_below() {
        // The gid 17 tiles at row 4 form the platform he first stands on. The ground box lies far
        // below at row 9.
        var boy = play(box(0, 9, 6), 6, 10, (1, 3, 3), (0, 4, 17), (1, 4, 17), (2, 4, 17));
        keys("wait*40 down*30 wait*60");
        Assert.Equal(-4.5f, boy.transform.position.y, 3);
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void a_roll_held_rolls_on_faster_and_invulnerable_and_ends_after_release() {
        var boy = play(box(0, 4, 40), 40, 5, (1, 3, 3));
        keys("right*20");
        float x = boy.transform.position.x;

        keys("roll+right*40");
        Assert.True(boy.actor.stRoll.active);
        Assert.False(boy.status.vulnerable);
        // The bound is 41 frames at walking speed, taking velocity per second divided by 60 per
        // frame. The roll must cover more ground than that.
        Assert.True(boy.transform.position.x - x > 41 * boy.velocity / 60f);

        keys("right*30");
        Assert.True(boy.actor.stMove.active);
        Assert.True(boy.status.vulnerable);
    }

    [Fact]
    public void jumping_up_at_a_ladder_climbs_it_and_holds_on() {
        var boy = play(box(0, 8, 10) + box(1, 2, 1, 6, "ladder"), 10, 9, (1, 7, 3));

        keys("jump+up*5 up*30");
        Assert.True(boy.actor.stClimb.active);
        Assert.True(boy.transform.position.y > -2.5f);
        float y = boy.transform.position.y;

        keys("wait*30");
        Assert.True(boy.anim.GetCurrentAnimatorStateInfo(0).IsName("climb"));
        Assert.Equal(y, boy.transform.position.y, 3);
    }

    [Fact]
    public void the_bow_shoots_a_slime_the_arrow_sticks_and_the_line_hides() {
        var boy = play(box(0, 4, 5) + box(7, 4, 5), 12, 5, (1, 3, 3), (9, 3, 12));
        var slime = built.GetComponentInChildren<SlimeStep>();

        // The slime starts with more hp than it has after the shot. The stuck Arrow becomes a
        // child of the slime.
        keys("wait*70 fire*2 wait*30");
        Assert.Equal(1, slime.status.hp);
        Assert.Single(slime.GetComponentsInChildren<Arrow>());
        Assert.Contains("[sound] arrow", Host.log);
        Assert.False(boy.bow.objLine.activeSelf);
        Assert.InRange(boy.bow.objLine.transform.localScale.x, 2, 5);
    }

    [Fact]
    public void a_cap_and_the_hundredth_coin_count_on_the_hud_and_drop_a_heart_at_full_health() {
        // Sets the HUD's private static coin count to 89 by reflection, so the coins picked up
        // here reach the hundredth, after which the text shows 0x.
        typeof(StatusHud).GetField("numCoins", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 89);
        var boy = play(box(0, 4, 12), 12, 5, (1, 3, 3), (3, 3, 6), (5, 3, 4), (7, 3, 5));

        keys("right*40 wait*60");
        var hud = LevelScene.hud;
        Assert.Equal("0x", hud.textCoins.text);
        Assert.Equal(1, ((StatusHud)boy.status).numCaps);
        Assert.Same(hud.capYes, hud.caps[0].sprite);
        Assert.Same(hud.yes, hud.hearts[2].sprite);
        Assert.Contains("[sound] coin", Host.log);
        Assert.Contains("[sound] heartUp", Host.log);
        Assert.True(built.GetComponentsInChildren<InstanceItem>().Single().CompareTag("heart"));
        // A 20 by 20 box on the drop layer around the player finds the heart that full health
        // turned the extra pickup into.
        var drop = Physics2D.OverlapBox(boy.transform.position, new Vector2(20, 20), 0, 1 << LevelScene.drop);
        Assert.True(drop.GetComponentInParent<CoinBounce>().CompareTag("heart"));
    }

    [Fact]
    public void the_bat_sleeps_until_the_player_comes_near_then_chases_and_hurts() {
        var boy = play(box(0, 4, 16), 16, 5, (1, 3, 3), (9, 2, 11));
        var bat = built.GetComponentInChildren<Bat>(true);
        var start = bat.transform.position;

        keys("wait*30");
        Assert.False(bat.enabled);
        Assert.Equal(start, bat.transform.position);

        keys("right*35");
        Assert.True(bat.enabled);
        Assert.Contains("[sound] bat", Host.log);
        Assert.Equal(3, boy.status.hp);
        keys("wait*60");
        Assert.True(bat.transform.position.x < start.x - 1);
        Assert.Equal(2, boy.status.hp);
        Assert.Contains("[sound] hurt", Host.log);
    }

    [Fact]
    public void the_roof_slime_drops_from_where_it_hung_onto_the_player_below() {
        var boy = play(box(0, 0, 16) + box(0, 5, 16), 16, 6, (1, 4, 3), (10, 1, 13));
        var slime = built.GetComponentInChildren<SlimeJump>();

        keys("wait*70");
        Assert.True(slime.onRoof);
        Input.set("Horizontal", 1);
        // Holds right and runs frames until the first hit or 60 frames, so the slime is checked at
        // the moment it lands on the player.
        for (int i = 0; i < 60 && boy.status.hp == 3; i++) Host.frame();
        Assert.False(slime.onRoof);
        Assert.InRange(slime.transform.position.x, 4, 5.25f);
        Assert.InRange(slime.transform.position.y, -2.4f, -0.75f);
        Assert.Equal(2, boy.status.hp);
        Assert.Contains("[sound] hurt", Host.log);
    }

    [Fact]
    public void a_block_falls_under_the_player_and_a_shot_treasure_box_drops_a_cap_and_coins() {
        var boy = play(box(2, 4, 10) + box(0, 8, 12), 12, 9, (1, 3, 3), (1, 4, 15), (7, 7, 10));
        var block = built.GetComponentInChildren<Block>();

        keys("wait*30");
        Assert.True(block.enabled);
        keys("wait*90");
        // Reads false once the block's object has been destroyed.
        Assert.False(block);
        Assert.Equal(-4, boy.transform.position.y, 3);

        keys("fire*2 wait*20");
        Assert.Single(built.GetComponentsInChildren<InstanceBox>());
        keys("wait*40");
        Assert.Empty(built.GetComponentsInChildren<InstanceBox>());
        Assert.Equal(new[] { "cap", "coin", "coin", "coin" }, built.GetComponentsInChildren<CoinBounce>().Select(c => c.tag).OrderBy(t => t));
    }

    [Fact]
    public void at_hp_0_the_game_slows_down_and_the_same_scene_reloads() {
        var boy = play(box(0, 4, 12) + box(0, 3, 1) + box(6, 3, 1), 12, 5, (2, 3, 3), (5, 3, 12));

        // Runs up to 100 steps of 5 frames until the slime has taken all of his hp.
        for (int i = 0; i < 100 && boy.status.hp > 0; i++) keys("wait*5");
        Assert.Equal(0, boy.status.hp);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.True(boy.anim.GetCurrentAnimatorStateInfo(0).IsName("die"));

        keys("wait*70");
        // Two "[scene] level" lines mean the first build plus one reload. The old player is then
        // destroyed and a new one starts at 3 hp.
        Assert.Equal(2, Host.log.Count(l => l == "[scene] level"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(boy);
        Assert.Equal(3, LevelScene.boy.status.hp);
    }

    [Fact]
    public void jumping_at_the_door_with_3_caps_saves_a_star_and_loads_mapB() {
        play(box(0, 4, 12), 12, 5, (1, 3, 3), (3, 3, 6), (4, 3, 6), (5, 3, 6), (7, 3, 16));

        // Walks onto the door tile, having passed the three cap tiles on the way, then jumps.
        keys("right*41 jump wait");
        Assert.Equal("mapB", Host.sceneName);
        Assert.Equal(1, SaveMaster.currentLevel);
        var saved = SaveGame<SaveSlot>.getSlot(0).normalLevels[0];
        // Slot 0's first level holds status 2 with all 3 caps, and the next level is unlocked.
        Assert.Equal((2, 3), (saved.status, saved.caps));
        Assert.Equal(1, SaveMaster.getUnlockedLevel());
        Assert.Equal(0, ((StatusHud)LevelScene.boy.status).numCaps);
    }

    [Fact]
    public void the_cameras_follow_the_player_offset_the_background_and_zoom() {
        var boy = play(box(0, 4, 40), 40, 5, (1, 3, 3));

        keys("right*60 wait*60");
        var cam = boy.camera.transform;
        var p = boy.transform.position;
        Assert.Equal(p.x, cam.position.x, 3);
        Assert.Equal(p.y + 0.5f, cam.position.y, 1);
        Assert.Equal(-10, cam.position.z, 1);
        // The player's x is mapped from 0..20 onto -2..2. For example, x 15 gives (0.75 - 0.5) * 4
        // = 1.
        Assert.Equal((Mathf.InverseLerp(0, 20, p.x) - 0.5f) * 4, cam.GetComponent<CameraBG>().posCamera.localPosition.x, 3);
        // For example, a screen 720 high gives 720 / 32 / 2 / 2 = 5.625.
        Assert.Equal(Screen.height / 32f / 2 / 2, boy.camera.orthographicSize);
        Assert.InRange((p + new Vector3(-0.5f, 0.7f) - boy.fly.position).magnitude, 0, 0.05f);
    }

    [Fact]
    public void a_submenu_opens_and_cancel_goes_back_to_the_button_that_opened_it() {
        Host.load("splash");
        keys("wait*70");
        Assert.Equal("play", selected.name);

        keys("down down");
        Assert.Equal("options", selected.name);
        Assert.Contains("[sound] select", Host.log);
        var text = selected.GetComponentInChildren<Text>();
        Assert.Equal(16, text.fontSize);
        Assert.Equal(Color.yellow, selected.GetComponent<Selectable>().colors.highlightedColor);
        var marks = EventSystem.current.GetComponentInChildren<ButtonMarks>();
        var at = ((RectTransform)selected.transform).anchoredPosition;
        // With the stub's width rule, a 7-character label at size 16 is 7 * 16 * 0.5 = 56 wide, so
        // the left coin sits 28 + 32 = 60 left of the button's centre.
        Assert.Equal(at + Vector2.left * (text.preferredWidth / 2 + 32), marks.coin1.anchoredPosition);

        keys("submit wait*10");
        Assert.Equal("language", selected.name);
        Assert.Contains("[sound] submit", Host.log);
        keys("cancel");
        Assert.Equal("options", selected.name);
        Assert.Contains("[sound] cancel", Host.log);
        Assert.True(selected.activeInHierarchy);
    }

    [Fact]
    public void level_buttons_show_saved_progress_and_load_their_map() {
        var slot = new SaveSlot();
        slot.normalLevels[0] = new Level { status = 2, caps = 3 };
        SaveGame<SaveSlot>.save(slot, 0);
        Host.load("splash");

        keys("wait*70 down submit");
        var buttons = EventSystem.current.GetComponentsInChildren<ButtonLevel>();
        Assert.Equal(26, buttons.Length);
        // Level 0 is saved with status 2, so it shows on0. Level 1 is unlocked but not played and
        // shows off1. Later levels are locked.
        Assert.Equal(new[] { "on0", "off1", "locked", "locked" }, buttons.Take(4).Select(b => b.image.sprite.name));
        Assert.Equal(new[] { true, false, false }, buttons.Take(3).Select(b => b.star.gameObject.activeSelf));
        // Only the played level shows a star, while both unlocked buttons can be pressed.
        Assert.Equal(new[] { true, true, false }, buttons.Take(3).Select(b => b.GetComponent<Button>().interactable));

        keys("down submit");
        Assert.Equal("mapB", Host.sceneName);
        Assert.Equal(1, SaveMaster.currentLevel);
        Assert.True(LevelScene.boy);
    }

    [Fact]
    public void pause_freezes_the_level_and_resume_goes_on() {
        var boy = play(box(0, 4, 12), 12, 5, (1, 3, 3));

        keys("wait pause right*20");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("resume", selected.name);
        // With timeScale at 0, holding right leaves him where he stood when the pause began.
        Assert.Equal(0.75f, boy.transform.position.x, 3);
        Assert.Contains("[sound] pauseIn", Host.log);

        keys("submit right*20");
        Assert.Equal(1, Time.timeScale);
        Assert.False(selected.activeInHierarchy);
        Assert.Contains("[sound] pauseOut", Host.log);
        Assert.True(boy.transform.position.x > 1.5f);
    }

    [Fact]
    public void options_change_save_reset_and_load_again_at_the_next_start() {
        Host.load("splash");
        keys("wait*70 down down submit right down right down down down down down down left");
        Assert.Equal(0, InputManager.opController);
        Assert.Equal("Idioma", caption("language"));
        Assert.Equal("Opções", EventSystem.current.GetComponentsInChildren<Text>(true).First(t => t.transform.parent.name == "options").text);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(AudioSettings.singleton.mixer.GetFloat("music", out var music));
        Assert.Equal(0.9f, music, 3);

        keys("down down down submit");
        Assert.Equal("save", selected.name);
        Assert.Contains("Portuguese", PlayerPrefs.GetString("settings0"));

        keys("up submit");
        Assert.Equal("Language", caption("language"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(10, selected.transform.parent.GetComponentsInChildren<Slider>().Single(s => s.name == "music").value);
        // The reset settings bring the music slider back to 10 and the width to 1920.
        Assert.Equal(1920, Screen.width);

        // Mimics a fresh start of the program. The host is reset, the game master is cleared and
        // the private cached settings instance is nulled by reflection. Program.register is called
        // again, so the settings shown next can only come from what was saved to PlayerPrefs.
        Host.reset();
        GameMaster.singleton = null;
        typeof(SaveGame<SaveSettings>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Program.register();
        Host.load("menu");
        keys("wait down down submit");
        Assert.Equal("Idioma", caption("language"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(9, EventSystem.current.GetComponentsInChildren<Slider>().Single(s => s.name == "music").value, 3);
        // Screen is static and shared by the tests, so this puts the resolution back to 1280x720
        // for the tests that follow.
        Screen.SetResolution(1280, 720, true);
    }

    [Fact]
    public void splash_waits_then_play_pause_quit_and_quit_change_scenes() {
        Host.load("splash");
        keys("wait*50");
        Assert.Equal("splash", Host.sceneName);
        keys("wait*20");
        // The splash still shows after 50 frames and has given way to the menu by 70.
        Assert.Equal("menu", Host.sceneName);

        keys("submit");
        Assert.Equal("mapA", Host.sceneName);
        keys("pause down submit wait");
        Assert.Equal("menu", Host.sceneName);
        keys("down down down");
        Assert.Equal("quit", selected.name);
        Assert.False(Host.quit);
        keys("submit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void the_tileset_tools_pad_each_tile_save_a_screenshot_and_sort() {
        // Makes two 16 pixel tiles: columns 0 to 14 red, column 15 black, column 16 white and
        // columns 17 to 31 blue.
        var tex = new Texture2D(32, 16);
        for (int x = 0; x < 32; x++)
            for (int y = 0; y < 16; y++)
                tex.SetPixel(x, y, x == 15 ? Color.black : x == 16 ? Color.white : x < 16 ? new Color(1, 0, 0) : new Color(0, 0, 1));
        var png = Path.Combine(dir, "tiles.png");
        File.WriteAllBytes(png, tex.EncodeToPNG());
        // Deletes earlier outputs so the files read below can only come from this run.
        foreach (var f in new[] { "tilesetBorder.png", "screen.png" }) File.Delete(Application.dataPath + "/" + f);

        Assert.Equal(0, Editor.run(png));
        var made = new Texture2D(1, 1);
        made.LoadImage(File.ReadAllBytes(Application.dataPath + "/tilesetBorder.png"));
        // Each 16 pixel tile gains a 1 pixel border copied from its edge, so 2 tiles of 18 make
        // 36, and 16 + 2 = 18 rows. For example, x 17 is tile 0's right border and repeats its
        // black column 15, and x 18 is tile 1's left border and repeats white column 16.
        Assert.Equal((36, 18), (made.width, made.height));
        Assert.Equal(new Color(1, 0, 0), made.GetPixel(0, 0));
        Assert.Equal(Color.black, made.GetPixel(17, 5));
        Assert.Equal(Color.white, made.GetPixel(18, 17));
        Assert.Equal(new Color(0, 0, 1), made.GetPixel(35, 17));
        made.LoadImage(File.ReadAllBytes(Application.dataPath + "/screen.png"));
        Assert.Equal((Screen.width, Screen.height), (made.width, made.height));

        var data = ScriptableObject.CreateInstance<TilesetData>();
        data.tilesets = new[] { "water.png", "tiles.png", "caves.png" }.Select(s => new TilesetSprite { source = s }).ToArray();
        // Runs the tool by its menu label and sorts the tilesets by source in place.
        Build.menu(data, "Sort by source name");
        Assert.Equal(new[] { "caves.png", "tiles.png", "water.png" }, data.tilesets.Select(t => t.source));
    }
}
