/*
 * Tests level-wide systems: the reset and pause delay at start-up, the timer and its rich-text
 * format, debug keys and ToggleHelper, scene changes through MISGameManager, background music,
 * level finish and the chest. The Helper builder makes a ToggleHelper with an id and a child
 * object to toggle. Key input goes through Press, which presses a key and runs one frame so the
 * key is seen.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void LevelStartsTheTimerAndPermitsPauseAfterASecond()
    {
        // The count is preset to 5 so the assertion shows that loading the level resets it to 0.
        MISGameManager.enemyKilled = 5;
        var chubby = Level();
        Assert.Equal(0, MISGameManager.enemyKilled);
        Assert.Equal("00:00.00", Text("TimerText"));
        var pause = chubby.GetComponent<CharacterPause>();
        // Pause is still blocked at 0.9 seconds and permitted by 1.1.
        Engine.Play(0.9f);
        Assert.False(pause.AbilityPermitted);
        Engine.Play(0.2f);
        Assert.True(pause.AbilityPermitted);
    }

    [Fact]
    public void TimerCountsMinutesSecondsAndHundredthsUntilStopped()
    {
        // With a step of 0.25, 62.25 seconds is a whole number of steps. The timer reads 1 minute,
        // 2 seconds and 50 hundredths, with grey separators and the hundredths at size 100.
        Engine.step = 0.25f;
        Level();
        Engine.Play(62.25f);
        string time = "01<color=#a6a6a6>:</color>02<color=#a6a6a6>.</color><size=100>50</size>";
        Assert.Equal(time, Text("TimerText"));
        // The same string is kept in resultTime, where the result screen picks it up.
        Assert.Equal(time, TimerCounter.resultTime);
        // After StopTimer, another second of play leaves the text unchanged.
        TimerCounter.I.StopTimer();
        Engine.Play(1);
        Assert.Equal(time, Text("TimerText"));
    }

    [Fact]
    public void KeysSwitchSlowMotionAndToggleHelpersTimerAndVersion()
    {
        Level();
        var speed = Helper("speed");
        var fps = Helper("fps");
        Engine.Frame();
        // T switches the time scale between 0.1 and 1.
        Press(KeyCode.T);
        Assert.Equal(0.1f, Time.timeScale);
        Press(KeyCode.T);
        Assert.Equal(1, Time.timeScale);
        // G turns off the "speed" helper but not "fps", and F then turns off "fps". E hides the
        // timer text, and afterwards no active "Version" object is found.
        Press(KeyCode.G);
        Assert.False(speed.toToggle.activeSelf);
        Assert.True(fps.toToggle.activeSelf);
        Press(KeyCode.F);
        Assert.False(fps.toToggle.activeSelf);
        Press(KeyCode.E);
        Assert.False(GameObject.Find("Timer").transform.Find("TimerText").gameObject.activeSelf);
        Assert.Null(GameObject.Find("Version"));
    }

    [Fact]
    public void ToggleAllSkipsHelpersThatDoNotAllowItAndDestroyedOnesAreDropped()
    {
        var allowed = Helper("a");
        var kept = Helper("b");
        kept.allowToggleAll = false;
        var destroyed = Helper("speed");
        Engine.Frame();
        // The "speed" helper is destroyed before ToggleByName runs, and the null entry must be
        // gone from ToggleHelper.helper afterwards.
        Object.Destroy(destroyed.gameObject);
        ToggleHelper.ToggleByName("speed");
        Assert.DoesNotContain(ToggleHelper.helper, helper => helper == null);
        // ToggleAll turns off helpers that allow it and leaves any with allowToggleAll false
        // untouched.
        ToggleHelper.ToggleAll();
        Assert.False(allowed.toToggle.activeSelf);
        Assert.True(kept.toToggle.activeSelf);
    }

    [Fact]
    public void GameOverAndBackToTitleGoToTheTitleScreen()
    {
        Level();
        var level = LevelManager.Instance;
        // GameOver sets FaderID to 1 and switches to the title before the call returns.
        MISGameManager.I.GameOver();
        Assert.Equal(1, level.FaderID);
        Assert.Equal("TitleScreen", ActiveScene);
        Level();
        MISGameManager.I.BackToTitleScreen();
        Assert.Equal("TitleScreen", ActiveScene);
    }

    [Fact]
    public void MusicPlaysTheIntroThenTheLoopAfterTheIntrosLengthInRealTime()
    {
        Open("TitleScreen");
        var music = Find<MISBackgroundMusic>("Music");
        var source = music.GetComponent<AudioSource>();
        // The intro starts between 0.4 and 0.6 seconds.
        Engine.Play(0.4f);
        Assert.False(source.isPlaying);
        Engine.Play(0.2f);
        Assert.True(source.isPlaying);
        Assert.Same(music.clipIntro, source.clip);
        // Time is slowed to 0.1, yet the loop still takes over between 2.8 and 3.0 seconds later,
        // which matches the intro's length in real time.
        Time.timeScale = 0.1f;
        Engine.Play(2.8f);
        Assert.Same(music.clipIntro, source.clip);
        Engine.Play(0.2f);
        Assert.Same(music.clipLoop, source.clip);
        Assert.True(source.isPlaying);
        music.StopMusic();
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void LevelFinishedOnceStopsTimerAndMusicAndChubbyDances()
    {
        var chubby = Sliding();
        Engine.Play(1);
        var music = Find<AudioSource>("Music");
        // LevelFinished freezes the timer text, stops the music and ends the slide with the
        // friction override back at 0. It also blocks movement, jumping, crouching and looking up.
        MISGameManager.I.LevelFinished();
        string time = Text("TimerText");
        Engine.Play(1);
        Assert.Equal(time, Text("TimerText"));
        Assert.False(music.isPlaying);
        Assert.False(chubby.isSliding);
        Assert.Equal(0, chubby.controller.frictionOverride);
        Assert.True(chubby.GetComponent<CharacterHorizontalMovement>().MovementForbidden);
        Assert.False(chubby.GetComponent<CharacterJump>().AbilityPermitted);
        Assert.False(chubby.GetComponent<CharacterCrouch>().AbilityPermitted);
        Assert.False(chubby.GetComponent<CharacterLookUp>().AbilityPermitted);
        // A second LevelFinished does nothing, so the restarted music keeps playing.
        music.Play();
        MISGameManager.I.LevelFinished();
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ChestPartsFlyOffAndGoBelowTwoWhileItsBeamsScrollFromOneActivation()
    {
        var chest = Scenes.Obj("Chest").AddComponent<Chest>();
        GameObject Part(string name) => Scenes.Obj(name, chest.transform);
        GameObject[] parts = { chest.lidGO = Part("lid"), chest.topGO = Part("top"), chest.lockGO = Part("lock"), chest.topFrontGO = Part("topFront"), chest.frontGO = Part("front") };
        GameObject[] beams = { chest.beamPixel1 = Part("pixel1"), chest.beamPixel2 = Part("pixel2"), chest.beamSoft1 = Part("soft1"), chest.beamSoft2 = Part("soft2") };
        // Beams start hidden, and the first Activate shows them.
        foreach (var beam in beams) beam.AddComponent<SpriteRenderer>().enabled = false;
        Scenes.Activate();
        chest.Activate();
        Assert.All(beams, beam => Assert.True(beam.GetComponent<SpriteRenderer>().enabled));
        Engine.Play(0.2f);
        // A second Activate does not restart the scroll. At 0.4 seconds, the soft beam's offset is
        // ten times the pixel beam's: -1.05 against -0.105.
        chest.Activate();
        Engine.Play(0.2f);
        Assert.Equal(-0.105f, chest.beamPixel1.GetComponent<Renderer>().material.mainTextureOffset.y, 3);
        Assert.Equal(-1.05f, chest.beamSoft1.GetComponent<Renderer>().material.mainTextureOffset.y, 3);
        // At 0.4 seconds every part is still above -2. By 0.9 seconds all of them have been
        // destroyed.
        Assert.All(parts, part => Assert.True(part != null && part.transform.localPosition.y > -2));
        Engine.Play(0.5f);
        Assert.All(parts, part => Assert.True(part == null));
    }

    /// <summary>
    /// Makes a ToggleHelper with the given id and a child object named after the id as the target
    /// to toggle, then activates it.
    /// </summary>
    static ToggleHelper Helper(string id)
    {
        var helper = Scenes.Obj("Helper " + id).AddComponent<ToggleHelper>();
        helper.id = id;
        helper.toToggle = Scenes.Obj(id, helper.transform);
        Scenes.Activate();
        return helper;
    }

    static void Press(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
    }
}
