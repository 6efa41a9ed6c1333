using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stand-in's physics and animator, through the project's own scripts.</summary>
public class PhysicsTests : World {
    [Fact]
    public void a_dropped_body_rests_on_a_box_and_its_sensor_enters_and_exits() {
        Collider2DCheck check = null;
        Rigidbody2D body = null;
        Host.build(() => {
            Build.box(Build.obj("ground", layer: 8), 4, 1);
            var go = Build.obj("coin", y: 3);
            body = Build.body(go);
            Build.box(go, 0.5f, 0.5f);
            check = LevelScene.sensor(go, "ground", 10, 0.1f, 0, -0.25f, null, 1 << 8);
        });
        for (int i = 0; i < 120; i++) Host.frame();

        Assert.Equal(0.75f, body.transform.position.y, 3);
        Assert.Equal(0f, body.velocity.y);
        Assert.True(check.inCollision);
        Assert.True(check.isOverlap());

        body.transform.position = new Vector3(10, 3, 0);
        Host.frame();
        Assert.False(check.inCollision);
    }

    [Fact]
    public void the_bow_state_fires_through_its_event_and_the_arrow_sticks_where_the_ray_hits() {
        var boy = level(map(@"<object id=""1"" x=""0"" y=""32"" width=""128"" height=""16""/>", "0 0 0 0 0 0 0 0", "0 3 0 0 0 10 0 0", "1 1 1 1 1 1 1 1"));
        keys("wait*70");
        Assert.True(boy.actor.stMove.active);

        boy.anim.Play(ActorStates.bow);
        keys("wait*3");
        Assert.True(boy.actor.stBow.active);
        keys("wait*10");

        var box = LevelScene.manager.instanceMap.GetComponentInChildren<InstanceBox>(true);
        var arrow = box.GetComponentsInChildren<Arrow>(true).Single();
        Assert.Equal(2.5f, arrow.transform.position.x, 3);
        Assert.Equal(boy.bow.transform.position.y, arrow.transform.position.y, 3);
        Assert.Contains("[sound] arrow", Host.log);
        Assert.Equal(0, box.GetComponent<Status>().hp);
    }
}
