/*
 * Covers crystals, stomps, slide kills, Pinku and PinkuMom behaviour, hit effect colours and
 * ColorUtils hex conversion. Tests build objects with Scenes.Obj, Scenes.Enemy or the Mom builder
 * below and start them with Scenes.Activate. They then drive them by sending trigger messages
 * through Touch or by calling methods directly. Static counters such as
 * CrystalManager.resultCount, MISGameManager.enemyKilled and Chubby.slideKills are read alongside
 * the HUD, so each test depends on Level() resetting them.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;
using static Pinku.PINKU_COLOR;

public class EnemyTests : SceneTest
{
    [Fact]
    public void PickedCrystalsCountWithHighlightAndSoundAndTheLastPlaysTheAllCrystalsSound()
    {
        var chubby = Level();
        var crystals = CrystalManager.I;
        // The counter is a two-digit picked count over the total of 24.
        Assert.Equal("00/24", crystals.counter.text);
        var crystal = GameObject.Find("Crystal_1");
        Touch(crystal, chubby);
        Assert.Equal("01/24", crystals.counter.text);
        Assert.Equal(1, CrystalManager.resultCount);
        // A pick switches to the highlight sprite and plays crystalSFX. By 0.1 seconds later the
        // normal sprite is back.
        Assert.Same(crystals.counter_hl, crystals.image.sprite);
        Assert.Same(MISSoundManager.I.crystalSFX, LastSound());
        Engine.Play(0.1f);
        Assert.Same(crystals.counter_n, crystals.image.sprite);
        // A crystal that was already picked does not count again.
        Touch(crystal, chubby);
        Assert.Equal("01/24", crystals.counter.text);
        // The loop runs for i = 2 to 23, 22 calls in all, which brings the count from 1 to 23. The
        // next touch makes 24 and plays allCrystalSFX in place of crystalSFX.
        for (int i = 2; i < 24; i++) crystals.CollectCrystal();
        Touch(GameObject.Find("Crystal_2"), chubby);
        Assert.Equal("24/24", crystals.counter.text);
        Assert.Same(MISSoundManager.I.allCrystalSFX, LastSound());
    }

    [Fact]
    public void CrystalEffectIsDestroyedWhenItsAnimationFinishes()
    {
        var effect = Scenes.Obj("CrystalEffect");
        effect.AddComponent<CrystalEffect>();
        Scenes.Activate();
        effect.SendMessage("OnAnimationFinished");
        // Unity's overloaded == reports a destroyed object as null, so this proves that the
        // animation-finished message destroyed the effect.
        Assert.True(effect == null);
    }

    [Fact]
    public void StompKnocksBackKillsCountsAndResetsTheJumpAndThePinkuLiesFlipped()
    {
        var chubby = Level();
        // The level holds one enemy, which is the 1 in the result screen's "1/1".
        Assert.Equal(1, MISGameManager.enemyOnStage);
        var pinku = Find<Pinku>("Pinku_Pink");
        var stompable = pinku.GetComponent<StompableMiS>();
        stompable.KnockbackForce = new Vector2(2, 10);
        stompable.ResetNumberOfJumpsOnStomp = true;
        var jump = chubby.GetComponent<CharacterJump>();
        // A stomp sets Chubby's speed to KnockbackForce and kills the Pinku. It counts as a kill
        // but not as a slide kill. Because ResetNumberOfJumpsOnStomp is on, the jump count goes
        // back to 2.
        stompable.Stomp(chubby.controller);
        Assert.Equal(new Vector2(2, 10), chubby.controller.Speed);
        Assert.Equal(0, pinku.health.CurrentHealth);
        Assert.Equal(1, MISGameManager.enemyKilled);
        Assert.Equal(0, Chubby.slideKills);
        Assert.Equal(2, jump.NumberOfJumpsLeft);
        Assert.False(jump.JumpButtonReleased);
        Assert.Same(pinku.gameObject, chubby.lastKilledEnemy);
        Assert.True(pinku.spriteRenderer.flipY);
    }

    [Fact]
    public void SlideKillCountsShowsAndAngersOnlyMomsWithinSeven()
    {
        var chubby = Sliding();
        chubby.transform.position = new Vector3(-30, 0, 0);
        // Two moms are placed at 16 and 18. Only the nearer one falls within the seven units in
        // the test name, so only it turns angry.
        PinkuMom near = Mom(16), far = Mom(18);
        Engine.Frame();
        // Sending the Pinku's collider to a sliding Chubby is what makes this a slide kill rather
        // than a stomp.
        chubby.gameObject.SendMessage("OnTriggerEnter2D", GameObject.Find("Pinku_Pink").GetComponent<Collider2D>());
        Assert.Equal(1, Chubby.slideKills);
        Assert.Equal(1, MISGameManager.enemyKilled);
        Assert.True(near.isAngry);
        Assert.False(far.isAngry);
        // ShowSlideKills displays the count and hides the counter again within one second.
        chubby.ShowSlideKills();
        Assert.True(chubby.slideKillCounter.gameObject.activeSelf);
        Assert.Equal("1", chubby.slideKillCounter.text);
        Engine.Play(1);
        Assert.False(chubby.slideKillCounter.gameObject.activeSelf);
    }

    [Fact]
    public void MomLooksAroundNearThePlayerAndWhenAngryRunsTowardsHimThenCalmsDown()
    {
        Level();
        var mom = Mom(30);
        Engine.Frame();
        Assert.False(mom.isLooking);
        // The mom is moved while disabled. It reports looking right after being re-enabled, with
        // no frame in between, so the looking check runs when it is enabled.
        mom.enabled = false;
        mom.transform.position = new Vector3(10, 0, 0);
        mom.enabled = true;
        var movement = mom.GetComponent<CharacterHorizontalMovement>();
        var animator = mom.GetComponent<Animator>();
        Assert.True(mom.isLooking && movement.MovementForbidden && animator.GetBool("Looking"));
        // Looking forbids movement for under two seconds. By six seconds in, the mom is looking
        // again.
        Engine.Play(2);
        Assert.False(mom.isLooking || movement.MovementForbidden);
        Engine.Play(4);
        Assert.True(mom.isLooking);
        // Anger stops the looking, switches to runSpeed and turns the mom to face left.
        mom.SetAngry();
        Engine.Frame();
        Assert.False(mom.isLooking);
        Assert.True(animator.GetBool("Angry"));
        Assert.Equal(mom.runSpeed, movement.MovementSpeed);
        Assert.False(mom.GetComponent<Character>().IsFacingRight);
        // Anger lasts more than 4 seconds but ends by 4.1, and walkSpeed returns.
        Engine.Play(4);
        Assert.True(mom.isAngry);
        Engine.Play(0.1f);
        Assert.False(mom.isAngry || animator.GetBool("Angry"));
        Assert.Equal(mom.walkSpeed, movement.MovementSpeed);
    }

    [Fact]
    public void ColourPicksTheSpriteAndAnimatorController()
    {
        Pinku orange = Scenes.Enemy("Pinku_Orange", Orange, 0), pink = Scenes.Enemy("Pinku_Pink", Pink, 2), purple = Scenes.Enemy("Pinku_Purple", Purple, 4);
        Scenes.Activate();
        Engine.Frame();
        Assert.Same(orange.sprite_orange, orange.spriteRenderer.sprite);
        Assert.Same(orange.ani_orange, orange.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Same(pink.sprite_pink, pink.spriteRenderer.sprite);
        Assert.Same(pink.ani_pink, pink.GetComponent<Animator>().runtimeAnimatorController);
        Assert.Same(purple.sprite_purple, purple.spriteRenderer.sprite);
        Assert.Same(purple.ani_purple, purple.GetComponent<Animator>().runtimeAnimatorController);
    }

    [Fact]
    public void PinkuMeetingAnotherOnItsLayersFacingTheSameWayMakesItWaitTwoSeconds()
    {
        Pinku pinku = Scenes.Enemy("A", Pink, 0), same = Scenes.Enemy("B", Pink, 1), facing = Scenes.Enemy("C", Pink, 2), offLayer = Scenes.Enemy("D", Pink, 3);
        // Only layer 9 is targeted. Pinku B shares layer 9 and the same facing, C is on layer 9
        // but flipped, and D stays off the layer, so only B waits.
        pinku.TargetLayerMask = 1 << 9;
        same.gameObject.layer = facing.gameObject.layer = 9;
        facing.spriteRenderer.flipX = true;
        Scenes.Activate();
        Engine.Frame();
        // Each other Pinku's collider is sent to A, but the waiting state lands on the other
        // Pinku, B.
        foreach (var other in new[] { same, facing, offLayer }) Touch(pinku.gameObject, other);
        Assert.Equal(new[] { true, false, false }, new[] { same, facing, offLayer }.Select(p => p.isWaiting));
        Assert.True(same.GetComponent<CharacterHorizontalMovement>().MovementForbidden);
        Engine.Play(2);
        Assert.False(same.isWaiting || same.GetComponent<CharacterHorizontalMovement>().MovementForbidden);
    }

    [Theory]
    [InlineData("Pinku_Orange", "FFCC00")]
    [InlineData("Pinku_Purple", "BA60FF")]
    [InlineData("PinkuMom", "FFEA00")]
    [InlineData("Pinku_Pink", "FF8DBD")]
    [InlineData("SkeletonFish", "FFFFFF")]
    public void HitEffectTakesTheLastKilledEnemysColour(string enemy, string hex)
    {
        // The hit effect picks its colour from the last killed enemy's name, and SkeletonFish maps
        // to white. The effect starts as transparent black, so the assertion shows that the colour
        // was set.
        Level().lastKilledEnemy = new GameObject(enemy);
        var effect = Scenes.Obj("HitEffect").AddComponent<SpriteRenderer>();
        effect.gameObject.AddComponent<HitEffect>();
        effect.color = new Color(0, 0, 0, 0);
        Scenes.Activate();
        Engine.Frame();
        Assert.Equal(hex, ColorUtils.ColorToHex(effect.color));
    }

    [Fact]
    public void ColorUtilsReadsSixOrEightDigitsAndAlphaWritesHexAndReadsBadHexAsWhite()
    {
        Assert.Equal(new Color32(0xba, 0x60, 0xff, 255), (Color32)ColorUtils.HexToColor("ba60ff"));
        Assert.Equal(new Color32(0xba, 0x60, 0xff, 0x40), (Color32)ColorUtils.HexToColor("ba60ff40"));
        // Alpha 0.5 comes back as 128 after the conversion to Color32. Writing hex drops alpha and
        // uses upper case.
        Assert.Equal(new Color32(0xba, 0x60, 0xff, 128), (Color32)ColorUtils.HexToColor("ba60ff", 0.5f));
        Assert.Equal("BA60FF", ColorUtils.ColorToHex(new Color32(0xba, 0x60, 0xff, 0x40)));
        // Both null and a five-digit string read as white.
        Assert.Equal(Color.white, ColorUtils.HexToColor(null));
        Assert.Equal(Color.white, ColorUtils.HexToColor("ba60f"));
    }

    /// <summary>
    /// Takes the clip of the last AudioSource under the sound manager. The crystal test treats it
    /// as the most recently played sound.
    /// </summary>
    static AudioClip LastSound() => MISSoundManager.I.gameObject.GetComponentsInChildren<AudioSource>().Last().clip;

    /// <summary>
    /// Builds a PinkuMom tagged "PinkuMom" at the given x, with the components it is used with. It
    /// activates at once, so each call starts the mom immediately.
    /// </summary>
    static PinkuMom Mom(float x)
    {
        var go = Scenes.Obj("PinkuMom");
        go.tag = "PinkuMom";
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Character>();
        go.AddComponent<Health>();
        go.AddComponent<CharacterHorizontalMovement>();
        var mom = go.AddComponent<PinkuMom>();
        Scenes.Activate();
        return mom;
    }
}
