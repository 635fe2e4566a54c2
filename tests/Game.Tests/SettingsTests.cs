/*
 * Plays a first run of the settings screen by keys, lowering the sound, music and voice volumes,
 * then leaves to the main menu and restarts to check that the lowered volumes were saved.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void J5_VolumesChangedInSettingsAreSavedAndReadBackOnTheNextStart()
    {
        TestGame.Start("Settings");
        Engine.Frame();
        TestGame.Tap("DownArrow");                 // row 1: sound
        TestGame.Tap("Menu Left");
        TestGame.Tap("Menu Left");
        TestGame.Tap("DownArrow");                 // row 2: music
        TestGame.Tap("Menu Left");
        TestGame.Tap("DownArrow");                 // row 3: voice
        TestGame.Tap("Menu Left");
        TestGame.Tap("Menu Left");
        TestGame.Tap("Menu Left");
        Assert.True(TestGame.Log.ToString().Contains("Sound: Click at volume 0.8"), TestGame.Log.ToString());
        Assert.Contains(Engine.Gui, d => d.content == "Voice Volume: < 7 >" && d.color == Color.yellow);

        TestGame.Tap("Escape");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // Restart keeps the saved prefs but resets statics to their load values, so these volumes
        // can only come from the save.
        TestGame.Restart("Splash");
        Assert.Equal(0.8f, Stats.soundEffectsVolume, 3);
        Assert.Equal(0.9f, Stats.musicVolume, 3);
        Assert.Equal(0.7f, Stats.voiceVolume, 3);
    }
}
