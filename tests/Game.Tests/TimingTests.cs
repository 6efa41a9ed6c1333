/*
 * Tests Invoke, a single pending delayed call that only runs when update is called, and
 * TransformKeys, which moves an object from p1 to p2 over frames and drives linked keys.
 */
using System;
using UnityEngine;
using Xunit;

public class TimingTests : World {
    static void frames(int n) { for (int i = 0; i < n; i++) Host.frame(); }

    [Fact]
    public void Invoke_runs_once_when_due_again_only_if_rescheduled_and_a_newer_call_replaces_a_pending_one() {
        var inv = new Invoke();
        int n = 0;
        inv.invoke(() => n++, 0.1f);
        frames(5);
        inv.update();
        // Five frames are not yet enough for the 0.1 s delay.
        Assert.Equal(0, n);
        frames(2);
        inv.update();
        frames(10);
        inv.update();
        // The call ran once and was not repeated by later updates.
        Assert.Equal(1, n);

        Action tick = null;
        // n starts at 1, so tick runs three times: it reschedules at 2 and 3 and stops at 4.
        tick = () => { if (++n < 4) inv.invoke(tick, 0.05f); };
        inv.invoke(tick, 0);
        for (int i = 0; i < 30; i++) { Host.frame(); inv.update(); }
        Assert.Equal(4, n);

        inv.invoke(() => n += 10, 0.05f);
        // The second call replaces the pending first one, so only 100 is added: 4 becomes 104.
        inv.invoke(() => n += 100, 0.05f);
        frames(5);
        inv.update();
        Assert.Equal(104, n);
    }

    [Fact]
    public void TransformKeys_moves_p1_to_p2_drives_linked_keys_restarts_only_on_play_and_stops_at_the_end() {
        var p1 = new GameObject("p1").transform;
        var p2 = new GameObject("p2").transform;
        p2.position = new Vector3(10, 0, 0);
        TransformKeys keys(string name) {
            var k = new GameObject(name).AddComponent<TransformKeys>();
            (k.p1, k.p2, k.enabled) = (p1, p2, false);
            return k;
        }
        var follower = keys("follower");
        var mover = keys("mover");
        mover.setValues = new[] { follower };
        int done = 0;
        mover.onFinish.AddListener(() => done++);

        mover.play();
        frames(30);
        // Thirty frames reach the halfway point of the 0-to-10 path, and the linked follower
        // matches.
        Assert.Equal(5, mover.transform.position.x, 3);
        Assert.Equal(5, follower.transform.position.x, 3);
        mover.playOnDisabled();
        frames(6);
        // playOnDisabled continues from the current point instead of restarting.
        Assert.Equal(6, mover.transform.position.x, 3);
        mover.play();
        frames(6);
        // play restarts from p1, so six frames give 1.
        Assert.Equal(1, mover.transform.position.x, 3);
        frames(60);
        // At the end the key disables itself, rests at p2, and fires onFinish once.
        Assert.Equal((false, 1, 10f), (mover.enabled, done, mover.transform.position.x));
    }
}
