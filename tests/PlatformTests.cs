/*
 * Tests moving and reacting platforms: the path followers Orca and SkeletonFish, the sinkable
 * platform, water animation sync and proximity distances. Components are built on bare objects
 * with Scenes.Obj and given only the fields each test reads. They are then started with
 * Scenes.Activate and run with Engine.Play.
 */
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using UnityEngine;
using Xunit;

public class PlatformTests : SceneTest
{
    [Fact]
    public void OrcaPlaysItsFeedbackAtPointTwoOnly()
    {
        var orca = Scenes.Obj("Orca").AddComponent<Orca>();
        orca.feedback = orca.gameObject.AddComponent<MMFeedbacks>();
        // The points are one unit apart and the speed is 5, so each leg takes 0.2 seconds. Point 2
        // at x = 2 is reached at 0.4 seconds, after 0.3 and by 0.5.
        orca.PathElements = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) };
        orca.MovementSpeed = 5;
        Scenes.Activate();
        Engine.Play(0.3f);
        Assert.Equal(0, orca.feedback.PlayCount);
        Engine.Play(0.2f);
        Assert.Equal(1, orca.feedback.PlayCount);
        // By 1.3 seconds the orca has passed point 3, yet the feedback has still played only once.
        Engine.Play(0.8f);
        Assert.Equal(1, orca.feedback.PlayCount);
    }

    [Fact]
    public void SkeletonFishSplashesTwiceAtPointZeroAndIsUpsideDownFromOneUp()
    {
        var fish = Scenes.Obj("SkeletonFish").AddComponent<SkeletonFish>();
        fish.spriteRenderer = fish.gameObject.AddComponent<SpriteRenderer>();
        fish.splash = Scenes.Obj("Splash", fish.transform).AddComponent<Animator>();
        fish.PathElements = new List<Vector3> { Vector3.zero, new Vector3(0, 1, 0) };
        // flipY starts true, and the first frame clears it at point zero.
        fish.spriteRenderer.flipY = true;
        Scenes.Activate();
        Engine.Frame();
        Assert.False(fish.spriteRenderer.flipY);
        // The splash plays at point zero. After the splash is reset to Idle and the fish has been
        // moving one unit up, the fish is upside down and splashes again by 1.82 seconds.
        Engine.Play(0.06f);
        Assert.True(fish.splash.GetCurrentAnimatorStateInfo(0).IsName("Splash"));
        fish.splash.Play("Idle");
        Engine.Play(1);
        Assert.True(fish.spriteRenderer.flipY);
        Engine.Play(0.76f);
        Assert.True(fish.splash.GetCurrentAnimatorStateInfo(0).IsName("Splash"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void SinkablePlatformSinksAndTiltsUnderChubbyAndSettlesBackWhenHeLeaves(int side)
    {
        var chubby = Level();
        // Chubby stands four units to one side. The untouched platform serves as a reference for
        // the sinking.
        chubby.transform.position = new Vector3(4 * side, 0, 0);
        PlatformSinkable platform = Sinkable(), alone = Sinkable();
        Scenes.Activate();
        Engine.Play(0.6f);
        var feedback = platform.feedback;
        Touch(platform.gameObject, chubby);
        Engine.Play(0.2f);
        Assert.True(platform.transform.position.y < alone.transform.position.y);
        Engine.Play(0.5f);
        // The tilt is opposite in sign to Chubby's side, between 0.01 and MAX_ANGLE. AddedForce.x
        // is -2 times the rotation's z within 0.01.
        Assert.Equal(-side, System.Math.Sign(platform.transform.rotation.z));
        Assert.InRange(System.Math.Abs(platform.transform.rotation.z), 0.01f, platform.MAX_ANGLE);
        Assert.Equal(-2 * platform.transform.rotation.z, platform.AddedForce.x, 0.01f);
        Assert.Equal(1, feedback.PlayCount);
        // Leaving and landing again within one frame does not replay the feedback.
        platform.gameObject.SendMessage("OnTriggerExit2D", chubby.GetComponent<Collider2D>());
        Engine.Frame();
        Touch(platform.gameObject, chubby);
        Engine.Frame();
        Assert.Equal(1, feedback.PlayCount);
        platform.gameObject.SendMessage("OnTriggerExit2D", chubby.GetComponent<Collider2D>());
        // After 20 seconds with Chubby gone, the platform is level again to two decimals, and a
        // new landing plays the feedback a second time.
        Engine.Play(20);
        Assert.Equal(0, platform.transform.rotation.z, 2);
        Touch(platform.gameObject, chubby);
        Engine.Frame();
        Assert.Equal(2, feedback.PlayCount);
    }

    [Fact]
    public void WaterPlatformTakesTheMastersTimeWhenEnabled()
    {
        var master = Water(true);
        // The master is set to 40% through "Water". A non-master that starts afterwards copies
        // that state and time.
        master.animator.Play("Water", -1, 0.4f);
        var water = Water(false);
        Assert.True(water.animator.GetCurrentAnimatorStateInfo(0).IsName("Water"));
        Assert.Equal(0.4f, water.animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    [Fact]
    public void ProximityPlatformUses22UnlessItHasACustomValue()
    {
        var plain = Scenes.Obj("Platform").AddComponent<PlatformProximity>();
        var custom = Scenes.Obj("Custom").AddComponent<PlatformProximity>();
        custom.isCustomValue = true;
        custom.EnableDistance = 5;
        Scenes.Activate();
        Engine.Frame();
        // Without isCustomValue, both distances become 22. With it, the EnableDistance of 5 is
        // kept.
        Assert.Equal(new[] { 22f, 22f, 5f }, new[] { plain.EnableDistance, plain.DisableDistance, custom.EnableDistance });
    }

    /// <summary>
    /// Does not activate, so the test can add both platforms before one Scenes.Activate.
    /// </summary>
    static PlatformSinkable Sinkable()
    {
        var go = Scenes.Obj("Sinkable");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<EdgeCollider2D>();
        var platform = go.AddComponent<PlatformSinkable>();
        platform.feedback = go.AddComponent<MMFeedbacks>();
        return platform;
    }

    static PlatformWater Water(bool master)
    {
        var water = Scenes.Obj("Water").AddComponent<PlatformWater>();
        water.isMaster = master;
        water.animator = water.gameObject.AddComponent<Animator>();
        Scenes.Activate();
        return water;
    }
}
