/*
 * Builds scene objects in code. obj makes a named GameObject under a parent at a local position,
 * and add attaches a component and runs an optional initializer on it. The collider, body and
 * sprite helpers are add calls with fixed settings. asset, sprites and clips make bare, named
 * assets, and menu calls a [ContextMenu] method by its caption through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Small builders for the objects the scenes hold.</summary>
public static class Build {
    public static GameObject obj(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0, string tag = "Untagged") {
        var go = new GameObject(name) { layer = layer, tag = tag };
        // Passing false keeps the given x and y as local coordinates under the parent; a null
        // parent leaves the object at the root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T add<T>(GameObject go, Action<T> init = null) where T : Component {
        var c = go.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    public static T asset<T>(string name) where T : ScriptableObject {
        var a = ScriptableObject.CreateInstance<T>();
        a.name = name;
        return a;
    }

    public static BoxCollider2D box(GameObject go, float w, float h, float ox = 0, float oy = 0, bool trigger = false) =>
        add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.offset = new Vector2(ox, oy); c.isTrigger = trigger; });

    public static CircleCollider2D circle(GameObject go, float r, float ox = 0, float oy = 0, bool trigger = false) =>
        add<CircleCollider2D>(go, c => { c.radius = r; c.offset = new Vector2(ox, oy); c.isTrigger = trigger; });

    /// <summary>
    /// Rotation is always frozen, whatever body type or gravity is asked for.
    /// </summary>
    public static Rigidbody2D body(GameObject go, RigidbodyType2D type = RigidbodyType2D.Dynamic, float gravity = 1) =>
        add<Rigidbody2D>(go, b => { b.bodyType = type; b.gravityScale = gravity; b.constraints = RigidbodyConstraints2D.FreezeRotation; });

    public static SpriteRenderer sprite(GameObject go, Sprite s) => add<SpriteRenderer>(go, r => r.sprite = s);

    /// <summary>
    /// Names run from prefix0 upward, so sprites("splash", 3) gives splash0, splash1 and splash2.
    /// </summary>
    public static Sprite[] sprites(string prefix, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = prefix + i }).ToArray();

    public static AudioClip[] clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    /// <summary>Runs the method marked [ContextMenu(name)] on the target, as the editor does.</summary>
    public static void menu(object target, string name) {
        // First throws if no method carries that caption, and Invoke passes no arguments, so the
        // marked method must take none.
        var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(x => x.GetCustomAttribute<ContextMenu>()?.name == name);
        m.Invoke(target, null);
    }
}
