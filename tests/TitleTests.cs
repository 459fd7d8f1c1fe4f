/*
 * Drives the title screen in scene tests: each test opens the title scene or builds an object,
 * calls the title manager, volume slider, sound manager, version text or link opener, and advances
 * time with Engine.Play before checking the results. The checks cover buttons, the active scene,
 * the music source, mixer values, and quit and URL requests.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class TitleTests : SceneTest
{
    [Theory]
    [InlineData(false, "Game_Lake_01")]
    [InlineData(true, "Game_Lake_02")]
    public void StartLocksTheButtonsFadesTheMusicOutAndGoesToTheLevel(bool second, string level)
    {
        Open("TitleScreen");
        Engine.Play(1);
        var title = Find<TitleScreenManager>("TitleScreen");
        var music = Find<AudioSource>("Music");
        Assert.True(music.isPlaying);
        if (second) title.StartDemo2();
        else title.StartDemo();
        // The buttons and the scene are checked before any time passes, so both the lock and the
        // scene change must happen in the same call.
        Assert.All(title.buttons, button => Assert.False(button.interactable));
        Assert.Equal(level, ActiveScene);
        // After 1.2 seconds the fade has brought the volume near zero while the music still plays;
        // 0.1 second later playback has stopped and the volume is back at 1.
        Engine.Play(1.2f);
        Assert.InRange(music.volume, 0, 0.05f);
        Assert.True(music.isPlaying);
        Engine.Play(0.1f);
        Assert.False(music.isPlaying);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void ExitLocksTheButtonsAndAsksToQuit()
    {
        Open("TitleScreen");
        var title = Find<TitleScreenManager>("TitleScreen");
        title.ExitGame();
        Assert.All(title.buttons, button => Assert.False(button.interactable));
        Assert.True(Application.quitRequested);
    }

    [Theory]
    [InlineData(false, "MusicVol")]
    [InlineData(true, "SfxVol")]
    public void VolumeGoesToTheMixerInDecibelsAndBackToTheSlider(bool sfx, string parameter)
    {
        var go = Scenes.Obj("Volume");
        var slider = go.AddComponent<Slider>();
        var volume = go.AddComponent<VolumeSlider>();
        volume.isSfx = sfx;
        volume.mixer = new AudioMixer();
        Scenes.Activate();
        volume.UpdateVol(0.5f);
        Assert.True(volume.mixer.GetFloat(parameter, out float decibels));
        // The mixer receives decibels: 20·log10(0.5) ≈ -6.02, compared to two decimal places.
        Assert.Equal(-6.02f, decibels, 2);
        Assert.Equal(0.5f, sfx ? VolumeSlider.SFX_vol : VolumeSlider.MUSIC_vol);
        // Moving the slider to 1 and then re-enabling the object shows that the slider is reset
        // from the stored volume of 0.5 when it is enabled.
        slider.normalizedValue = 1;
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(0.5f, slider.normalizedValue);
    }

    [Fact]
    public void SoundVolumeSetsThePlayingMusic()
    {
        Open("TitleScreen");
        Engine.Play(1);
        MISSoundManager.I.UpdateSoundVol(0.3f);
        Assert.Equal(0.3f, MISSoundManager.I.MusicVolume);
        Assert.Equal(0.3f, Find<AudioSource>("Music").volume);
    }

    [Fact]
    public void VersionShowsTheBuildVersionAndTogglesAndTheLinkOpens()
    {
        Open("TitleScreen");
        Assert.Equal(Application.version.ToUpper(), Text("Version"));
        var version = GameObject.Find("Version");
        VersionText.I.Toggle();
        Assert.False(version.activeSelf);
        VersionText.I.Toggle();
        Assert.True(version.activeSelf);
        // The link opener sits on a fresh object, so the scene is not needed; Open must pass its
        // url on unchanged.
        var link = Scenes.Obj("Link").AddComponent<URLOpener>();
        link.url = "https://example.org/mis";
        link.Open();
        Assert.Equal(link.url, Application.openedURL);
    }
}
