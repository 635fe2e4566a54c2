/*
 * Registers the Intro scene and Map1 to Map17, and builds each one from code when it loads. Match
 * creates the shared script holder and stats objects, the two cameras, both bases and generators,
 * the HUD, flat ground with a sloped painted terrain, the three neutral outposts, two orbs, a
 * pause canvas and music. Every object comes from Obj and every component from Add, so each
 * component gets Add's default clips, masks and effects before the lambda here sets its own
 * values. The map number picks the terrain paint script and decides whether Level1Cmd is added.
 * The scene name tells the HUD whether this is the intro.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match scene for Intro and Map1 to Map17: the blue base in the east facing the red base in the
/// west, their generators, three neutral outposts between them, the HUD and the cameras.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Public so other code can read where each side stands. The bases are 200 units apart along x,
    /// both at y = 0.
    /// </summary>
    public static readonly Vector3 BlueBasePosition = new Vector3(100, 0, 0), RedBasePosition = new Vector3(-100, 0, 0);
    /// <summary>
    /// Each generator is 35 units off its base along z, on opposite sides: the blue one toward -z
    /// and the red one toward +z.
    /// </summary>
    public static readonly Vector3 BlueGenPosition = new Vector3(100, 0, -35), RedGenPosition = new Vector3(-100, 0, 35);
    /// <summary>
    /// Match builds one neutral outpost per entry, from x 45 down to x -45.
    /// </summary>
    public static readonly Vector3[] OutpostPositions = { new Vector3(45, 0, 25), new Vector3(0, 0, -25), new Vector3(-45, 0, 25) };
    /// <summary>
    /// Indexed by the map number modulo its length, so the 18 match scenes share these 8 scripts.
    /// For example, Map9 gives 9 % 8 = 1, so PaintTerrain2; Intro (0), Map8 and Map16 all get
    /// PaintTerrain.
    /// </summary>
    static readonly Type[] PaintScripts =
    {
        typeof(PaintTerrain), typeof(PaintTerrain2), typeof(PaintTerrain3), typeof(PaintTerrain4),
        typeof(PaintTerrain5), typeof(PaintTerrain6), typeof(PaintTerrainStandard), typeof(PaintTerrainWater),
    };

    /// <summary>
    /// Called from Register. It registers each match scene as a factory that is built when the
    /// scene loads, then registers the prefabs that the match scripts load by name.
    /// </summary>
    static partial void RegisterMatch()
    {
        Engine.RegisterScene("Intro", () => Match("Intro", 0));
        for (int i = 1; i <= 17; i++)
        {
            // The for variable is one variable shared by every iteration, so each lambda must
            // capture this copy. Capturing i instead would make every scene build with 18, its
            // value after the loop.
            int map = i;
            Engine.RegisterScene("Map" + map, () => Match("Map" + map, map));
        }
        Prefabs.Register();
    }

    /// <summary>An imported model, stood up by -90 degrees about x.</summary>
    internal static GameObject Model(string name, string tag, Vector3 position, float yaw = 0)
    {
        GameObject go = Obj(name, null, tag);
        go.transform.position = position;
        // A pitch of -90 stands the imported model up, and yaw turns it about the vertical; Base
        // passes 180 so the red base faces the other way.
        go.transform.rotation = Quaternion.Euler(-90, yaw, 0);
        return go;
    }

    /// <summary>
    /// Sets the centre, the size and whether the collider starts enabled, all after Add has applied
    /// its defaults.
    /// </summary>
    public static T Box<T>(GameObject go, Vector3 center, Vector3 size, bool enabled = true) where T : BoxCollider =>
        Add<T>(go, c => { c.center = center; c.size = size; c.enabled = enabled; });

    /// <summary>
    /// Returns the renderer so a caller can chain .transform, as RedAI's track wheels do.
    /// </summary>
    internal static MeshRenderer Mesh(GameObject go, bool enabled = true) => Add<MeshRenderer>(go, r => r.enabled = enabled);

    static GameObject Ui(string name, Transform parent) => Obj(name, parent);

    /// <summary>
    /// name is the scene's registered name, and map is its number, with 0 for Intro.
    /// </summary>
    static void Match(string name, int map)
    {
        GameObject holder = Obj("ScriptHolder");
        Add<TargetListManager>(holder);
        Add<CommandTracker>(holder);
        Add<EndGameScript>(holder);
        Add<AudioSource>(holder);
        Add<VoiceManager>(holder);
        Add<GetButton>(holder);
        Add<DistributePowerups>(holder);
        Add<WaterDeath>(holder, w => w.KillHeight = -5);
        Add<GraphicsSettings>(holder);
        Add<AnalyticsTracker>(holder);
        Add<UnityAnalyticsIntegration>(holder);
        // Match builds its own Stats object rather than calling Common, and it has no separate
        // Input object because GetButton sits on the holder.
        GameObject stats = Obj("Stats");
        Add<Stats>(stats);
        Add<PerkManager>(stats);

        GameObject mainCamera = Obj("Main Camera", null, "MainCamera");
        // Starts at (85, 5, 0), 15 units west of the blue base and 5 above it. Depth 1 draws it
        // after the map camera, whose depth is left at its default.
        mainCamera.transform.position = BlueBasePosition + new Vector3(-15, 5, 0);
        Add<Camera>(mainCamera, c => c.depth = 1);
        Add<SmoothFollowCSharp>(mainCamera);
        GameObject mapCamera = Obj("Map Camera");
        // 200 units straight above the centre, pitched 90 degrees so it looks down on the field
        // between the bases.
        mapCamera.transform.position = new Vector3(0, 200, 0);
        mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(mapCamera);
        Add<Cam2Script>(mapCamera);

        Base(true);
        Base(false);
        Generator(true);
        Generator(false);
        // Only the Intro scene passes true, and RespawnTextScript receives it as introLevel.
        Hud(name == "Intro");

        GameObject ground = Obj("Ground");
        // A 600 by 600 box centred 5 below the origin with height 10, so its top face lies at y =
        // 0.
        Box<BoxCollider>(ground, new Vector3(0, -5, 0), new Vector3(600, 10, 600));
        GameObject terrain = Obj("Terrain");
        // The terrain spans 64 by 64 units from its corner at (150, 0, 150), covering x and z from
        // 150 to 214, beyond the bases at x ±100. Its heights scale up to 10.
        terrain.transform.position = new Vector3(150, 0, 150);
        var data = new TerrainData { size = new Vector3(64, 10, 64) };
        var heights = new float[33, 33];
        // The 33 by 33 height grid ramps along x only: column x gets x / 32 of the full height, so
        // column 16 gets 0.5, which is 5 units up, and every row is the same.
        for (int y = 0; y < 33; y++)
            for (int x = 0; x < 33; x++) heights[y, x] = x / 32f;
        data.SetHeights(0, 0, heights);
        Add<Terrain>(terrain, t => t.terrainData = data);
        // Added by Type rather than through Add, so this component gets none of Add's default
        // field values.
        terrain.AddComponent(PaintScripts[map % PaintScripts.Length]);

        foreach (Vector3 position in OutpostPositions)
        {
            // Outpost builds the shared body first, and the callback then adds two turrets 3 units
            // either side of the centre and 6 up, plus the neutral scripts.
            Prefabs.Outpost("NeutralOutpost", "NeutralOutpost", position, outpost =>
            {
                Turret(outpost, new Vector3(-3, 6, 0));
                Turret(outpost, new Vector3(3, 6, 0));
                Add<NeutralOutpostScript>(outpost);
                Add<AssignYellow1>(outpost);
            });
        }
        // Both orbs are trigger spheres. The turbo orb sits in the blue half at x 60, and the
        // super orb sits on the centre line, 40 toward +z.
        Orb<PowerupScriptTurbo>("TurboOrb", new Vector3(60, 1, -20));
        Orb<PowerUpScriptSupers>("SuperOrb", new Vector3(0, 1, 40));

        GameObject pause = Obj("PauseCanvas");
        // Starts disabled, like the HUD, build meter and super canvases.
        Add<Canvas>(pause, c => c.enabled = false);
        Add<EnablePausing>(pause);
        GameObject music = Obj("Music");
        // Gives the source its clip and makes it loop.
        Add<AudioSource>(music, a => { a.clip = new AudioClip { name = "Music" }; a.loop = true; });
        Add<MusicPlayerScript>(music);
        // Only Map9 gets Level1Cmd, on an object of its own.
        if (map == 9) Add<Level1Cmd>(Obj("Level1Cmd"));
    }

    /// <summary>
    /// blue selects the east position with yaw 0 and the name and tag BlueBase. Otherwise the base
    /// goes in the west, turned 180, with the name and tag EnemyBase.
    /// </summary>
    static void Base(bool blue)
    {
        string side = blue ? "Blue" : "Red";
        GameObject b = Model(blue ? "BlueBase" : "EnemyBase", blue ? "BlueBase" : "EnemyBase",
            blue ? BlueBasePosition : RedBasePosition, blue ? 0 : 180);
        Mesh(b);
        Box<MeshCollider>(b, new Vector3(0, 5, 0), new Vector3(16, 10, 16));
        Add<AudioSource>(b);
        Add<MeshExploder>(b);
        Add<HealthScript>(b);
        // Adds three hidden damage stages whose colliders keep their lower face at local y 0 while
        // the top drops. Stage s has centre 5 - s and height 10 - 2s, so stage 1 spans 0 to 8,
        // stage 2 spans 0 to 6 and stage 3 spans 0 to 4.
        for (int stage = 1; stage <= 3; stage++)
        {
            GameObject damaged = Obj("DamageStage" + stage, b.transform, side + "Stage");
            Mesh(damaged, false);
            Box<MeshCollider>(damaged, new Vector3(0, 5 - stage, 0), new Vector3(16, 10 - 2 * stage, 16), false);
        }
        // A sphere of radius 14 at the base's centre, wide enough to enclose the 16 by 16
        // footprint, whose corners are about 11.3 from the centre.
        GameObject shield = Obj(side + "Shield", b.transform, side + "Shield");
        Add<SphereCollider>(shield, c => c.radius = 14);
        if (blue) Add<BlueBaseScript>(b);
        else Add<RedBaseScript>(b);
    }

    /// <summary>
    /// Both sides use the same code: tagged BlueGen or EnemyGen, a 4-unit cube collider with its
    /// bottom at the pivot, a hidden stub mesh, a visible overview mesh, and a hidden overview stub
    /// whose Halo is switched off.
    /// </summary>
    static void Generator(bool blue)
    {
        string side = blue ? "Blue" : "Red";
        GameObject gen = Obj(side + "Gen", null, blue ? "BlueGen" : "EnemyGen");
        gen.transform.position = blue ? BlueGenPosition : RedGenPosition;
        Mesh(gen);
        Box<BoxCollider>(gen, new Vector3(0, 2, 0), new Vector3(4, 4, 4));
        Add<MeshExploder>(gen);
        Add<HealthScript>(gen);
        Mesh(Obj(side + "GenStub", gen.transform), false);
        Mesh(Obj("OverviewMesh", gen.transform));
        GameObject stub = Obj("OvStubMesh", gen.transform);
        Mesh(stub, false);
        Add<Halo>(stub, h => h.enabled = false);
        if (blue) Add<BlueGenScript>(gen);
        else Add<RedGenScript>(gen);
    }

    /// <summary>A neutral turret: the three turret scripts, neutral enabled.</summary>
    static void Turret(GameObject outpost, Vector3 offset)
    {
        // The world position is set after Obj zeroed the local one. The offset is therefore
        // measured in world axes from the outpost's centre, not in the outpost's turned frame.
        GameObject turret = Obj("Turret", outpost.transform, "Turret");
        turret.transform.position = outpost.transform.position + offset;
        // The rotating part sits two levels down, under a base object. SciFiTurret turns this
        // part, so the barrels and tips under it turn with it.
        GameObject part = Obj("part-01", Obj("base", turret.transform).transform);
        part.transform.localPosition = Vector3.zero;
        Mesh(part);
        GameObject barrels = Obj("barrels", part.transform);
        // The two barrel tips sit 0.2 either side of the turret root and 0.5 above it, in world
        // axes.
        Obj("BarrelTip", barrels.transform).transform.position = turret.transform.position + new Vector3(-0.2f, 0.5f, 0);
        Obj("BarrelTip2", barrels.transform).transform.position = turret.transform.position + new Vector3(0.2f, 0.5f, 0);
        Add<AudioSource>(turret);
        Add<SciFiTurret>(turret, s => s.turret = part.transform);
        // The neutral script starts enabled and the blue and red scripts start disabled, so one
        // turret object carries all three sides' behaviour.
        Add<NeutralTurretScript>(turret);
        Add<BlueTurretScript>(turret, t => t.enabled = false);
        Add<RedTurretScript>(turret, t => t.enabled = false);
    }

    static void Orb<T>(string name, Vector3 position) where T : MonoBehaviour
    {
        GameObject orb = Obj(name);
        orb.transform.position = position;
        // A trigger of radius 1, so the orb does not block vehicles physically.
        Add<SphereCollider>(orb, c => { c.isTrigger = true; c.radius = 1; });
        Mesh(orb);
        Add<T>(orb);
    }

    static Image Picture(string name, Transform parent) => Add<Image>(Ui(name, parent));

    /// <summary>
    /// Puts the Slider and its script on one object and returns the slider, so a caller can adjust
    /// it, as the MouseSteering line does by setting minValue to -1.
    /// </summary>
    static Slider Bar<T>(string name, Transform parent) where T : MonoBehaviour
    {
        GameObject go = Ui(name, parent);
        Slider slider = Add<Slider>(go);
        Add<T>(go);
        return slider;
    }

    static void Hud(bool intro)
    {
        GameObject hud = Obj("HUDCanvas", null, "HUD");
        // The HUD canvas starts disabled, while the respawn, victory and gamepad canvases below
        // start enabled.
        Add<Canvas>(hud, c => c.enabled = false);
        Picture("BBorder", hud.transform);
        Picture("RBorder", hud.transform);
        foreach (string icon in new[] { "AttackBaseIcon", "AttackGenIcon", "DefendBaseIcon", "DefendGenIcon" })
            Picture(icon, hud.transform);
        Add<CommandIndicator>(Picture("ScopeIcon", hud.transform).gameObject);
        Bar<HealthSliderScript>("HealthSlider", hud.transform);
        Bar<ShieldSliderScript>("ShieldSlider", hud.transform);
        Bar<MissileSliderScript>("MissileSlider", hud.transform);
        Bar<TurboSliderScript>("TurboSlider", hud.transform);
        Bar<BBHealthSliderScript>("BlueBaseSlider", hud.transform);
        Bar<RBHealthSliderScript>("RedBaseSlider", hud.transform);
        Bar<MouseSteering>("MouseSteering", hud.transform).minValue = -1;
        GameObject fps = Ui("FPS", hud.transform);
        Add<Text>(fps);
        Add<FPSCSharp>(fps);

        GameObject respawn = Obj("RespawnCanvas");
        Add<Canvas>(respawn);
        GameObject text = Obj("RespawnText", respawn.transform, "RespawnText");
        Add<Text>(text);
        Add<RespawnTextScript>(text, r => r.introLevel = intro);

        Add<Text>(Ui("VictoryText", Add<Canvas>(Obj("VictoryCanvas")).transform));

        GameObject buildCanvas = Obj("BuildMeterCanvas");
        Add<Canvas>(buildCanvas, c => c.enabled = false);
        GameObject meter = Obj("BuildMeter", buildCanvas.transform, "BuildMeter");
        Add<Image>(meter);
        Add<BuildMeterScript>(meter);

        GameObject super = Obj("SuperCanvas");
        Add<Canvas>(super, c => c.enabled = false);
        Add<Slider>(Ui("SuperSlider", super.transform));
        Add<SuperCanvasScript>(super);

        GameObject pad = Obj("GamepadCanvas");
        Add<Canvas>(pad);
        // Created directly with a RectTransform because SimpleJoystick's two fields below are
        // filled by casting these transforms to RectTransform.
        var stick = new GameObject("Joystick", typeof(RectTransform));
        stick.transform.parent = pad.transform;
        var stickBase = new GameObject("JoystickBase", typeof(RectTransform));
        stickBase.transform.parent = stick.transform;
        var knob = new GameObject("Knob", typeof(RectTransform));
        knob.transform.parent = stickBase.transform;
        knob.transform.localPosition = new Vector3(90, 90, 0);       // the centre of a 180 px pad
        Add<SimpleJoystick>(stick, j =>
        {
            j.joystickSizeFolder = (RectTransform)stickBase.transform;
            j.joystick = (RectTransform)knob.transform;
        });
        // The console's hold, release and tap commands find these ten buttons by name and press
        // their Button.
        foreach (string button in new[] { "PauseButton", "ZoomButton", "TurboButton", "GunButton", "MissileButton", "MapButton",
                                          "DefendGenButton", "DefendBaseButton", "AttackBaseButton", "AttackGenButton" })
        {
            GameObject go = Ui(button, pad.transform);
            Add<Image>(go);
            Add<CanvasRenderer>(go);
            Add<Button>(go);
        }
        Add<MobileCommands>(Ui("MobileCommands", pad.transform));
    }
}
