/*
 * Assembles the playable level in code. scene first sets which physics layers may touch, then
 * creates the masters and the shared asset table. It builds the player with its HUD, animator, bow
 * and cameras, then the map: prefabs for every tile kind, the handlers for map objects, and an
 * InstanceManager whose "Load map" action reads the .tmx. The order matters, since the manager
 * takes the player's InstanceTile and the camera bounds read the loaded map's size. The static
 * boy, hud and manager fields keep those pieces reachable after the build.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>The level scene: camera, assets, the player, the map built from a .tmx, the pause menu.</summary>
public static class LevelScene {
    /// <summary>
    /// Physics layer indices; shifted as 1 &lt;&lt; layer they become the masks passed to sensors
    /// and the bow, so 1 &lt;&lt; solid is 256.
    /// </summary>
    public const int solid = 8, player = 9, feet = 10, water = 11, ice = 12, ladder = 13, mushroom = 14, door = 15,
        item = 16, enemy = 17, hit = 18, view = 19, hide = 20, drop = 21;

    /// <summary>The map's tiles by gid - 1, as the tileset "tiles.png" orders them.</summary>
    public static readonly Sprite[] tiles = new[] { "ground", "water", "player", "coin", "heart", "cap", "boxNormal", "boxHeart",
        "boxExplosive", "boxTreasure", "bat", "slimeStep", "slimeJump", "mushroom", "block", "door", "platform", "torch", "ladder", "wall" }
        .Select(n => new Sprite { name = n }).ToArray();
    /// <summary>
    /// Finds a tile by name in tiles; First throws if the name is missing, so every tileName used
    /// below must be one of the array's entries. Since tiles is indexed by gid - 1, gid 4 is coin.
    /// </summary>
    static Sprite tile(string name) => tiles.First(t => t.name == name);

    /// <summary>
    /// Filled while the scene is built and read afterwards to report the player's state and the
    /// HUD's coin text.
    /// </summary>
    public static Player boy;
    public static HUD hud;
    public static InstanceManager manager;

    /// <summary>Which layers meet: each sensor sits on the layer of what it checks.</summary>
    public static void layers() {
        // Only these layer pairs collide or trigger. Each sensor sits on the same layer as the
        // volumes it detects, while feet and drop meet only solid.
        var pairs = new HashSet<(int, int)> { (solid, solid), (solid, player), (solid, feet), (solid, enemy), (solid, drop), (water, water), (ice, ice),
            (ladder, ladder), (mushroom, mushroom), (door, door), (item, player), (hit, player), (view, player), (hide, player) };
        // Visits each unordered pair once, with b starting at a, and ignores every pair not listed
        // in either order. For example a = 9, b = 16 is kept because (item, player) is listed as
        // (16, 9).
        for (int a = 0; a < 32; a++)
            for (int b = a; b < 32; b++)
                Physics2D.IgnoreLayerCollision(a, b, !pairs.Contains((a, b)) && !pairs.Contains((b, a)));
        // With this off, physics queries skip trigger colliders, so sensors and hurtboxes never
        // show up in raycasts.
        Physics2D.queriesHitTriggers = false;
    }

    public static void scene(string mapPath) {
        layers();
        Menus.masters();
        // One AssetsTable gathers the shared clips and the splash, drop and hit prefabs; the
        // GameAssets component made below holds it.
        var sfx = asset<AssetsTable>("assets");
        sfx._sfxCoin = clips("coin")[0];
        sfx._sfxArrow = clips("arrow");
        sfx._sfxBat = clips("bat");
        var splash = Host.asset(obj("splash"));
        // This same SpriteAnim is also passed to makePlayer below as the player's prefSplash.
        var splashAnim = add<SpriteAnim>(splash, a => { a.render = sprite(splash, null); a.sprites = sprites("splash", 3); });
        sfx._prefSplash = splash;
        sfx._prefCoin = pickup("coin");
        sfx._prefHeart = pickup("heart");
        sfx._prefCap = pickup("cap");
        var hitFx = Host.asset(obj("hit"));
        add<HitParticle>(hitFx, h => h.vel = 720);
        sfx._prefHit = sprite(hitFx, new Sprite { name = "hit" });
        add<GameAssets>(obj("gameAssets"), g => { g.gameObject.AddComponent<AudioSource>(); g.assetsTable = sfx; });

        // The player must exist before makeMap, which hands its InstanceTile to the map manager.
        // The map must be loaded before the bounds below read its size.
        boy = makePlayer(splashAnim);
        makeMap(mapPath);
        var map = manager.mapLoader.map;
        // The box runs rightward and downward from the map origin: its size is half the map's
        // width and height, and its offset is half that size. A 40 by 20 map gives a 20 by 10 box
        // centred at (10, -5), covering x 0 to 20 and y -10 to 0.
        boy.camera.GetComponent<CameraBG>().boxOffset = box(obj("levelBounds"), map.width / 2f, map.height / 2f, map.width / 4f, -map.height / 4f, true);
        var style = Menus.style();
        // The pause menu is a prefab asset. resume calls unPause, quit loads the menu scene, and
        // pause runs whenever the menu is enabled.
        var pause = Host.asset(obj("pause")).AddComponent<Menu>();
        Menus.button(pause, "resume", b => b.onClick.AddPersistentListener(pause.unPause));
        Menus.button(pause, "quit", b => add<ButtonLoadScene>(b.gameObject, l => l.sceneName = "menu"));
        Menus.menu(pause, style);
        // Child 0 is resume, the first button added.
        pause.firstSelected = pause.transform.GetChild(0).gameObject;
        pause.onEnable.AddPersistentListener(pause.pause);
        // A level has no main menu, so the MenuManager only gets the pause menu.
        Menus.ui(null, pause);
    }

    /// <summary>A dropped coin, heart or cap: it bounces out, lands on the ground and floats in water.</summary>
    static GameObject pickup(string name) {
        // The drop sits on the item layer, which meets only the player, so its own trigger never
        // touches the ground.
        var go = Host.asset(obj(name, tag: name, layer: item));
        sprite(go, tile(name));
        var bounce = add<CoinBounce>(go, c => { c.rigb = body(go); c.col = circle(go, 0.15f, trigger: true); });
        // The pickup trigger starts disabled. The child ground circle on the drop layer is what
        // rests on solid, since drop meets solid and nothing else.
        bounce.col.enabled = false;
        circle(obj("ground", go.transform, layer: drop), 0.1f);
        bounce.water = sensor(go, "water", water, 0.1f, 0, 0, bounce);
        return go;
    }

    /// <summary>A trigger that reports what it touches on its layer; tagged like what it checks.</summary>
    public static Collider2DCheck sensor(GameObject parent, string tag, int layer, float r, float x, float y, Behaviour callback, int mask = 0) {
        // The sensor is a child at (x, y), tagged and layered as given.
        var go = obj(tag + "Check", parent.transform, x, y, layer, tag);
        circle(go, r, trigger: true);
        // A zero mask means the sensor checks its own layer, so water (11) gives 2048. A nonzero
        // mask overrides this, as the feet sensors do with 1 << solid.
        return add<Collider2DCheck>(go, c => { c.layerMask = mask == 0 ? 1 << layer : mask; c.callback = callback; });
    }

    /// <summary>
    /// Builds the player with its sound table, capsule, sensors, HUD, status, animator, bow, fly
    /// marker and camera rig, and returns the Player component.
    /// </summary>
    static Player makePlayer(SpriteAnim splash) {
        var table = asset<PlayerTable>("playerTable");
        table._sfxHit = clips("hurt");
        table._sfxHeart = clips("heartUp");
        table._sfxJump = clips("jump");
        table._sfxJumpLanding = clips("land");
        table._sfxJumpWater = clips("jumpWater");
        var go = obj("boy", layer: player, tag: "Player");
        var p = add<Player>(go, x => { x.playerTable = table; x.prefSplash = splash; });
        add<InstanceTile>(go, t => { t.tile = tile("player"); t.offset = new Vector3(0.25f, 0, 0); });
        // The capsule is 0.45 tall with its offset at half that, so its bottom sits at the origin,
        // where the ground sensor is.
        add<CapsuleCollider2D>(go, c => { c.size = new Vector2(0.3f, 0.45f); c.offset = new Vector2(0, 0.225f); });
        var cols = add<Colliders>(go, c => c.rigb = body(go));
        cols.capsule = go.GetComponent<CapsuleCollider2D>();
        // The ground and wall sensors sit on feet but look for solid through their mask; the other
        // sensors use their own layer, and all report to the player.
        cols.jump = sensor(go, "ground", feet, 0.1f, 0, 0, p, 1 << solid);
        // The wall check sits 0.2 to the side and 0.25 up, near the middle of the 0.45 capsule.
        cols.wall = sensor(go, "wall", feet, 0.05f, 0.2f, 0.25f, p, 1 << solid);
        cols.water = sensor(go, "water", water, 0.1f, 0, 0.2f, p);
        cols.ice = sensor(go, "ice", ice, 0.1f, 0, 0, p);
        cols.ladder = sensor(go, "ladder", ladder, 0.1f, 0, 0.22f, p);
        cols.mushroom = sensor(go, "mushroom", mushroom, 0.1f, 0, 0, p);
        cols.door = sensor(go, "door", door, 0.1f, 0, 0.2f, p);
        p.cols = cols;

        var hudGo = obj("hud");
        hudGo.AddComponent<RectTransform>();
        hud = add<HUD>(hudGo, h => {
            h.yes = new Sprite { name = "heart" }; h.no = new Sprite { name = "noHeart" };
            h.capYes = new Sprite { name = "cap" }; h.capNo = new Sprite { name = "noCap" };
            // Three heart images and, below, three cap images are made under the HUD, with the yes
            // and no sprites set above.
            h.hearts = Enumerable.Range(0, 3).Select(i => add<Image>(obj("heart" + i, hudGo.transform))).ToArray();
            h.objCoins = obj("coins", hudGo.transform);
            h.textCoins = add<Text>(h.objCoins);
            var caps = obj("caps", hudGo.transform);
            h.objCaps = caps.AddComponent<RectTransform>() as RectTransform;
            h.caps = Enumerable.Range(0, 3).Select(i => add<Image>(obj("cap" + i, caps.transform))).ToArray();
            // The cap curve rises from 0 to 1 by 0.3, holds at 1 until 3.5 and falls back to 0 at
            // 4.
            h.capCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(3.5f, 1), new Keyframe(4, 0));
        });
        // The sprite is on a child body object, which also carries the Animator, the animation
        // events and the Actor.
        var bodyGo = obj("body", go.transform);
        var render = sprite(bodyGo, tile("player"));
        // The player's status is a StatusHud wired to the HUD, and GetHit forwards hits to it.
        p.status = add<StatusHud>(go, s => { s.render = render; s.callback = p; s.hud = hud; });
        add<GetHit>(go, g => g.callback = p.status);
        p.steps = add<AudioSource>(go, a => a.clip = clips("step")[0]);

        var anim = add<Animator>(bodyGo);
        var move = ScriptableObject.CreateInstance<StateMove>();
        // The five movement states share one StateMove instance, and each loops over 0.5.
        foreach (var s in new[] { "idle", "run", "jump", "fall", "wall" }) anim.addState(s, 0.5f, true, move);
        anim.addState("bow", 0.3f, false, ScriptableObject.CreateInstance<StateBow>());
        // The bow plays once over 0.3, firing at 0.1 and returning to movement at 0.3. Roll's
        // return event likewise sits at its 0.4 length.
        anim.addEvent("bow", 0.1f, "fire_stBow");
        anim.addEvent("bow", 0.3f, "play_stMove");
        anim.addState("roll", 0.4f, true, ScriptableObject.CreateInstance<StateRoll>());
        anim.addEvent("roll", 0.4f, "play_stMove");
        anim.addState("climb", 0.5f, true, ScriptableObject.CreateInstance<StateClimb>());
        // die has no state behaviour and does not loop.
        anim.addState("die", 1, false);
        add<BoyAnimEvents>(bodyGo);
        p.actor = add<Actor>(bodyGo, a => { a.pawn = p; a.anim = anim; });

        var bowGo = obj("bow", go.transform, 0.2f, 0.25f);
        p.bow = add<Bow>(bowGo, b => {
            // The mask covers solid and enemy: (1 << 8) | (1 << 17) = 131328.
            b.solidLayer = (1 << solid) | (1 << enemy);
            b.objLine = obj("line", bowGo.transform);
            sprite(b.objLine, new Sprite { name = "line" });
            b.objArrow = obj("arrow", bowGo.transform);
            sprite(b.objArrow, new Sprite { name = "arrow" });
            b.objArrow.AddComponent<Arrow>();
        });

        // fly is a child at (-0.5, 0.7), and TargetFollow is given the same offset from the
        // player.
        p.fly = obj("fly", go.transform, -0.5f, 0.7f).transform;
        add<TargetFollow>(p.fly.gameObject, f => { f.target = go.transform; f.offset = new Vector3(-0.5f, 0.7f, 0); });
        // The camera hangs under the player and the background camera under it. CameraBG holds bg
        // as posCamera, and Zoom gets both cameras.
        var camGo = obj("camera", go.transform);
        p.camera = add<Camera>(camGo);
        add<CameraFollow>(camGo, c => { c.target = go.transform; c.distance = 10; c.offset = new Vector3(0, 0.5f, 0); });
        var bg = obj("bgCamera", camGo.transform);
        add<CameraBG>(camGo, c => c.posCamera = bg.transform);
        add<Zoom>(camGo, z => z.vCamera = new[] { p.camera, add<Camera>(bg) });
        return p;
    }

    /// <summary>A tile's prefab; with child set, its sprite is on a child object of its own.</summary>
    static T prefab<T>(string name, string tileName, int layer, string tag, Vector3 offset, bool child = false) where T : MonoBehaviour {
        var go = Host.asset(obj(name, layer: layer, tag: tag));
        // With child set, the SpriteRenderer is on a child named sprite, so callers must use
        // GetComponentInChildren to reach it, as foe does.
        sprite(child ? obj("sprite", go.transform) : go, tileName == null ? null : tile(tileName));
        var t = go.AddComponent<T>();
        // Components with a public tile or offset field get it filled by reflection; for other
        // types the null check skips SetValue.
        var f = typeof(T).GetField("tile");
        f?.SetValue(t, tile(tileName));
        typeof(T).GetField("offset")?.SetValue(t, offset);
        return t;
    }

    /// <summary>
    /// The offset most tile prefabs get; the door, mushroom and platform pass their own.
    /// </summary>
    static readonly Vector3 center = new Vector3(0.25f, 0.25f, 0);

    /// <summary>An enemy: body, status, hurtbox and the sensors its script reads.</summary>
    static Colliders foe<T>(string tileName, out T pawn, int hp) where T : Pawn {
        // Every enemy is an InstanceEnemie on the enemy layer with its sprite on a child, plus the
        // Pawn of type T added beside it.
        var e = prefab<InstanceEnemie>(tileName, tileName, enemy, "enemy", center, true);
        pawn = e.gameObject.AddComponent<T>();
        // An out parameter cannot be used inside the lambdas below, so it is copied into p first.
        var p = pawn;
        box(e.gameObject, 0.4f, 0.3f, 0, 0.15f);
        p.status = add<Status>(e.gameObject, s => { s.maxHp = hp; s.callback = p; s.render = e.GetComponentInChildren<SpriteRenderer>(); });
        add<GetHit>(e.gameObject, g => g.callback = p.status);
        // The hurtbox is a trigger copy of the body box on the hit layer, which meets only player.
        var setHit = obj("setHit", e.transform, layer: hit);
        box(setHit, 0.4f, 0.3f, 0, 0.15f, true);
        add<SetHit>(setHit, s => s.pawn = p);
        p.cols = add<Colliders>(e.gameObject, c => {
            c.rigb = body(e.gameObject);
            c.water = sensor(e.gameObject, "water", water, 0.1f, 0, 0, p);
            // view is a trigger of radius 1.5 on the view layer, masked to the player.
            c.view = sensor(e.gameObject, "view", view, 1.5f, 0, 0, p, 1 << player);
        });
        return p.cols;
    }

    static void makeMap(string mapPath) {
        var matWater = new Material { name = "water" };
        // The InstanceTable holds the base tile, box and polygon prefabs the map uses, plus the
        // onTiles, onObjects and onLayers lists filled at the end.
        var table = asset<InstanceTable>("instanceTable");
        table.matWater = matWater;
        table.prefTile = sprite(Host.asset(obj("tile")), null);
        table.prefBox = box(Host.asset(obj("box", layer: solid)), 1, 1);
        table.prefPoly = add<PolygonCollider2D>(Host.asset(obj("poly", layer: solid)));

        var tiles = new List<MonoBehaviour>();
        // Each item gets a 0.15 trigger circle and a Senoid component.
        foreach (var n in new[] { "coin", "heart", "cap" }) {
            var it = prefab<InstanceItem>(n, n, item, n, center);
            circle(it.gameObject, 0.15f, trigger: true);
            it.gameObject.AddComponent<Senoid>();
            tiles.Add(it);
        }
        // Each box kind gets its TypeBox, a 0.5 square collider and a Status of 1 hp whose
        // callback is the box itself.
        foreach (var (n, type) in new[] { ("boxNormal", TypeBox.normal), ("boxHeart", TypeBox.heart), ("boxExplosive", TypeBox.explosive), ("boxTreasure", TypeBox.treasure) }) {
            var b = prefab<InstanceBox>(n, n, solid, "box", center);
            b.type = type;
            box(b.gameObject, 0.5f, 0.5f);
            var status = add<Status>(b.gameObject, s => { s.maxHp = 1; s.callback = b; s.render = b.GetComponent<SpriteRenderer>(); });
            add<GetHit>(b.gameObject, g => g.callback = status);
            tiles.Add(b);
        }
        var batCols = foe<Bat>("bat", out var bat, 1);
        // The bat starts disabled and without gravity. Its view and water sensors are switched
        // off, and the awake sensor, radius 2 and masked to the player, is added instead.
        bat.enabled = false;
        bat.animMov = AnimationCurve.Linear(0, 0.5f, 1, 1);
        bat.rigb.gravityScale = 0;
        bat.setHit = bat.GetComponentInChildren<SetHit>(true);
        bat.alert = obj("alert", bat.transform);
        bat.alert.SetActive(false);
        // The bat's sprite animation loops over two frames and starts disabled.
        bat.sAnim = add<SpriteAnim>(bat.gameObject, a => { a.render = bat.status.render; a.sprites = sprites("bat", 2); a.loop = true; a.enabled = false; });
        batCols.awake = sensor(bat.gameObject, "awake", view, 2, 0, 0, bat, 1 << player);
        batCols.view.gameObject.SetActive(false);
        batCols.water.gameObject.SetActive(false);
        tiles.Add(bat.GetComponent<InstanceEnemie>());

        var stepCols = foe<SlimeStep>("slimeStep", out var step, 2);
        step.alert = obj("alert", step.transform);
        // The wall and hole checks look for solid from the feet layer. The hole sensor sits at
        // foot height, 0.3 out, a little beyond the wall check's 0.25.
        stepCols.wall = sensor(step.gameObject, "wall", feet, 0.05f, -0.25f, 0.15f, step, 1 << solid);
        stepCols.hole = sensor(step.gameObject, "hole", feet, 0.08f, -0.3f, 0, step, 1 << solid);
        tiles.Add(step.GetComponent<InstanceEnemie>());

        var jumpCols = foe<SlimeJump>("slimeJump", out var jumper, 2);
        // This slime starts on the roof, with no gravity and a vertically flipped sprite.
        jumper.onRoof = true;
        jumper.rigb.gravityScale = 0;
        jumper.status.render.flipY = true;
        jumper.alert = obj("alert", jumper.transform);
        // Each jumping slime gets its own splash prefab from splashAnim.
        jumper.prefSplash = splashAnim();
        jumpCols.jump = sensor(jumper.gameObject, "ground", feet, 0.1f, 0, 0, jumper, 1 << solid);
        jumpCols.wall = sensor(jumper.gameObject, "wall", feet, 0.05f, -0.25f, 0.15f, jumper, 1 << solid);
        jumpCols.hole = sensor(jumper.gameObject, "hole", feet, 0.08f, -0.3f, 0, jumper, 1 << solid);
        // Its awake sensor has radius 3 and masks both player and solid.
        jumpCols.awake = sensor(jumper.gameObject, "awake", view, 3, 0, 0, jumper, (1 << player) | (1 << solid));
        jumpCols.view.gameObject.SetActive(false);
        tiles.Add(jumper.GetComponent<InstanceEnemie>());

        var mush = prefab<InstanceMushroom>("mushroom", "mushroom", mushroom, "mushroom", new Vector3(0.25f, 0, 0));
        // The 0.5 by 0.3 box is offset by half its height, so its bottom sits at the origin.
        box(mush.gameObject, 0.5f, 0.3f, 0, 0.15f);
        mush.sAnim = add<SpriteAnim>(mush.gameObject, a => { a.render = mush.GetComponent<SpriteRenderer>(); a.sprites = sprites("mushroom", 3); a.enabled = false; });
        tiles.Add(mush);

        var block = prefab<InstanceTile>("block", "block", solid, "block", center);
        add<Block>(block.gameObject, b => {
            // The block has a static body. Besides the root sprite from prefab, it gets a second
            // renderer on a child, kept as b.block.
            b.rigb = body(block.gameObject, RigidbodyType2D.Static);
            b.col = box(block.gameObject, 0.5f, 0.5f);
            b.block = sprite(obj("sprite", block.transform), tile("block"));
        });
        tiles.Add(block);

        var doorTile = prefab<InstanceTile>("door", "door", door, "door", new Vector3(0.25f, 0, 0));
        box(doorTile.gameObject, 0.5f, 1, 0, 0.5f);
        tiles.Add(doorTile);

        var plat = prefab<InstancePlatform>("platform", "platform", solid, "platform", Vector3.zero);
        // The collider is a 0.5 by 0.25 strip centred at (0.25, 0.375), so it spans x 0 to 0.5 and
        // y 0.25 to 0.5.
        box(plat.gameObject, 0.5f, 0.25f, 0.25f, 0.375f);
        // TransformKeys starts disabled, with tempo 3 and aplicar.rotacao off.
        add<TransformKeys>(plat.gameObject, k => { k.enabled = false; k.tempo = 3; k.aplicar.rotacao = false; });
        tiles.Add(plat);

        var torch = prefab<InstanceTorch>("torch", "torch", 0, "Untagged", center);
        var flame = obj("flame", torch.transform);
        sprite(flame, new Sprite { name = "flame" });
        // The flame child is the only entry in vActive.
        torch.vActive = new[] { flame };
        tiles.Add(torch);

        // handlers holds the InstanceHide and InstanceIce handlers. Each gets a prefab box to
        // copy, the hide one a trigger on the hide layer and the ice one on ice.
        var handlers = Host.asset(obj("handlers"));
        var hideBox = box(Host.asset(obj("hide", layer: hide)), 1, 1, trigger: true);
        // The hide prefab's own InstanceHide is disabled and carries a curve falling from 1 to 0.
        add<InstanceHide>(hideBox.gameObject, h => { h.enabled = false; h.curve = AnimationCurve.Linear(0, 1, 1, 0); });
        var hider = add<InstanceHide>(handlers, h => h.prefBox = hideBox);
        var iceBox = box(Host.asset(obj("ice", layer: ice, tag: "ice")), 1, 1);
        var icer = add<InstanceIce>(handlers, i => i.prefBox = iceBox);
        var ladderGo = Host.asset(obj("ladder", layer: ladder, tag: "ladder"));
        box(ladderGo, 0.3f, 1);
        // The ladder prefab is its own handler, with a top child as its platform.
        var ladderer = add<InstanceLadder>(ladderGo, l => l.platform = obj("top", ladderGo.transform).transform);
        var liner = add<InstanceLine>(Host.asset(obj("line")));

        var mapGo = obj("map");
        add<TMX_MapLoader>(mapGo, l => l.filename = mapPath);
        // The water handler shares matWater with the table.
        var waterer = add<InstanceWater>(mapGo, w => { w.matWater = matWater; w.prefBox = box(Host.asset(obj("water", layer: water, tag: "water")), 1, 1); });
        var level = add<InstanceMap>(obj("level", mapGo.transform), m => m.instWater = waterer);
        // hider is registered for both map objects and map layers.
        table.onObjects = new MonoBehaviour[] { waterer, hider, icer, ladderer, liner };
        table.onLayers = new MonoBehaviour[] { hider };
        table.onTiles = tiles.ToArray();
        var tilesets = asset<TilesetData>("tilesetData");
        // The only tileset is tiles.png, mapped to the tiles array, so gids follow that array's
        // order.
        tilesets.tilesets = new[] { new TilesetSprite { source = "tiles.png", sprites = LevelScene.tiles } };
        manager = add<InstanceManager>(mapGo, m => { m.instanceMap = level; m.player = boy.GetComponent<InstanceTile>(); m.tilesetTable = tilesets; m.instanceTable = table; });
        // Load map runs last, once the manager has the level, the player's tile and both tables.
        menu(manager, "Load map");
    }

    /// <summary>
    /// Builds a separate three-frame splash prefab on each call.
    /// </summary>
    static SpriteAnim splashAnim() {
        var go = Host.asset(obj("splash"));
        return add<SpriteAnim>(go, a => { a.render = sprite(go, null); a.sprites = sprites("splash", 3); });
    }
}
