/*
 * Registers named prefab factories for the player jeeps, the AI units, the three outpost kinds,
 * the health and ammo pickups, four particle effects, the two rockets and the health bar. All
 * vehicles share one body builder, to which each kind adds its turret hierarchy, wheels or tracks,
 * and side scripts. Outposts share another builder whose callback adds the side scripts last.
 * Several factories load other prefabs by name while they build, and Add fills ParticleSystem
 * fields from the effect prefabs whose names match the field names.
 */
using System;
using System.Linq;
using UnityEngine;
using static Scenes;

/// <summary>
/// The prefab templates the scripts ask for by name (Resources.Load) or through their fields, each
/// with the components and children its scripts use and its inspector values.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        Engine.RegisterPrefab("BlueJeep", BlueJeep);
        Engine.RegisterPrefab("RedJeep", RedJeep);
        Engine.RegisterPrefab("BlueAI", BlueAI);
        Engine.RegisterPrefab("RedAI", RedAI);
        // Prefab outposts are built at the origin. The blue and red kinds get health and a spawner
        // added disabled, while the turretless neutral kind gets only the neutral scripts.
        Engine.RegisterPrefab("BlueOutpost", () => Outpost("BlueOutpost", "BlueOutpost", Vector3.zero, o =>
        {
            Add<HealthScript>(o);
            Add<SpawnBlueAI>(o, s => s.enabled = false);
            Add<BlueOutpostScript>(o);
        }));
        Engine.RegisterPrefab("RedOutpost", () => Outpost("RedOutpost", "EnemyOutpost", Vector3.zero, o =>
        {
            Add<HealthScript>(o);
            Add<SpawnRedAI>(o, s => s.enabled = false);
            Add<RedOutpostScript>(o);
            Add<AssignRed1>(o);
        }));
        Engine.RegisterPrefab("NeutralOutpostTurretless", () => Outpost("NeutralOutpostTurretless", "NeutralOutpost", Vector3.zero, o =>
        {
            Add<NeutralOutpostScript>(o);
            Add<AssignYellow1>(o);
        }));
        Engine.RegisterPrefab("HealthPowerup", () => Pickup<PowerupScriptHealth>("HealthPowerup"));
        Engine.RegisterPrefab("AmmoPowerup", () => Pickup<PowerupScriptMissiles>("AmmoPowerup"));
        foreach (string effect in new[] { "MuzzleFlash", "HitFlash", "BaseHitFlash", "Explosion" })
            Engine.RegisterPrefab(effect, () => Add<ParticleSystem>(new GameObject(effect)).gameObject);
        // The bool becomes the rocket's isRed, false for BlueRocket and true for RedRocket.
        Engine.RegisterPrefab("BlueRocket", () => Rocket("BlueRocket", false));
        Engine.RegisterPrefab("RedRocket", () => Rocket("RedRocket", true));
        Engine.RegisterPrefab("HealthBar", () =>
        {
            var bar = new GameObject("HealthBar");
            Mesh(bar);
            Add<HealthBarScript>(bar);
            return bar;
        });
    }

    /// <summary>
    /// Like Obj with a parent, but it then sets the local position, so child offsets are in the
    /// parent's frame.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = Obj(name, parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>An outpost model: stage 1 on the root, stages 2 and 3 as children sharing the Stage3
    /// collider, and its PostSlider.</summary>
    internal static GameObject Outpost(string name, string tag, Vector3 position, Action<GameObject> scripts)
    {
        // Model turns the outpost upright. position is Vector3.zero for the prefab kinds and an
        // entry of OutpostPositions in Match.
        GameObject outpost = Model(name, tag, position);
        Mesh(outpost);
        Box<MeshCollider>(outpost, new Vector3(0, 3, 0), new Vector3(8, 6, 8));
        Add<MeshExploder>(outpost);
        // Stages of a BlueOutpost get BlueStage, those of an EnemyOutpost get RedStage, and any
        // other tag gives Untagged.
        string stageTag = tag == "BlueOutpost" ? "BlueStage" : tag == "EnemyOutpost" ? "RedStage" : "Untagged";
        GameObject stage2 = Obj("Stage2", outpost.transform, stageTag);
        // Stage 2 has a hidden mesh and its own exploder but no collider. Stage 3 has a hidden
        // mesh and a disabled collider 8 high, taller than the root's 6.
        Mesh(stage2, false);
        Add<MeshExploder>(stage2);
        GameObject stage3 = Obj("Stage3", outpost.transform, stageTag);
        Mesh(stage3, false);
        Box<MeshCollider>(stage3, new Vector3(0, 4, 0), new Vector3(8, 8, 8), false);
        GameObject slider = Obj("PostSlider", outpost.transform);
        Add<UnityEngine.UI.Slider>(slider);
        Add<UnityEngine.UI.Image>(Obj("Fill", Obj("Fill Area", slider.transform).transform));
        Add<PostSliderScript>(slider);
        // The callback runs last, after every shared child exists; Match uses it to add the
        // turrets.
        scripts(outpost);
        return outpost;
    }

    /// <summary>
    /// The same trigger sphere as Match's orbs, built as a loose object each time the prefab is
    /// requested.
    /// </summary>
    static GameObject Pickup<T>(string name) where T : MonoBehaviour
    {
        var orb = new GameObject(name);
        Add<SphereCollider>(orb, c => { c.isTrigger = true; c.radius = 1; });
        Mesh(orb);
        Add<T>(orb);
        return orb;
    }

    static GameObject Rocket(string name, bool red)
    {
        var rocket = new GameObject(name);
        // No gravity, so the rocket does not drop in flight; it has a sphere of radius 0.25 for
        // hits.
        Add<Rigidbody>(rocket, r => r.useGravity = false);
        Add<SphereCollider>(rocket, c => c.radius = 0.25f);
        Mesh(rocket);
        Add<RocketScript>(rocket, r => r.isRed = red);
        Add<DontGoThroughThings>(rocket);
        return rocket;
    }

    /// <summary>A vehicle's body: modelled upright, its pivot on the ground.</summary>
    static GameObject Vehicle(string name, string tag, bool kinematic, bool shield)
    {
        // Every vehicle has mass 2000 and drag 2. The red jeep and all AI units are kinematic, and
        // only the blue jeep is dynamic.
        GameObject v = Obj(name, null, tag);
        Add<Rigidbody>(v, r => { r.mass = 2000; r.drag = 2; r.isKinematic = kinematic; });
        // The box is 1.4 wide, 1 high and 2.2 long, with its centre 0.5 up, so it spans y 0 to 1
        // above a pivot on the ground.
        Box<BoxCollider>(v, new Vector3(0, 0.5f, 0), new Vector3(1.4f, 1, 2.2f));
        Add<AudioSource>(v);
        Add<MeshExploder>(v);
        // The shield is on for both jeeps and off for AI units.
        Add<HealthScript>(v, h => h.HasShield = shield);
        Add<UnstickFromTerrain>(v);
        // BlueJeep and both AI units find this child again by the name body and hang their turret
        // parts under it.
        GameObject body = Child("body", v, Vector3.zero);
        Mesh(body);
        Add<AudioSource>(body);
        return v;
    }

    static AnimatedWheel Wheel(GameObject v, string name, float x, float z, bool front, WheelSide side)
    {
        // Each wheel sits 0.3 up, at x ±0.7 (the sides of the body box) and z ±0.8.
        GameObject wheel = Child(name, v, new Vector3(x, 0.3f, z));
        Mesh(wheel);
        return new AnimatedWheel { transform = wheel.transform, front = front, side = side };
    }

    /// <summary>
    /// The array holds four wheels in the order front-left, front-right, rear-left, rear-right, and
    /// each is created as the array is filled.
    /// </summary>
    static void Wheels(GameObject v) => Add<WheelAnimator>(v, w => w.wheels = new[]
    {
        Wheel(v, "WheelFL", -0.7f, 0.8f, true, WheelSide.Left),
        Wheel(v, "WheelFR", 0.7f, 0.8f, true, WheelSide.Right),
        Wheel(v, "WheelRL", -0.7f, -0.8f, false, WheelSide.Left),
        Wheel(v, "WheelRR", 0.7f, -0.8f, false, WheelSide.Right),
    });

    static GameObject BlueJeep()
    {
        GameObject jeep = Vehicle("BlueJeep", "BluePlayer", false, true);
        // SciFiTurret turns this launcher, which carries the rack, the guns t1 and t2 and the
        // launch points LLP and RLP.
        GameObject launcher = Child("rlaunch01", jeep.transform.Find("body").gameObject, Vector3.zero);
        GameObject rack = Child("rlaunch02", launcher, Vector3.zero);
        GameObject guns = Child("Guns", rack, Vector3.zero);
        Child("t1", guns, new Vector3(-0.3f, 0.9f, 0.6f));
        Child("t2", guns, new Vector3(0.3f, 0.9f, 0.6f));
        Child("LLP", rack, new Vector3(-0.5f, 0.8f, 0.3f));
        Child("RLP", rack, new Vector3(0.5f, 0.8f, 0.3f));
        Add<SetAsCameraTarget>(jeep);
        Wheels(jeep);
        Add<SciFiTurret>(jeep, s => s.turret = launcher.transform);
        // The rocket is loaded by the name registered in Register, so it comes from the Rocket
        // factory with isRed false.
        Add<BlueJeepScript>(jeep, j => j.rocket = Resources.Load<GameObject>("BlueRocket"));
        return jeep;
    }

    static GameObject RedJeep()
    {
        GameObject jeep = Vehicle("RedJeep", "RedPlayer", true, true);
        // Unlike BlueJeep's launcher, this turret sits on the root, not under body.
        GameObject turret = Child("Object01", jeep, Vector3.zero);
        Child("BarrelTip1", turret, new Vector3(-0.3f, 0.9f, 0.7f));
        Child("BarrelTip2", turret, new Vector3(0.3f, 0.9f, 0.7f));
        Child("RL1", turret, new Vector3(0.5f, 0.8f, 0.3f));
        Child("RL2", turret, new Vector3(-0.5f, 0.8f, 0.3f));
        Add<NavMeshAgent>(jeep);
        Wheels(jeep);
        Add<SciFiTurret>(jeep, s => s.turret = turret.transform);
        Add<RedJeepFire>(jeep, f => f.rocket = Resources.Load<GameObject>("RedRocket"));
        Add<MoveRedJeep>(jeep);
        Add<UseTurbo>(jeep);
        // Of the five AI levels, only Level3AI starts enabled.
        Add<Level1AI>(jeep, a => a.enabled = false);
        Add<Level2AI>(jeep, a => a.enabled = false);
        Add<Level3AI>(jeep);
        Add<Level4AI>(jeep, a => a.enabled = false);
        Add<Level5AI>(jeep, a => a.enabled = false);
        return jeep;
    }

    /// <summary>A unit: rolls out with its init script, the rest switched on after.</summary>
    static GameObject Unit<TInit, TFire, TMove>(string name, string tag) where TInit : MonoBehaviour
        where TFire : MonoBehaviour where TMove : MonoBehaviour
    {
        GameObject unit = Vehicle(name, tag, true, false);
        // Only the init script and InitializeAI start enabled. The firing and moving scripts and
        // the NavMeshAgent are added disabled.
        Add<TInit>(unit);
        Add<TFire>(unit, s => s.enabled = false);
        Add<TMove>(unit, s => s.enabled = false);
        Add<NavMeshAgent>(unit, a => a.enabled = false);
        // InitializeAI gets the HealthBar prefab, loaded by the name registered in Register.
        Add<InitializeAI>(unit, i => i.healthbar = Resources.Load<GameObject>("HealthBar"));
        return unit;
    }

    static GameObject BlueAI()
    {
        // Tagged BlueAI. SciFiTurret turns turret01, whose tip sits 1.2 up and 0.8 forward on
        // Object01.
        GameObject unit = Unit<InitBlueAI, BlueAIScript, MoveBlueAI>("BlueAI", "BlueAI");
        GameObject turret = Child("turret01", unit.transform.Find("body").gameObject, Vector3.zero);
        Child("BarrelTip", Child("Object01", turret, Vector3.zero), new Vector3(0, 1.2f, 0.8f));
        Wheels(unit);
        Add<SciFiTurret>(unit, s => s.turret = turret.transform);
        Add<AssignBlue2>(unit);
        return unit;
    }

    static GameObject RedAI()
    {
        // Red units are tagged Enemy, use TankAnimator instead of WheelAnimator, and have no
        // SciFiTurret; TankAnimator gets the turret instead.
        GameObject unit = Unit<InitRedAI, RedAIScript, MoveRedAI>("RedAI", "Enemy");
        GameObject turret = Child("turret", unit.transform.Find("body").gameObject, Vector3.zero);
        Child("BarrelTip", Child("barrel", turret, Vector3.zero), new Vector3(0, 1.2f, 1));
        // Makes three TrackWheel children at z -0.8, 0 and 0.8 on the given side. Mesh returns the
        // renderer, and its transform is kept.
        Transform[] Track(float x) => new[] { -0.8f, 0, 0.8f }.Select(z => Mesh(Child("TrackWheel", unit, new Vector3(x, 0.3f, z))).transform).ToArray();
        Add<TankAnimator>(unit, t =>
        {
            t.turret = turret.transform;
            // Left tracks at x -0.7 and right tracks at x 0.7, six track wheels in all.
            t.leftWheels = Track(-0.7f);
            t.rightWheels = Track(0.7f);
        });
        Add<AssignRed2>(unit);
        return unit;
    }
}
