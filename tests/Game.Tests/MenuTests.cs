/*
 * Checks the front-end scenes by starting each one through TestGame, tapping named buttons or
 * clicking, and reading what the GUI drew into Engine.Gui. These are the splash, main menu panels,
 * settings reset, perk shop, tutorial slides, game over and a loader scene. Drawn items are
 * matched by texture name and x position. Menu panels sit 432 pixels apart, with the selected one
 * drawn at x 460. Several tests seed PlayerPrefs in the Start lambda and read the saved values
 * back. Restart loads another scene without losing what was saved, which the perk test relies on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// First throws if the texture was not drawn.
    /// </summary>
    static GuiDraw Drawn(string texture) => Engine.Gui.First(d => d.content == texture);
    /// <summary>
    /// The x match allows half a pixel either way.
    /// </summary>
    static bool DrawnAt(string texture, float x) => Engine.Gui.Any(d => d.content == texture && System.Math.Abs(d.rect.x - x) < 0.5f);

    [Fact]
    public void J1_SplashShowsImage1Then3Then4AndEndsInTheMainMenu()
    {
        TestGame.Start("Splash");
        Engine.Run(0.5f);
        // Half a second in, the first image is at roughly half alpha, so it is still fading in.
        GuiDraw first = Drawn("Splash/image1");
        Assert.InRange(first.color.a, 0.45f, 0.55f);
        // image3 is the only draw at 5.5 seconds and image4 at 10.8 seconds. The scene is still
        // Splash at 50.8 seconds and has moved to MainMenu by 53.8.
        Engine.Run(5f);
        Assert.Equal("Splash/image3", Engine.Gui.Single().content);
        Engine.Run(5.3f);
        Assert.Equal("Splash/image4", Engine.Gui.Single().content);
        Engine.Run(40f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Engine.Run(3f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J1_MenuSelectOrAClickSkipsTheSplash()
    {
        TestGame.Start("Splash");
        // Both the Select tap and the click load MainMenu within the same call, without running
        // time.
        TestGame.Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        TestGame.Restart("Splash");
        TestGame.Click(100, 100);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J2_ArrowsMoveOnePanelAPressAndLockedPanelsCannotBeChosen()
    {
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        // With the selected panel at x 460 and panels 432 apart, x 892 is the next panel to the
        // right.
        Assert.True(DrawnAt("MenuAssets/Basics", 460));
        Assert.True(DrawnAt("MenuAssets/Locked", 892));          // panel 4, past "Max Unlocked"
        Assert.True(DrawnAt("MenuAssets/rank0", 892));           // its rank picture
        Assert.False(DrawnAt("MenuAssets/Locked", 460));

        // Menu Right moves one panel. After 5 seconds of scrolling, Gravel Canyon is centred and
        // drawn white, but Select leaves the scene unchanged because that panel is locked.
        TestGame.Tap("Menu Right");
        Engine.Run(5f);
        Assert.True(DrawnAt("MenuAssets/GravelCanyon", 460));
        Assert.Equal(Color.white, Engine.Gui.First(d => d.content == "MenuAssets/GravelCanyon").color);
        TestGame.Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // Two Lefts from Gravel Canyon pass Basics and land on the Perks panel.
        TestGame.Tap("Menu Left");
        TestGame.Tap("Menu Left");
        Engine.Run(5f);
        Assert.True(DrawnAt("MenuAssets/PerksPanel", 460));
    }

    [Fact]
    public void J2_DraggingTheMouseScrolls432PixelsAPanel()
    {
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        // The drag from x 640 to 208 is exactly 432 pixels, one panel width. Two frames after
        // release the next panel is centred and no level has opened, so the drag did not count as
        // a click.
        Input.mousePosition = new Vector3(640, 300);
        Input.Hold(Input.Mouse);
        Engine.Frame();
        Input.mousePosition = new Vector3(208, 300);
        Engine.Frame();
        Input.Release(Input.Mouse);
        Engine.Frame();
        Engine.Frame();
        Assert.True(DrawnAt("MenuAssets/GravelCanyon", 460));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J3_SelectingTheFirstMissionSavesItAndOpensItsSlide()
    {
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        // Select on the starting panel loads Tutorial with slide 1, saves level 3 as current and
        // sets the red side's level to 1.
        TestGame.Tap("Menu Select");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal(1, TutorialScript.tutNumber);
        Assert.Equal(3, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal(1f, Stats.redPlayerLevel);
    }

    [Fact]
    public void J3_TheLastMissionsRaiseTheRedSideAndTheFirstPanelsOpenMenusOrQuit()
    {
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        // Clicks two panel widths and one panel width left of x 640 land on panels 1 and 2, which
        // open Settings and the perk menu.
        TestGame.Click(640 - 2 * 432, 432);                        // a tap on panel 1
        Assert.Equal("Settings", Application.loadedLevelName);
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        TestGame.Click(640 - 432, 432);                            // panel 2
        Assert.Equal("PerkMenu", Application.loadedLevelName);
        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        // Three Lefts from panel 3 reach the panel that requests quitting.
        for (int i = 0; i < 3; i++) TestGame.Tap("Menu Left");
        TestGame.Tap("Menu Select");
        Assert.True(Engine.QuitRequested);

        TestGame.Start("MainMenu");
        Engine.Run(0.2f);
        Input.Hold("J"); Input.Hold("I"); Input.Hold("L");
        Engine.Frame();
        Input.Release("J"); Input.Release("I"); Input.Release("L");
        for (int i = 0; i < 17; i++) TestGame.Tap("Menu Right");
        TestGame.Tap("Menu Select");
        // The slide number is the level minus 2: 20 gives 18, as 3 gave 1. The last mission raises
        // the red level to 1.15, with the red gun at 60 × 1.15 = 69.
        Assert.Equal(18, TutorialScript.tutNumber);
        Assert.Equal(20, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal(1.15f, Stats.redPlayerLevel);
        Assert.Equal(60 * 1.15f, Stats.redGunDPS, 3);
    }

    [Fact]
    public void J4_ReopeningTheMenuSelectsTheSavedLevelUnlocksUpToItAndShowsTheRanks()
    {
        TestGame.Start("MainMenu", () =>
        {
            PlayerPrefs.SetInt("Current Level", 6);
            PlayerPrefs.SetInt("rank0", 3);
            PlayerPrefs.SetInt("rank1", 1);
        });
        Engine.Run(0.2f);
        // The saved level opens centred. Pref rankN belongs to level N + 4 and its picture is
        // named after the stored value. So rank0's 3 draws rank3 on level 4, two panels left of
        // level 6, and rank1's 1 draws rank1 on level 5.
        Assert.True(DrawnAt("MenuAssets/RaptorBay", 460));
        Assert.True(DrawnAt("MenuAssets/rank3", 460 - 2 * 432));
        Assert.True(DrawnAt("MenuAssets/rank1", 460 - 432));
        Assert.False(DrawnAt("MenuAssets/Locked", 460));
        Assert.True(DrawnAt("MenuAssets/Locked", 892));
        // Max Unlocked is raised to the saved level, so the next panel stays locked. Select opens
        // slide 4, again the level minus 2.
        Assert.Equal(6, PlayerPrefs.GetInt("Max Unlocked"));
        TestGame.Tap("Menu Select");
        Assert.Equal(4, TutorialScript.tutNumber);
    }

    [Fact]
    public void J6_EraseSaveNoReturnsToSettingsAndYesWipesRanksLevelsPerksAndPoints()
    {
        TestGame.Start("Settings", () =>
        {
            PlayerPrefs.SetInt("Max Unlocked", 9);
            PlayerPrefs.SetInt("Current Level", 9);
            PlayerPrefs.SetInt("rank2", 2);
            PlayerPrefs.SetInt("points", 4);
            PlayerPrefs.SetFloat("gunBonus", 10);
        });
        // Four DownArrows reach the erase option. The confirmation scene opens with No selected,
        // so saved values stay untouched.
        for (int i = 0; i < 4; i++) TestGame.Tap("DownArrow");
        TestGame.Tap("Menu Select");
        Assert.Equal("ResetGame", Application.loadedLevelName);
        TestGame.Tap("Menu Select");                                // "No" is the default
        Assert.Equal("Settings", Application.loadedLevelName);
        Assert.Equal(9, PlayerPrefs.GetInt("Max Unlocked"));

        for (int i = 0; i < 4; i++) TestGame.Tap("DownArrow");
        TestGame.Tap("Menu Select");
        // This time UpArrow moves to Yes before Select.
        TestGame.Tap("UpArrow");
        TestGame.Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Empty(Engine.Errors);
        Assert.False(Stats.shouldResetGame);
        // After Yes, the menu loads with no errors and the reset flag is cleared. All 17 ranks are
        // zero, Max Unlocked falls back to 3, and perk points and bonuses are zero both in memory
        // and in PlayerPrefs.
        Assert.Equal(new int[17], MenuScript.rank);
        Assert.Equal(3, PlayerPrefs.GetInt("Max Unlocked"));
        Assert.True(DrawnAt("MenuAssets/Basics", 460));
        Assert.True(DrawnAt("MenuAssets/Locked", 892));
        Assert.Equal(0, PerkManager.points);
        Assert.Equal(0f, PerkManager.gunBonus);
        Assert.Equal(0f, PlayerPrefs.GetFloat("gunBonus"));
    }

    [Fact]
    public void J7_PerksAreBoughtTierByTierSavedWithDoneAndLoadedOnTheNextStart()
    {
        TestGame.Start("PerkMenu", () => PlayerPrefs.SetInt("points", 7));
        // Tiers cost 1, 2 and 3 points. Three buys take missile damage to 15 for 6 of the 7
        // points, and the fourth Select changes nothing.
        TestGame.Tap("Menu Right");                                 // missile damage
        for (int i = 0; i < 4; i++) TestGame.Tap("Menu Select");
        Assert.Equal(15f, PerkManager.missileBonus);
        Assert.Equal(1, PerkManager.points);
        // The second draw of New15 turns white once it is bought, and Engine.Gui[1] shows the one
        // point left.
        Assert.Equal(Color.white, Engine.Gui.Where(d => d.content == "MenuAssets/New15").ElementAt(1).color);
        Assert.Equal("MenuAssets/1", Engine.Gui[1].content);

        // Down then Right reaches Done, which saves and returns to MainMenu.
        TestGame.Tap("Menu Down");
        TestGame.Tap("Menu Right");                                 // Done
        TestGame.Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        // Restarting at the splash reloads the saved bonus and points; RecalcStats then gives a
        // player missile damage of 230.
        TestGame.Restart("Splash");
        Assert.Equal(15f, PerkManager.missileBonus);
        Assert.Equal(1, PerkManager.points);
        Stats.RecalcStats();
        Assert.Equal(230f, Stats.playerMissileDamage, 3);
    }

    [Fact]
    public void J7_ResetRefundsEveryTierBought()
    {
        TestGame.Start("PerkMenu", () => PlayerPrefs.SetInt("points", 5));
        // Worked through: from 5 points, two gun tiers cost 1 + 2 = 3 and one missile tier costs
        // 1, leaving 1.
        TestGame.Tap("Menu Select");
        TestGame.Tap("Menu Select");                                // gun 10: 3 points
        TestGame.Tap("Menu Right");
        TestGame.Tap("Menu Select");                                // missile 5: 1 point
        Assert.Equal(1, PerkManager.points);
        TestGame.Tap("Menu Down");
        TestGame.Tap("Menu Select");                                // Reset
        // Reset returns all 4 spent points and stays in the perk menu.
        Assert.Equal(5, PerkManager.points);
        Assert.Equal(0f, PerkManager.gunBonus);
        Assert.Equal(0f, PerkManager.missileBonus);
        Assert.Equal("PerkMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J8_TheFirstSlideLeadsToASecondThenTheIntroAndOthersToTheirMap()
    {
        // The lambda sets the slide before the scene starts. Slide 1 leads to a second slide and
        // then to Intro.
        TestGame.Start("Tutorial", () => TutorialScript.tutNumber = 1);
        Engine.Frame();
        Assert.Equal("MenuAssets/tut1", Engine.Gui.Single().content);
        TestGame.Tap("Menu Select");
        Assert.Equal("MenuAssets/tut100", Engine.Gui.Single().content);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        TestGame.Tap("Menu Select");
        Assert.Equal("Intro", Application.loadedLevelName);

        // Slide 12 shows a warning picture, and a click anywhere opens Map16.
        TestGame.Restart("Tutorial", () => TutorialScript.tutNumber = 12);
        Engine.Frame();
        Assert.Equal("MenuAssets/EnemyWarning5", Engine.Gui.Single().content);
        TestGame.Click(10, 10);
        Assert.Equal("Map16", Application.loadedLevelName);
    }

    [Fact]
    public void J9_GameOverShowsItsPictureThenTheMainMenuOnSelectOrAfterTenSeconds()
    {
        TestGame.Start("GameOver");
        Engine.Frame();
        Assert.Equal("GameOver/picture", Engine.Gui.Single().content);
        // GameOver loads MainMenu between 9.9 and 10.1 seconds, and Select skips the wait at once.
        Engine.Run(9.9f);
        Assert.Equal("GameOver", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);

        TestGame.Restart("GameOver");
        TestGame.Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J10_LoadMap1OpensMap3AsItStarts()
    {
        // Map3 is loaded after a single frame.
        TestGame.Start("LoadMap1");
        Engine.Frame();
        Assert.Equal("Map3", Application.loadedLevelName);
    }
}
