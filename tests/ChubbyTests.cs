/*
 * Exercises the player's run, slide, flip, hearts and death in the lake level. Each test starts
 * from SceneTest's Level(), which loads the level, or from Sliding(), which also holds down at
 * speed 7.123 on a SlideSurface for 0.04 seconds. The test then advances time with Engine.Frame or
 * Engine.Play and reads state back from the Chubby component, its controller, health and animator,
 * and from the HUD. The static Chubby.resultHealth is checked too, since the result screen tests
 * set it to pick which hearts fade.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;
using static MoreMountains.CorgiEngine.CharacterStates.MovementStates;

public class ChubbyTests : SceneTest
{
    [Fact]
    public void RunningOntoASlideSurfaceSlidesInvulnerableAndHarmful()
    {
        var chubby = Sliding();
        Assert.Equal(Running, chubby.character.MovementState.CurrentState);
        Assert.True(chubby.isSliding);
        // The slide sets the controller's friction override to 0.9. The water ending below shows
        // that this value can outlast the slide.
        Assert.Equal(0.9f, chubby.controller.frictionOverride);
        Assert.True(chubby.health.Invulnerable);
        Assert.True(chubby.damageOnTouch.enabled);
        Assert.True(chubby.character._animator.GetBool("Sliding"));
        // The debug text shows the speed of 7.123 set by Sliding to two decimals, as 7.12.
        Assert.Equal("7.12", chubby.debugSpeed.text);
        // Health stays at its starting 3 after this hit because the slide makes Chubby
        // invulnerable.
        chubby.health.Damage(1, null, 0, 0);
        Assert.Equal(3, chubby.health.CurrentHealth);
    }

    [Fact]
    public void RunIsForcedOnlyAboveRunStartSpeedAndASlideStartsOnlyOnASlideSurface()
    {
        var chubby = Level();
        // At 5.9, with down held on a slide surface, neither a run nor a slide starts. At 7 the
        // run is forced, so the run start speed lies between these two values.
        chubby.controller.Speed = new Vector2(5.9f, 0);
        chubby.character.LinkedInputManager.PrimaryMovement = new Vector2(1, -1);
        chubby.controller.StandingOnCollider = Ground<SlideSurface>();
        Engine.Play(0.1f);
        Assert.NotEqual(Running, chubby.character.MovementState.CurrentState);
        Assert.False(chubby.isSliding);
        chubby.controller.Speed = new Vector2(7, 0);
        // On a Platform the forced run still happens, but no slide starts and touch damage stays
        // off, because the ground is not a SlideSurface.
        chubby.controller.StandingOnCollider = Ground<Platform>();
        Engine.Play(0.1f);
        Assert.Equal(Running, chubby.character.MovementState.CurrentState);
        Assert.False(chubby.isSliding);
        Assert.False(chubby.damageOnTouch.enabled);
    }

    [Theory]
    [InlineData("down released")]
    [InlineData("stopped")]
    [InlineData("in water")]
    public void SlideEndsWhenDownIsReleasedOnStoppingOrInWater(string ending)
    {
        var chubby = Sliding();
        // "down released" keeps moving right but drops the down input. Each other case only
        // changes the horizontal speed: 0.05 for "stopped" and 1 for "in water".
        if (ending == "down released") chubby.character.LinkedInputManager.PrimaryMovement = new Vector2(1, 0);
        else chubby.controller.Speed = new Vector2(ending == "stopped" ? 0.05f : 1, 0);
        if (ending == "in water") chubby.character.MovementState.ChangeState(InWater);
        Engine.Frame();
        Assert.False(chubby.isSliding);
        Assert.False(chubby.health.Invulnerable);
        Assert.False(chubby.damageOnTouch.enabled);
        Assert.False(chubby.character._animator.GetBool("Sliding"));
        // A slide ending on land resets the friction override to 0. An ending in water leaves it
        // at 0.9.
        Assert.Equal(ending == "in water" ? 0.9f : 0, chubby.controller.frictionOverride);
    }

    [Fact]
    public void SlideSurfacePushesASlideASlopeStoodOnOrNothingAndSnowShowsParticles()
    {
        var chubby = Sliding();
        var slide = chubby.controller.StandingOnCollider.GetComponent<SlideSurface>();
        // A slope with dir -1 pushes left. While Chubby is sliding on it, AddedForce.x is the full
        // dir.
        slide.dir = -1;
        slide.isSlope = true;
        Touch(slide.gameObject, chubby);
        Engine.Frame();
        Assert.Equal(-1, slide.AddedForce.x);
        Assert.False(chubby.showSnowParticle);
        // Dropping to 0.05 ends the slide, as in the theory above. The slope that is still stood
        // on then pushes with -0.6 rather than -1, compared to three decimals.
        chubby.controller.Speed = new Vector2(0.05f, 0);
        Engine.Play(0.04f);
        Assert.Equal(-0.6f, slide.AddedForce.x, 3);
        // Off the slide surface the push falls to 0, and the snow particle flag is expected on
        // only after this step.
        chubby.controller.StandingOnCollider = Ground<Platform>();
        Engine.Frame();
        Assert.Equal(0, slide.AddedForce.x);
        Assert.True(chubby.showSnowParticle);
    }

    [Fact]
    public void FlippingRaisesFlippedForAMomentAndTurnsTheFlipObject()
    {
        var chubby = Level();
        // Flipping the sprite raises the Flipped animator bool for under 0.3 seconds and turns the
        // flip object. Unflipping turns the object back to 0.
        chubby.spriteRenderer.flipX = true;
        Engine.Frame();
        Assert.True(chubby.character._animator.GetBool("Flipped"));
        Assert.Equal(-180, chubby.flip.transform.rotation.y);
        Engine.Play(0.3f);
        Assert.False(chubby.character._animator.GetBool("Flipped"));
        chubby.spriteRenderer.flipX = false;
        Engine.Frame();
        Assert.Equal(0, chubby.flip.transform.rotation.y);
    }

    [Fact]
    public void HeartsStartAtThreeAHitEmptiesOneAndAPickedHeartRefillsIt()
    {
        var chubby = Level();
        // The HUD has five containers, Container_1 to Container_5. The first three start Active
        // with their images shown, and the last two start Locked and hidden.
        var hearts = Enumerable.Range(1, 5).Select(i => Find<HeartContainer>("Container_" + i)).ToArray();
        Assert.Equal(new[] { HeartStatus.Active, HeartStatus.Active, HeartStatus.Active, HeartStatus.Locked, HeartStatus.Locked }, hearts.Select(h => h.status));
        Assert.Equal(new[] { true, true, true, false, false }, hearts.Select(h => h.image.enabled));
        var extra = Scenes.Obj("Heart at full health");
        extra.AddComponent<ItemHeart>();
        Scenes.Activate();
        // A heart picked at full health is still used up, but it neither raises health above 3 nor
        // unlocks the fourth container.
        Touch(extra, chubby);
        Assert.False(extra.activeSelf);
        Assert.Equal(3, chubby.health.CurrentHealth);
        Assert.Equal(HeartStatus.Locked, hearts[3].status);
        // One hit empties the third container, the last Active one, and swaps in its empty sprite
        // within 0.4 seconds. It also writes 2 to resultHealth.
        chubby.health.Damage(1, null, 0, 0);
        Engine.Play(0.4f);
        Assert.Equal(HeartStatus.Empty, hearts[2].status);
        Assert.Same(hearts[2].sprite_empty, hearts[2].image.sprite);
        Assert.Equal(2, Chubby.resultHealth);
        // The level's own "Heart" pickup refills the emptied container and brings resultHealth
        // back to 3.
        Touch(GameObject.Find("Heart"), chubby);
        Engine.Play(0.4f);
        Assert.Equal(3, chubby.health.CurrentHealth);
        Assert.Equal(HeartStatus.Active, hearts[2].status);
        Assert.Same(hearts[2].sprite_active, hearts[2].image.sprite);
        Assert.Equal(3, Chubby.resultHealth);
    }

    [Fact]
    public void DeathEmptiesTheHeartsStopsMusicTimerAndProximityThenGoesToTheTitle()
    {
        var chubby = Level();
        Engine.Play(1);
        var music = Find<AudioSource>("Music");
        // Damage of 3 against the starting 3 health kills Chubby. The three hearts empty and the
        // music, timer and proximity manager all stop at once.
        chubby.health.Damage(3, null, 0, 0);
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(HeartStatus.Empty, Find<HeartContainer>("Container_" + i).status));
        Assert.False(music.isPlaying);
        Assert.False(TimerCounter.I.timerActive);
        Assert.False(LevelManager.Instance.GetComponent<ProximityManager>().enabled);
        // The level is still active 2.4 seconds after death, and the title screen has loaded by
        // 2.6 seconds.
        Engine.Play(2.4f);
        Assert.Equal("Game_Lake_01", ActiveScene);
        Engine.Play(0.2f);
        Assert.Equal("TitleScreen", ActiveScene);
    }
}
