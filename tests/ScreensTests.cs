/*
 * Checks scene flow and screen-wide systems: the splash logo, the menu's loading screen, failed
 * loads and quitting, the FPS readouts, render scale, and pausing when the headset comes off or
 * focus is lost. Play(false) keeps a test on the splash scene instead of advancing 3.6 s into the
 * play zone.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
    [Fact]
    public void SplashFadesTheLogoInAndOutThenLoadsPlayZone()
    {
        var play = new Play(false);
        // The logo alpha goes from 0 to 1 by 1.5 s and falls to 0.3 to 0.7 by 2.5 s; the logo is
        // still there at 3.3 s and gone at 4.0 s, when the play zone is loaded.
        Assert.Contains("alpha 0.00", play.Run("show Logo"));
        Assert.Contains("alpha 1.00", play.Run("wait 1.5", "show Logo"));
        var falling = float.Parse(Regex.Match(play.Run("wait 1", "show Logo"), @"alpha (\S+)").Groups[1].Value);
        Assert.InRange(falling, 0.3f, 0.7f);
        play.Run("wait 0.8");
        Assert.NotNull(Engine.Find("Logo"));
        play.Run("wait 0.7");
        Assert.Null(Engine.Find("Logo"));
        Assert.NotNull(Engine.Find("Creature"));
    }

    [Fact]
    public void MenuGoesThroughTheLoadingScreenToTheSceneNamed()
    {
        var play = new Play();
        play.Run("press Menu LoadMainMenu", "wait 0.5");
        // Half a second into loading, the slider shows partial progress between 0.2 and 0.8.
        Assert.InRange(Play.Get<Slider>("Slider").value, 0.2f, 0.8f);
        play.Run("wait 1");
        Assert.Null(Engine.Find("Loading"));
        Assert.NotNull(Engine.Find("Menu"));
        play.Run("press Menu LoadBattleScene", "wait 1.5");
        Assert.Null(Engine.Find("Loading"));
        Assert.Null(Engine.Find("Menu"));
        Assert.False(Engine.quit);
    }

    [Fact]
    public void ASceneNotInTheBuildLeavesTheLoadingScreenWaitingAndExitEndsTheGame()
    {
        var play = new Play();
        // An unknown scene prints an error and leaves the slider at 0.
        Assert.Contains("Error: Scene 'Nowhere' couldn't be loaded", play.Run("press Menu LoadScene Nowhere", "wait 3"));
        Assert.Equal(0f, Play.Get<Slider>("Slider").value);
        play = new Play();
        play.Run("press Menu ExitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FpsReadOutsShowAndHide()
    {
        var play = new Play();
        var screen = play.Run("wait 1", "screen");
        // Exactly one frame-time label appears; the F key swaps the counter readout for the green
        // FPS text.
        Assert.Single(Regex.Matches(screen, @"label: \d+\.\d ms \(\d+ fps\)"));
        Assert.Contains("FPSText: \"\"", screen);
        Assert.Matches("FPSCounter: \"(59|60) fps\"", screen);
        screen = play.Run("key F", "wait 1", "screen");
        Assert.Matches("FPSText: \"60.00 FPS\" " + Regex.Escape(Color.green.ToString()), screen);
        Assert.DoesNotContain("FPSCounter", screen);
        screen = play.Run("press Menu LoadMainMenu", "wait 2", "screen");
        Assert.NotNull(Engine.Find("Menu"));
        // After the menu loads, a single label remains.
        Assert.Single(Regex.Matches(screen, "label: "));
    }

    [Fact]
    public void PlayZoneSetsTheRenderScale()
    {
        var play = new Play(false);
        // The render scale is 1 on the splash and 1.5 once the play zone loads.
        Assert.Contains("render scale 1\n", play.Run("screen").Replace("\r", ""));
        Assert.Contains("render scale 1.5", play.Run("wait 3.6", "screen"));
    }

    [Fact]
    public void HeadsetOffOrFocusLostPausesAndRecentres()
    {
        var play = new Play();
        var music = Play.Get<AudioSource>("Music");
        var hunger = Play.Get<HungerController>("Creature");
        // With the headset off, time stops, so hunger and music stay frozen until the headset is
        // back on and focus returns.
        play.Run("headset off", "wait 1");
        float before = hunger.currentHunger;
        play.Run("wait 3");
        Assert.Equal(before, hunger.currentHunger);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        play.Run("headset on", "focus on", "wait 3");
        Assert.True(music.isPlaying);
        Assert.True(hunger.currentHunger > before);
        // Pausing resets the camera rotation and stops the music; losing focus stops time again.
        play.Run("look Basket", "pause on");
        Assert.Equal(Quaternion.identity.eulerAngles, Camera.main.transform.localRotation.eulerAngles);
        Assert.False(music.isPlaying);
        play.Run("pause off");
        Assert.Equal(1f, Time.timeScale);
        play.Run("focus off");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void DeclarationsCompileAndCanBeUsed()
    {
        var play = new Play();
        Assert.Contains("GvrAudioSource", play.Run("show Television"));
    }
}
