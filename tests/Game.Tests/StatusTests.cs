/*
 * Tests Status hit and heal rules and StatusHud coin handling. Hooks records which IStatus
 * callback each hit triggers. Every actor gets a 0.5 s invulnerable window, and the tests step
 * real frames with wait so that time passes between hits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StatusTests : World {
    class Hooks : MonoBehaviour, IStatus {
        public List<string> calls = new List<string>();
        public void onHit() => calls.Add("hit");
        public void onDie() => calls.Add("die");
    }

    /// <summary>
    /// Steps frames until game time has moved on by the given seconds.
    /// </summary>
    static void wait(float seconds) { for (float t = Time.time + seconds; Time.time < t;) Host.frame(); }

    static Status status(out Hooks hooks) {
        hooks = new GameObject("actor").AddComponent<Hooks>();
        var s = hooks.gameObject.AddComponent<Status>();
        s.callback = hooks;
        s.tInvulnerable = 0.5f;
        // Waits past the 0.5 s window before returning the actor.
        wait(0.6f);
        return s;
    }

    [Fact]
    public void addHit_refuses_zero_damage_the_invulnerable_window_vulnerable_off_and_the_dead() {
        var s = status(out var hooks);
        Assert.False(s.addHit(0));
        Assert.True(s.addHit(1));
        // A second hit within 0.5 s of the first is refused.
        Assert.False(s.addHit(1));
        wait(0.6f);
        s.vulnerable = false;
        Assert.False(s.addHit(1));
        s.vulnerable = true;
        Assert.True(s.addHit(5));
        // Five damage against the remaining 2 hp stops at 0 instead of going negative, and the
        // actor is dead.
        Assert.Equal((0, false), (s.hp, s.isAlive));
        wait(0.6f);
        Assert.False(s.addHit(1));
        // The killing hit reports only "die", not "hit".
        Assert.Equal(new[] { "hit", "die" }, hooks.calls);
    }

    [Fact]
    public void addHp_heals_up_to_max_and_refuses_full_hp_zero_and_the_dead() {
        var s = status(out _);
        Assert.False(s.addHp(1));
        s.addHit(2);
        Assert.False(s.addHp(0));
        // After 2 damage hp is 1, and healing 5 stops at the maximum of 3.
        Assert.True(s.addHp(5));
        Assert.Equal(3, s.hp);
        wait(0.6f);
        s.addHit(3);
        // The wait clears the window so 3 damage kills the actor, after which healing is refused.
        Assert.False(s.addHp(1));
        Assert.Equal(0, s.hp);
    }

    [Fact]
    public void addCoin_at_100_heals_a_heart_or_drops_one_at_full_health() {
        var boy = level(map("", "0 3 0", "1 1 1"));
        var status = (StatusHud)boy.status;
        var hud = LevelScene.hud;
        // Looks half a unit above the boy, only on the drop layer's bit.
        Collider2D dropAbove() => Physics2D.OverlapPoint(boy.transform.position + Vector3.up * 0.5f, 1 << LevelScene.drop);

        status.addCoin(95);
        status.addCoin(10);
        // 95 + 10 reaches 100 and leaves 5. Health is already full at 3, so a heart is dropped
        // instead of healed.
        Assert.Equal(("5x", 3), (hud.textCoins.text, status.hp));
        Assert.Equal("heart", dropAbove()?.transform.parent.tag);

        // Moving two units away keeps the first heart out of the next overlap check.
        boy.transform.position += Vector3.right * 2;
        status.hp = 2;
        status.addCoin(95);
        // 5 + 95 reaches 100 again, this time restoring hp 2 to 3, so every heart shows the yes
        // sprite and nothing drops.
        Assert.Equal(("0x", 3), (hud.textCoins.text, status.hp));
        Assert.All(hud.hearts, h => Assert.Same(hud.yes, h.sprite));
        Assert.Null(dropAbove());
    }
}
