/*
 * Drives whole missions through TestGame and checks the player's jeep, camera, HUD, pause, voice
 * and music, terrain painting, analytics and device settings. Each test starts a mission with
 * StartMission. Its optional setup lambda seeds PlayerPrefs or settings that the scene then reads.
 * Game time is advanced with Engine.Run, or frame by frame with Engine.Frame and Engine.Frames,
 * and scene objects are found by tag, name or path. Input is simulated by holding, releasing or
 * tapping named buttons and by setting named axes; a held button stays held across Engine calls
 * until it is released.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class MatchTests
{
    /// <summary>
    /// Takes the magnitude of the rigidbody velocity, so the direction is lost and driving in
    /// reverse also gives a positive speed.
    /// </summary>
    static float Speed(GameObject jeep) => jeep.GetComponent<Rigidbody>().velocity.magnitude;
    static bool HudOn => GameObject.FindGameObjectWithTag("HUD").GetComponent<Canvas>().enabled;
    /// <summary>
    /// Uses a strict less-than, so a distance exactly equal to the tolerance fails.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b, float within) => Vector3.Distance(a, b) < within;

    [Fact]
    public void J11_TheCountdownSpawnsTheBlueJeepWithHudAndCameraAndTheRedJeepBesideItsBase()
    {
        // One frame after the start, the respawn countdown reads 8. The runs that follow place the
        // spawn between 7.3 and 7.6 seconds of game time.
        StartMission(4);
        Engine.Frame();
        Text countdown = Find<Text>("RespawnCanvas/RespawnText");
        Assert.Equal("Spawn in 8", countdown.text);
        Engine.Run(7.3f);
        Assert.Null(Player);
        Engine.Run(0.3f);
        GameObject jeep = Player;
        // The blue jeep appears 20 units along negative x from the blue base, within half a unit.
        Assert.True(Near(jeep.transform.position, Scenes.BlueBasePosition + new Vector3(-20, 0, 0), 0.5f));
        Assert.True(HudOn);
        Assert.False(countdown.GetComponentInParent<Canvas>().enabled);
        Assert.Equal(jeep.transform, Camera.main.GetComponent<SmoothFollowCSharp>().target);
        // A dot product below −2 between the camera offset and the jeep's forward axis puts the
        // follow camera more than 2 units behind the jeep, not just off to one side.
        Assert.True(Vector3.Dot(Camera.main.transform.position - jeep.transform.position, jeep.transform.forward) < -2);
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        // The red jeep is looked for about 20 units along positive x from the red base, with a
        // looser 3-unit tolerance.
        Assert.True(Near(red.transform.position, Scenes.RedBasePosition + new Vector3(20, 0, 0), 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J11_TheIntroKnocksOutBothGeneratorsAndHasNoRedJeep()
    {
        // Mission 3 loads the Intro scene. There, both generators are off after 0.2 seconds and no
        // red jeep exists even once the player has spawned.
        StartMission(3);
        Assert.Equal("Intro", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.False(GameObject.Find("BlueGen").GetComponent<BlueGenScript>().GetStatus());
        Assert.False(GameObject.Find("RedGen").GetComponent<RedGenScript>().GetStatus());
        Assert.NotNull(SpawnPlayer());
        Assert.Null(GameObject.FindGameObjectWithTag("RedPlayer"));
    }

    [Fact]
    public void J12_TheKeyboardDrivesAndTurnsTheJeepAndItsWheels()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        // Position and axes are captured before driving, so later distances are measured along the
        // original heading and not the turned one.
        Vector3 start = jeep.transform.position, forward = jeep.transform.forward, right = jeep.transform.right;
        Input.Hold("Forward (keyboard)");
        Engine.Run(2);
        // Two seconds at full throttle cover 15 to 22 units and settle at 8 to 12 units per
        // second. A WheelAnimator speed above 400 shows that the wheel spin follows the motion.
        Assert.InRange(Vector3.Dot(jeep.transform.position - start, forward), 15, 22);
        Assert.InRange(Speed(jeep), 8, 12);
        var wheels = jeep.GetComponent<WheelAnimator>();
        Assert.True(wheels.speed > 400);
        Input.Hold("Right (keyboard)");
        Engine.Run(0.5f);
        // Half a second of Right gives a steer angle of exactly 37.5. A dot above 0.4 between the
        // new forward axis and the old right axis means the body has turned more than about 23.6
        // degrees to the right.
        Assert.Equal(37.5f, wheels.steerAngle);
        Assert.True(Vector3.Dot(jeep.transform.forward, right) > 0.4f);
        // Both keys are released before Reverse, so the reverse check is not mixed with throttle
        // or steering.
        Input.Release("Forward (keyboard)");
        Input.Release("Right (keyboard)");
        Input.Hold("Reverse (keyboard)");
        Engine.Run(1);
        // A velocity component below −5 along the jeep's own forward axis means it is moving
        // backwards, and the wheel speed turns negative with it.
        Assert.True(Vector3.Dot(jeep.GetComponent<Rigidbody>().velocity, jeep.transform.forward) < -5);
        Assert.True(wheels.speed < 0);
    }

    [Fact]
    public void J12_TurboGivesHalfAgainTheSpeedThenLocksWhenEmptyUntilAQuarterRefills()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        var script = jeep.GetComponent<BlueJeepScript>();
        Input.Hold("Forward (keyboard)");
        // Forward and Turbo held together give 13 to 17 units per second, about one and a half
        // times the 8 to 12 of plain driving.
        Input.Hold("Turbo");
        Engine.Run(2);
        Assert.InRange(Speed(jeep), 13, 17);
        // The meter reads 5 after two seconds of turbo. Together with 6 after one second in the
        // HUD test, this fits a full meter of 7 that drains 1 per second.
        Assert.Equal(5f, script.GetTurbo(), 1);
        Input.Release("Forward (keyboard)");
        // Turbo stays held while Forward is released, and the meter still runs down to 0.2 or less
        // over 5.5 seconds.
        Engine.Run(5.5f);
        Assert.InRange(script.GetTurbo(), 0, 0.2f);
        Input.Hold("Forward (keyboard)");
        Engine.Run(1);
        Assert.InRange(Speed(jeep), 8, 12);                        // locked while still held
        Input.Release("Forward (keyboard)");
        // With Turbo still held, 7 seconds of refill at 0.2 per second add 1.4 to the 0.2 from the
        // locked second before. That gives 1.6 to 1.75, just under a quarter of 7 (1.75), so the
        // lock is still on.
        Engine.Run(7);
        Assert.InRange(script.GetTurbo(), 1.6f, 1.75f);
        Input.Hold("Forward (keyboard)");
        // Another 1.5 seconds add 0.3 and cross the quarter mark, so turbo speed returns.
        Engine.Run(1.5f);
        Assert.InRange(Speed(jeep), 13, 17);                       // a quarter refilled
        Input.Release("Turbo");
        // The meter is read after Turbo is released, so the following second measures refill alone
        // with no drain mixed in.
        float meter = script.GetTurbo();
        Engine.Run(1);
        Assert.Equal(meter + 0.2f, script.GetTurbo(), 2);          // refills at a fifth of real time
    }

    [Fact]
    public void J12_TheGamepadAxesAndTheOnScreenJoystickDriveToo()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Vector3 start = jeep.transform.position;
        // The gamepad axis at 1 moves the jeep more than 5 units forward in one second. Set back
        // to 0, the jeep slows below 1 unit per second within 2 seconds.
        Input.SetAxis("Move (Gamepad)", 1);
        Engine.Run(1);
        Assert.True(Vector3.Dot(jeep.transform.position - start, jeep.transform.forward) > 5);
        Input.SetAxis("Move (Gamepad)", 0);
        Engine.Run(2);
        Assert.True(Speed(jeep) < 1);

        var stick = GameObject.Find("GamepadCanvas/Joystick").GetComponent<SimpleJoystick>();
        // The press lands 300 pixels below the stick's centre, yet JoystickPosition.y reads
        // exactly −1. The offset is therefore clamped to unit length and acts as full reverse.
        Vector2 centre = stick.joystick.position;
        stick.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = centre + new Vector2(0, -300) });
        Engine.Run(1);
        Assert.Equal(-1f, stick.JoystickPosition.y, 3);
        Assert.True(Vector3.Dot(jeep.GetComponent<Rigidbody>().velocity, jeep.transform.forward) < -5);
        // Releasing the pointer returns JoystickDistance to 0 at once, without advancing a frame.
        stick.OnPointerUp(new UnityEngine.EventSystems.PointerEventData { position = centre });
        Assert.Equal(0f, stick.JoystickDistance, 3);
    }

    [Fact]
    public void J12_TheJeepIsHeldUnderTheHeightLimitAndWithin45DegreesOfRoll()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Vector3 before = jeep.transform.position;
        // A roll of 60 degrees comes back as 45 after one frame, and 290 (that is −70) comes back
        // as 315 (−45). Roll is therefore clamped to ±45 degrees on both sides.
        jeep.transform.localEulerAngles = new Vector3(0, 270, 60);
        Engine.Frame();
        Assert.Equal(45f, jeep.transform.localEulerAngles.z, 1);
        jeep.transform.localEulerAngles = new Vector3(0, 270, 290);
        Engine.Frame();
        Assert.Equal(315f, jeep.transform.localEulerAngles.z, 1);

        // Kinematic stops physics from moving the jeep. Whatever brings it back down from 60 units
        // up within a single frame is then the height limit alone.
        jeep.GetComponent<Rigidbody>().isKinematic = true;
        jeep.transform.position = before + new Vector3(0, 60, 0);
        Engine.Frame();
        Assert.True(Near(jeep.transform.position, before, 0.5f));
    }

    [Fact]
    public void J15_ZoomNarrowsTheViewAndHidesTheJeepAndToggleViewCyclesSavedDistances()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        // Zoom narrows the field of view to 20 and disables every renderer under the jeep; a
        // second tap restores 60 and the renderers.
        Tap("Zoom");
        Assert.Equal(20, Camera.main.fieldOfView);
        Assert.All(jeep.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        Tap("Zoom");
        Assert.Equal(60, Camera.main.fieldOfView);
        Assert.All(jeep.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));

        var follow = Camera.main.GetComponent<SmoothFollowCSharp>();
        // Each Toggle View tap steps viewMode, saves it in PlayerPrefs and sets its follow
        // distance: 2 gives 4, 3 gives 0.85, 1 gives 3.5, and back at 2 the live distance is 4
        // again.
        Tap("Toggle View");
        Assert.Equal((4f, 2), (follow.GetOrigDistance(), PlayerPrefs.GetInt("viewMode")));
        Tap("Toggle View");
        Assert.Equal((0.85f, 3), (follow.GetOrigDistance(), PlayerPrefs.GetInt("viewMode")));
        Tap("Toggle View");
        Assert.Equal((3.5f, 1), (follow.GetOrigDistance(), PlayerPrefs.GetInt("viewMode")));
        Tap("Toggle View");
        Assert.Equal(4f, follow.distance);

        var wall = new GameObject("Wall");
        // The wall's centre is 2.5 units behind the jeep and the box is 1 unit deep, so its near
        // face is about 2 units behind. The camera closes in to about 1.95, just in front of that
        // face.
        wall.transform.position = jeep.transform.position - jeep.transform.forward * 2.5f;
        wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        Engine.Frame();
        Assert.Equal(1.95f, follow.distance, 1);
        // Disabling the collider removes the obstruction, and the next frame restores the full
        // distance of 4.
        wall.GetComponent<BoxCollider>().enabled = false;
        Engine.Frame();
        Assert.Equal(4f, follow.distance);
    }

    [Fact]
    public void J16_TheHudFollowsThePlayerTheBasesTheOrdersAndTheFrameRate()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Slider Bar(string name) => Find<Slider>("HUDCanvas/" + name);
        Assert.Equal((1500f, 1500f), (Bar("HealthSlider").maxValue, Bar("HealthSlider").value));
        // 550 damage takes health from 1500 to 1200. Only 300 reaches health, and the rest is
        // spent emptying the shield, whose slider then reads 0.
        jeep.GetComponent<HealthScript>().TakeDamage(550);
        Engine.Frame();
        Assert.Equal(1200f, Bar("HealthSlider").value);
        Assert.Equal(0f, Bar("ShieldSlider").value);
        Engine.Run(4);
        Assert.Equal(25f, Bar("ShieldSlider").value, 0);          // regenerates after 3 s
        // Half a second of Fire Missiles launches one missile, leaving 9 of the 10 that the orb
        // test shows as a full load.
        Input.Hold("Fire Missiles");
        Engine.Run(0.5f);
        Input.Release("Fire Missiles");
        Engine.Frame();
        Assert.Equal(9f, Bar("MissileSlider").value);
        // One second of Turbo takes the turbo bar down to 6.
        Input.Hold("Turbo");
        Engine.Run(1);
        Assert.Equal(6f, Bar("TurboSlider").value, 1);
        // 5000 damage leaves the red base at 15000 and 1000 damage leaves the blue base at 19000,
        // so both bases start at 20000 here.
        GameObject.Find("EnemyBase").GetComponent<HealthScript>().TakeDamage(5000);
        GameObject.Find("BlueBase").GetComponent<HealthScript>().TakeDamage(1000);
        Engine.Frame();
        Assert.Equal(15000f, Bar("RedBaseSlider").value);
        Assert.Equal(19000f, Bar("BlueBaseSlider").value);
        // The icon of the current order is drawn white and the others are dimmed to alpha 0.3.
        // With no order given yet, Attack Base is the lit one.
        Assert.Equal(Color.white, Find<Image>("HUDCanvas/AttackBaseIcon").color);
        Assert.Equal(0.3f, Find<Image>("HUDCanvas/DefendGenIcon").color.a, 3);
        Assert.Equal("FPS: 60 : Stand-in Renderer", Find<Text>("HUDCanvas/FPS").text);
    }

    [Fact]
    public void J16_ABarShowsTheHealthOfTheUnitBeingAimedAt()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        // The red unit is placed 25 units ahead and 12 to the left of the jeep, facing the jeep's
        // right. During the 10-second run it drives across the jeep's line of aim.
        var unit = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("RedAI"),
            jeep.transform.position + jeep.transform.forward * 25 - jeep.transform.right * 12, Quaternion.LookRotation(jeep.transform.right));
        Engine.Run(10);                                           // the unit rolls out in front of the jeep
        // Single fails unless the unit carries exactly one HealthBarScript.
        Renderer bar = unit.GetComponentsInChildren<HealthBarScript>().Single().GetComponent<Renderer>();
        Assert.True(bar.enabled);
        unit.GetComponent<HealthScript>().TakeDamage(500);
        Engine.Frame();
        // After 500 damage, the bar's x scale reads 4 to one decimal place.
        Assert.Equal(4f, bar.transform.localScale.x, 1);
        // Turning the jeep around takes the unit out of aim, and the bar hides within 1.2 seconds.
        jeep.transform.Rotate(new Vector3(0, 180, 0));
        Engine.Run(1.2f);
        Assert.False(bar.enabled);
    }

    [Fact]
    public void J17_ADestroyedJeepGivesAnOverheadViewAndANewCountdownThenANewJeep()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        // Damage far above any maximum destroys the jeep within one frame. Unity's overloaded ==
        // reports a destroyed object as null even though the C# reference still exists.
        jeep.GetComponent<HealthScript>().TakeDamage(1000000);
        Engine.Frame();
        Assert.True(jeep == null);
        Assert.Contains("Explosion: BlueJeep(Clone)", Log.ToString());
        // 2.6 seconds after the death, the camera sits at the fixed overhead point (0, 312, 0),
        // the HUD is hidden and the respawn canvas shows a countdown.
        Engine.Run(2.6f);
        Assert.Equal(new Vector3(0, 312, 0), Camera.main.transform.position);
        Assert.False(HudOn);
        Text countdown = Find<Text>("RespawnCanvas/RespawnText");
        Assert.True(countdown.GetComponentInParent<Canvas>().enabled);
        Assert.StartsWith("Spawn in ", countdown.text);
        // 7.6 more seconds bring a new jeep and the HUD back, with exactly one red jeep in the
        // scene.
        Engine.Run(7.6f);
        Assert.NotNull(Player);
        Assert.True(HudOn);
        Assert.Single(GameObject.FindGameObjectsWithTag("RedPlayer"));
    }

    [Fact]
    public void J26_PauseStopsTimeAndSoundAndItsMenuUnpausesOrLeaves()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Tap("Pause");
        // Pause sets time scale to 0, pauses all audio and draws the menu with Unpause highlighted
        // in yellow.
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Contains(Engine.Gui, d => d.content == "Unpause" && d.color == Color.yellow);
        Vector3 at = jeep.transform.position;
        // Holding Forward for a second while paused leaves the jeep exactly where it was.
        Input.Hold("Forward (keyboard)");
        Engine.Run(1);
        Assert.Equal(at, jeep.transform.position);
        // Select on Unpause resumes. Two Pause taps in a row then pause and resume, ending at time
        // scale 1.
        Tap("Menu Select");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Tap("Pause");
        Tap("Pause");
        Assert.Equal(1, Time.timeScale);

        // The on-screen button pauses without the menu; the Pause button afterwards shows it again.
        Input.Touch();
        Engine.Frame();
        var pauseButton = GameObject.Find("PauseButton").GetComponent<Button>();
        // Each pass presses the on-screen button for two frames and then releases it. The first
        // pass pauses and the second resumes, with no menu drawn either time.
        for (int press = 0; press < 2; press++)
        {
            pauseButton.Press();
            Engine.Frames(2);
            pauseButton.Release();
            Engine.Frame();
            Assert.Equal(press == 0 ? 0 : 1, Time.timeScale);
            Assert.DoesNotContain(Engine.Gui, d => d.content == "Unpause");
        }
        // After the touch presses, the Pause key opens the menu again. One DownArrow moves the
        // highlight off Unpause, and Select there loads MainMenu with time scale set back to 1.
        Tap("Pause");
        Assert.Contains(Engine.Gui, d => d.content == "Unpause");
        Tap("DownArrow");
        Tap("Menu Select");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J27_OverviewTheMapButtonOrADeadPlayerShowTheMapCameraAndHideTheHud()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Camera main = Camera.main;
        // Holding Overview lowers the main camera's depth to −1, below other cameras, and hides
        // the HUD. Releasing it restores depth 1 and the HUD.
        Input.Hold("Overview (keyboard)");
        Engine.Frame();
        Assert.Equal((-1f, false), (main.depth, HudOn));
        Input.Release("Overview (keyboard)");
        Engine.Frame();
        Assert.Equal((1f, true), (main.depth, HudOn));
        // The map button alone also lowers the depth. Three seconds after the jeep is destroyed,
        // depth is still −1 and the HUD is hidden.
        GameObject.Find("MapButton").GetComponent<Button>().Press();
        Engine.Frame();
        Assert.Equal(-1f, main.depth);
        jeep.GetComponent<HealthScript>().TakeDamage(1000000);
        Engine.Run(3);
        Assert.Equal((-1f, false), (main.depth, HudOn));
    }

    [Fact]
    public void J28_QueuedVoiceLinesPlayOneAtATimeThreeSecondsApart()
    {
        StartMission(4);
        Engine.Run(1);
        VoiceManager.Say(13);
        VoiceManager.Say(14);
        Engine.Frame();
        Assert.Contains("Sound: AllAttackBase", Log.ToString());
        Engine.Run(2.9f);
        Assert.DoesNotContain("Sound: AllAttackGen", Log.ToString());
        Engine.Run(0.2f);
        Assert.Contains("Sound: AllAttackGen", Log.ToString());
    }

    [Fact]
    public void J29_TheMusicStartsEightSecondsInAtTheMusicVolume()
    {
        // The setup stores a music volume of 0.6. The music is silent at 7.8 seconds, playing by
        // 8.1, and uses the stored volume.
        StartMission(4, () => PlayerPrefs.SetFloat("musicVolume", 0.6f));
        var music = Find<AudioSource>("Music");
        Engine.Run(7.8f);
        Assert.False(music.isPlaying);
        Engine.Run(0.3f);
        Assert.True(music.isPlaying);
        Assert.Equal(0.6f, music.volume);
    }

    /// <summary>
    /// Each row gives a painting script, a uniform terrain height in world units, and the expected
    /// weights of splat layers 0, 1 and 2. Rows with 1 on a single layer fall inside one band; rows
    /// such as 0.5/0.5 fall inside a blend between two layers.
    /// </summary>
    [Theory]
    [InlineData("PaintTerrain", 0f, 0f, 0f, 1f)]
    [InlineData("PaintTerrain", 2.95f, 0f, 0.5f, 0.5f)]
    [InlineData("PaintTerrain", 6f, 1f, 0f, 0f)]
    [InlineData("PaintTerrain", 6.8f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrain2", 3f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrain2", 8f, 0f, 1f, 0f)]
    [InlineData("PaintTerrain3", 0.4f, 0.6f, 0.4f, 0f)]
    [InlineData("PaintTerrain3", 5f, 0f, 1f, 0f)]
    [InlineData("PaintTerrain4", 1.025f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrain4", 2.1f, 0f, 0.5f, 0.5f)]
    [InlineData("PaintTerrain5", 5f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrain5", 7.1f, 0f, 0.5f, 0.5f)]
    [InlineData("PaintTerrain6", 1.5f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrain6", 4.55f, 0f, 0.5f, 0.5f)]
    [InlineData("PaintTerrainStandard", 1.225f, 0.5f, 0.5f, 0f)]
    [InlineData("PaintTerrainWater", 3.5f, 0.25f, 0.75f, 0f)]
    public void J30_EachPaintScriptSetsTheSplatWeightsByItsOwnHeightBands(string script, float height, float w0, float w1, float w2)
    {
        StartMission(4);
        var data = Find<Terrain>("Terrain").terrainData;
        // The 33 by 33 array covers the heightmap. Each entry is divided by the terrain's height
        // size because SetHeights takes values normalised to 0–1; for example, height 6 on a
        // terrain 60 units tall becomes 0.1.
        var heights = new float[33, 33];
        for (int y = 0; y < 33; y++)
            for (int x = 0; x < 33; x++) heights[y, x] = height / data.size.y;
        data.SetHeights(0, 0, heights);
        var terrain = new GameObject("Painted");
        terrain.AddComponent<Terrain>().terrainData = data;
        // The painting component named in the row is looked up in the assembly that defines Stats
        // and added to a new Terrain that shares the same data.
        MonoBehaviour paint = (MonoBehaviour)terrain.AddComponent(typeof(Stats).Assembly.GetType(script));
        // PaintTerrainStandard needs baseHeight set before its first frame runs; its row is
        // checked against a base of 1.
        if (paint is PaintTerrainStandard standard) standard.baseHeight = 1;
        Engine.Frame();
        // The weights are read at alphamap cell [5, 7]. Because the height is uniform, any
        // interior cell would carry the same weights.
        float[,,] map = data.GetAlphamaps(0, 0, data.alphamapWidth, data.alphamapHeight);
        Assert.Equal(w0, map[5, 7, 0], 3);
        Assert.Equal(w1, map[5, 7, 1], 3);
        Assert.Equal(w2, map[5, 7, 2], 3);
    }

    [Fact]
    public void J31_AVehicleBelowTheKillPlanesDiesAndOneTippedOnItsSideIsSetUpright()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        // Two frames are allowed for the jeep, set below the kill height, to be destroyed.
        jeep.transform.position = new Vector3(400, -6, 0);           // off the ground, under KillHeight
        Engine.Frame();
        Engine.Frame();
        Assert.True(jeep == null);

        // The unit settles for a second and is then rolled 95 degrees onto its side. Within a
        // quarter second it is upright again, with its up axis within 0.01 of world up.
        var unit = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("RedAI"), new Vector3(0, 0, 60), Quaternion.identity);
        Engine.Run(1);
        unit.transform.eulerAngles = new Vector3(0, 90, 95);
        Engine.Run(0.25f);
        Assert.True(Near(unit.transform.up, Vector3.up, 0.01f));
        unit.transform.position = new Vector3(0, -16, 60);
        Engine.Run(1.1f);
        Assert.True(unit == null);
    }

    [Fact]
    public void J32_AnalyticsLoadsTheCountersAddsUpPlayTimeStartsTheServiceAndSendsEvents()
    {
        StartMission(4, () =>
        {
            // The seeded PlayerPrefs hold a fail counter, a win counter and 100 seconds of total
            // play time.
            PlayerPrefs.SetInt("fail0", 2);
            PlayerPrefs.SetInt("won5", 4);
            PlayerPrefs.SetFloat("TotalTime", 100);
        });
        Engine.Run(2);
        Assert.Equal(2, AnalyticsTracker.fail[0]);
        // The two seconds just played are added to the loaded 100, giving about 102.
        Assert.InRange(AnalyticsTracker.totalPlayTime, 101.9f, 102.1f);
        Assert.Equal("YOUR_UNITY_ANALYTICS_PROJECT_ID", UnityAnalytics.ProjectId);
        // TrackWin followed by GameOver sends two events in order, "Level Complete" then "Game
        // Solved", and level 1 is reported as Gravel Canyon. The totals match the seeded counters
        // of 4 and 2.
        AnalyticsTracker.TrackWin(1, 42);
        AnalyticsTracker.GameOver();
        Assert.Equal(4, AnalyticsTracker.totalWins);
        Assert.Equal(2, AnalyticsTracker.totalFails);
        Assert.Equal(new[] { "Level Complete", "Game Solved" }, UnityAnalytics.Events.Select(e => e.Key));
        Assert.Equal("Gravel Canyon", UnityAnalytics.Events[0].Value["Level Name"]);
    }

    [Fact]
    public void J33_GraphicsSettingsSetTheResolutionFoliageAndFrameRateByDevice()
    {
        StartMission(4, () =>
        {
            // Quality level 2 with the named graphics device gives 1280 by 720 fullscreen, trees
            // and foliage drawn and a 30 fps target. Quality 1 with another device turns foliage
            // off and targets 60 fps.
            QualitySettings.qualityLevel = 2;
            SystemInfo.graphicsDeviceName = "Adreno (TM) 320";
        });
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.True(Find<Terrain>("Terrain").drawTreesAndFoliage);
        Assert.Equal(30, Application.targetFrameRate);
        StartMission(4, () =>
        {
            QualitySettings.qualityLevel = 1;
            SystemInfo.graphicsDeviceName = "Another GPU";
        });
        Assert.False(Find<Terrain>("Terrain").drawTreesAndFoliage);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void J35_MouseTurningAddsUpIntoTheSteeringSliderOnlyWhenItIsOn()
    {
        // Without the setting there is no MouseSteering slider at all. The second StartMission
        // replaces the scene with the setting on.
        StartMission(4);
        Assert.Null(GameObject.Find("HUDCanvas/MouseSteering"));
        StartMission(4, () => Stats.mouseSteeringOn = true);
        Slider slider = Find<Slider>("HUDCanvas/MouseSteering");
        // Worked through: 30 per frame for 5 frames is 150 and reads 0.5, so 300 counts make a
        // full turn. Ten more frames would reach 1.5, but the value stops at 1. Then −60 for 20
        // frames removes 1200, which would give −3, and mouseAxis stops at −1.
        Input.SetAxis("Mouse Turning", 30);
        Engine.Frames(5);
        Assert.Equal(0.5f, slider.value, 3);
        Engine.Frames(10);
        Assert.Equal(1f, slider.value);
        Input.SetAxis("Mouse Turning", -60);
        Engine.Frames(20);
        Assert.Equal(-1f, MouseSteering.mouseAxis);
    }
}
