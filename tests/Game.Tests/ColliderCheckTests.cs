/*
 * Tests Collider2DCheck by placing a trigger sensor at the origin and boxes on layer 8, moving the
 * boxes between frames and comparing the enter and exit callbacks, in order, with the collider the
 * check reports holding. Every position change is followed by Host.frame(), so the check sees each
 * step the way a running game would.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ColliderCheckTests : World {
    /// <summary>
    /// Keeps every callback as "enter name" or "exit name", so a test can assert the whole sequence
    /// at once.
    /// </summary>
    class Rec : MonoBehaviour, ICollider2DCheck {
        public List<string> seen = new List<string>();
        public void onColEnter(Collider2DCheck c) => seen.Add("enter " + c.col.name);
        public void onColExit(Collider2DCheck c) => seen.Add("exit " + c.col.name);
    }

    Rec rec;

    /// <summary>A trigger circle (radius 0.5) at the origin that checks layer 8.</summary>
    Collider2DCheck sensor(float delayOverlap = 0) {
        var go = new GameObject("sensor");
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        rec = go.AddComponent<Rec>();
        var c = go.AddComponent<Collider2DCheck>();
        c.callback = rec;
        c.layerMask = 1 << 8;
        c.delayOverlap = delayOverlap;
        return c;
    }

    static BoxCollider2D solid(string name, float x) {
        var go = new GameObject(name) { layer = 8 };
        go.transform.position = new Vector3(x, 0, 0);
        return go.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Moves first and then runs one frame, so the sensor has reacted before the next assertion.
    /// </summary>
    static void move(Component c, float x) { c.transform.position = new Vector3(x, 0, 0); Host.frame(); }

    [Fact]
    public void a_new_collider_replaces_the_held_one_with_exit_then_enter_and_old_exits_are_ignored() {
        var c = sensor();
        // a starts overlapping the radius 0.5 circle and b starts well clear of it.
        var a = solid("a", 0.8f);
        var b = solid("b", 5);
        Host.frame();
        // b comes in while a is still held, which gives exit a then enter b. When a leaves
        // afterwards, nothing is reported.
        move(b, -0.8f);
        move(a, 5);
        Assert.Same(b, c.col);
        move(b, 5);
        Assert.Null(c.col);
        Assert.Equal(new[] { "enter a", "exit a", "enter b", "exit b" }, rec.seen);
    }

    [Fact]
    public void triggers_are_skipped_and_an_ignored_collider_only_until_its_tolerance_ends() {
        var c = sensor();
        var a = solid("a", 0.8f);
        // This trigger overlaps the sensor too but never shows up in seen, because trigger
        // colliders are skipped.
        solid("t", -0.8f).isTrigger = true;
        Host.frame();
        // a is dropped at once. Leaving and coming back within the tolerance gives no enter; after
        // the 30 frames, the same move enters again.
        c.ignoreAndExitCollision(0.5f);
        move(a, 5);
        move(a, 0.8f);
        Assert.False(c.inCollision);
        for (int i = 0; i < 30; i++) Host.frame();
        move(a, 5);
        move(a, 0.8f);
        Assert.Equal(new[] { "enter a", "exit a", "enter a" }, rec.seen);
    }

    [Fact]
    public void delayOverlap_polls_for_missed_enters_and_exits_at_most_once_per_delay() {
        // The sensor's layer 0 no longer collides with layer 8, so only the delayOverlap poll can
        // notice a.
        Physics2D.IgnoreLayerCollision(0, 8);
        var c = sensor(0.1f);
        var a = solid("a", 0.8f);
        Host.frame();
        Assert.False(c.inCollision);
        for (int i = 0; i < 6; i++) Host.frame();
        Assert.True(c.inCollision);
        // The box moves without a frame, so inCollision stays true until a later poll finds
        // nothing.
        a.transform.position = new Vector3(5, 0, 0);
        Assert.True(c.inCollision);
        for (int i = 0; i < 7; i++) Host.frame();
        Assert.False(c.inCollision);
        Assert.Equal(new[] { "enter a", "exit a" }, rec.seen);
    }
}
