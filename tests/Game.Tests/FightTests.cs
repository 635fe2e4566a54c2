/*
 * Runs fight scenarios in a mission started through TestGame. Each test places units with the
 * helpers below, steps game time with Engine.Run, Engine.Frame or Engine.Frames, and then checks
 * health, targets, rocket counts, textures, NavMeshAgent state and log lines, mostly against Stats
 * values. Input goes through the stub Input class, either held over a span of time or tapped. Red
 * units come from the RedAI prefab and blue units from BlueAI. Tanks are built by hand from empty
 * objects inside Engine.Build.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class FightTests
{
    /// <summary>
    /// Looked up through Find on every access, so each use reads the holder in the mission that is
    /// loaded now.
    /// </summary>
    static TargetListManager Lists => Find<TargetListManager>("ScriptHolder");
    /// <summary>
    /// Counts log lines that begin with text; a log "Sound: boom\nSound: boom 2\nHit" gives 2 for
    /// "Sound: boom".
    /// </summary>
    static int Count(string text) => Log.ToString().Split('\n').Count(l => l.StartsWith(text));

    /// <summary>A red unit standing still where it is put, listed as a target as its script lists it.</summary>
    static HealthScript RedUnit(Vector3 position)
    {
        var unit = (GameObject)Object.Instantiate(Resources.Load<GameObject>("RedAI"), position, Quaternion.identity);
        // Switched off straight after Instantiate, before the engine steps a frame, and the next
        // line then does the listing by hand.
        unit.GetComponent<InitRedAI>().enabled = false;
        Lists.AddRedAI(unit);
        return unit.GetComponent<HealthScript>();
    }

    /// <summary>The player's jeep at a place, facing -x (toward the red base), with the red jeep
    /// taken out of the match so that only the units put in the test fight.</summary>
    static GameObject JeepAt(Vector3 position)
    {
        GameObject jeep = SpawnPlayer();
        RemoveRedJeep();
        jeep.transform.position = position;
        // Steps 1.1 s of game time after the move, so the caller starts with the jeep already in
        // place.
        Engine.Run(1.1f);
        return jeep;
    }

    [Fact]
    public void J13_GunsHitTheEnemyMostStraightAheadInTheConeAndSuperBlastersTripleTheDamage()
    {
        StartMission(4);
        // Seen from the jeep at x 80 facing -x, ahead is 20 units on and 3 aside (about 8.5°),
        // wide is 20 on and 12 aside (about 31°), and far is dead ahead but 45 units off; only
        // ahead may lose health.
        HealthScript ahead = RedUnit(new Vector3(60, 0, 3));
        HealthScript wide = RedUnit(new Vector3(60, 0, -12));
        HealthScript far = RedUnit(new Vector3(35, 0, 0));
        GameObject jeep = JeepAt(new Vector3(80, 0, 0));
        Input.Hold("Fire Guns");
        Engine.Run(1);
        Assert.Equal(ahead.transform, jeep.GetComponent<SciFiTurret>().target);
        // Accepts 95 to 105 % of one second of playerDPS; with a playerDPS of 100 the health must
        // end between 895 and 905.
        Assert.InRange(ahead.health, 1000 - Stats.playerDPS * 1.05f, 1000 - Stats.playerDPS * 0.95f);
        Assert.Equal(1000, wide.health);
        Assert.Equal(1000, far.health);
        jeep.GetComponent<BlueJeepScript>().ActivateSuperBlasters();
        // Read after the switch, so only the second with super blasters is measured.
        float before = ahead.health;
        Engine.Run(1);
        Assert.InRange(before - ahead.health, Stats.playerDPS * 2.9f, Stats.playerDPS * 3.1f);
    }

    [Fact]
    public void J14_ARocketHomesOnTheTargetDealsMissileDamageAndExplodes()
    {
        StartMission(4);
        HealthScript target = RedUnit(new Vector3(60, 0, 6));
        GameObject jeep = JeepAt(new Vector3(80, 0, 0));
        Tap("Fire Missiles");
        Assert.Equal(9, jeep.GetComponent<BlueJeepScript>().GetMissileCount());
        Engine.Run(2);
        // Exact equality, so the hit must apply playerMissileDamage once and not twice.
        Assert.Equal(1000 - Stats.playerMissileDamage, target.health);
        Assert.True(Count("Sound: boom") >= 1);
        Assert.Empty(GameObject.FindObjectsOfType(typeof(RocketScript)));
        Assert.Contains(Engine.Objects, o => o.name == "Explosion(Clone)");
    }

    [Fact]
    public void J14_HeldFireLaunchesOneRocketPerThreeQuartersOfASecondFromAlternatingLaunchersUntilTheRackIsEmpty()
    {
        StartMission(4);
        GameObject jeep = JeepAt(new Vector3(80, 0, 0));
        var script = jeep.GetComponent<BlueJeepScript>();
        Input.Hold("Fire Missiles");
        // One frame of holding is enough for the first launch, and the wait applies only before
        // the next one.
        Engine.Frame();
        var first = (RocketScript)GameObject.FindObjectsOfType(typeof(RocketScript)).Single();
        Assert.True(first.transform.position.z < 0);                 // the left launcher, facing -x
        // The second launch must come between 0.74 and 0.79 s after the first, which fits one
        // every 0.75 s.
        Engine.Run(0.74f);
        Assert.Equal(9, script.GetMissileCount());
        Engine.Run(0.05f);
        Assert.Equal(8, script.GetMissileCount());
        // The tenth launch falls at 9 × 0.75 = 6.75 s after the first, well inside the 8.79 s
        // reached here; the extra second then checks that fire held on an empty rack keeps the
        // count at 0 and logs no error.
        Engine.Run(8);
        Assert.Equal(0, script.GetMissileCount());
        Engine.Run(1);
        Assert.Equal(0, script.GetMissileCount());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J19_AStageThreeOutpostKeepsTwoUnitsThatRollOutDriveToTheirDestinationFightAndDie()
    {
        StartMission(4);
        JeepAt(new Vector3(45, 0, 12));                               // beside the eastern outpost
        // Waits up to 30 s of game time, until the eastern outpost's SpawnBlueAI is switched on.
        RunUntil(() => GameObject.FindGameObjectWithTag("BlueOutpost")?.GetComponent<SpawnBlueAI>().enabled == true, 30);
        Engine.Run(15.9f);                                            // stage 3: one unit per 16 s
        Assert.Null(GameObject.FindGameObjectWithTag("BlueAI"));
        // The first unit must therefore appear between 15.9 and 16.1 s after that point.
        Engine.Run(0.2f);
        GameObject unit = GameObject.FindGameObjectWithTag("BlueAI");
        Assert.Single(GameObject.FindGameObjectsWithTag("BlueAI"));
        Vector3 spawnedAt = unit.transform.position;
        // For its first 8 s the unit covers 10 to 12 units with its NavMeshAgent off, and the
        // agent must be on within the next second.
        Engine.Run(8);
        Assert.InRange(Vector3.Distance(unit.transform.position, spawnedAt), 10, 12);
        Assert.False(unit.GetComponent<NavMeshAgent>().enabled);
        Engine.Run(1);
        Assert.True(unit.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(Scenes.RedBasePosition, unit.GetComponent<NavMeshAgent>().destination);
        Vector3 at = unit.transform.position;
        Engine.Run(1);
        Assert.InRange(Vector3.Distance(unit.transform.position, at), 3, 4);   // 3.5 a second
        // The second unit comes 16 s after the first. Seventeen seconds later, at 43 s, a third
        // would have been due at 32 s, yet the count stays at two.
        Engine.Run(16);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("BlueAI").Length);
        Engine.Run(17);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("BlueAI").Length);

        // Twenty units west of the blue unit; within 3 s the blue unit must have stopped and cut
        // this unit's health.
        HealthScript enemy = RedUnit(unit.transform.position + new Vector3(-20, 0, 0));
        Engine.Run(3);
        Assert.Equal(Vector3.zero, unit.GetComponent<NavMeshAgent>().velocity);
        Assert.True(enemy.health < 1000);
        // Damage far above any health. One frame later the reference compares equal to null and
        // the blue list no longer holds the unit.
        unit.GetComponent<HealthScript>().TakeDamage(1000000);
        Engine.Frame();
        Assert.True(unit == null);
        Assert.DoesNotContain(unit, Lists.BlueAI);
    }

    /// <summary>A blue unit from the prefab with its AI on, standing where it is put.</summary>
    static void BlueUnit(Vector3 position)
    {
        var unit = (GameObject)Object.Instantiate(Resources.Load<GameObject>("BlueAI"), position, Quaternion.identity);
        unit.GetComponent<InitBlueAI>().enabled = false;
        unit.GetComponent<BlueAIScript>().enabled = true;
    }

    [Fact]
    public void J19_ABlueUnitFiringAtABuiltRedOutpostDamagesItWithoutAnError()
    {
        StartMission(4);
        SpawnPlayer();
        // Waits up to 40 s for the red outpost's SpawnRedAI to switch on, then puts a blue unit 20
        // units east of it.
        RunUntil(() => GameObject.FindGameObjectWithTag("EnemyOutpost")?.GetComponent<SpawnRedAI>().enabled == true, 40);
        GameObject outpost = GameObject.FindGameObjectWithTag("EnemyOutpost");
        BlueUnit(outpost.transform.position + new Vector3(20, 0, 0));
        Engine.Run(3);
        Assert.True(outpost.GetComponent<HealthScript>().health < Stats.redOutpostHealth);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J19_ABlueUnitsShotDealsItsDamageOnceToARedUnitAndToTheRedJeep()
    {
        StartMission(4);
        SpawnPlayer();
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        // With its NavMeshAgent off the red jeep stays where it is, within reach of the blue unit
        // placed 20 units east.
        red.GetComponent<NavMeshAgent>().enabled = false;
        HealthScript jeep = red.GetComponent<HealthScript>();
        // Shield and health are summed, so the check holds whichever of the two a shot draws from.
        float full = jeep.health + jeep.shield;
        HealthScript enemy = RedUnit(new Vector3(0, 0, 60));
        BlueUnit(red.transform.position + new Vector3(20, 0, 0));
        BlueUnit(new Vector3(20, 0, 60));
        // Stops in the first frame where both targets have been hit, within 4 s, so the checks see
        // only the first shot on each; damage dealt twice would show as 2 × blueAIDPS.
        RunUntil(() => enemy.health < 1000 && jeep.health + jeep.shield < full, 4);
        Assert.Equal(1000 - Stats.blueAIDPS, enemy.health);
        Assert.Equal(full - Stats.blueAIDPS, jeep.health + jeep.shield, 3);
    }

    [Fact]
    public void J20_ArmedTurretsHitAVisibleEnemyOnceASecondAndNeutralOnesHoldFire()
    {
        StartMission(4);
        // Placed before the outposts are armed, it must keep full health through the whole test.
        HealthScript nearNeutral = RedUnit(new Vector3(0, 0, -50));
        JeepAt(new Vector3(45, 0, 12));
        Engine.Run(18);                                               // taken, then stage 2: armed
        Assert.Equal(1000, nearNeutral.health);
        HealthScript enemy = RedUnit(new Vector3(45, 0, 50));
        Engine.Run(3);
        float afterTwoShots = enemy.health;
        // After 3 s the enemy has taken 2 to 4 hits; with a blueTurretDPS of 100 its health ends
        // between 600 and 800.
        Assert.InRange(afterTwoShots, 1000 - 4 * Stats.blueTurretDPS, 1000 - 2 * Stats.blueTurretDPS);
        Engine.Frames(122);                                           // two turns of 61 frames
        // The 122 frames must bring exactly 4 more hits, 2 for each 61-frame turn.
        Assert.Equal(afterTwoShots - 4 * Stats.blueTurretDPS, enemy.health);
        Assert.Equal(1000, nearNeutral.health);
    }

    [Theory]
    [InlineData(4, 0, "Level1AI")]
    [InlineData(4, 1, "Level3AI")]
    [InlineData(5, 0, "Level3AI")]
    [InlineData(5, 1, "Level4AI")]
    [InlineData(5, 2, "Level5AI")]
    [InlineData(5, 0, "Level2AI")]
    public void J22_TheRedJeepsAiIsPickedByRankAndDrivesToItsGoalFiringOnTheWay(int panel, int rank, string ai)
    {
        // The rank key is the panel less 4: panel 4 writes rank0 and panel 5 writes rank1, so row
        // (5, 2) sets rank1 to 2.
        StartMission(panel, () => PlayerPrefs.SetInt("rank" + (panel - 4), rank));
        SpawnPlayer();
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        // Every component whose type name starts with "Level" counts as one of the red jeep's AI
        // scripts.
        var scripts = red.GetComponentsInChildren<MonoBehaviour>().Where(b => b.GetType().Name.StartsWith("Level")).ToList();
        // In these rows the rank never picks Level2AI, so this row switches on Level2AI alone by
        // hand and tests its driving and firing, not how it is chosen.
        if (ai == "Level2AI") foreach (MonoBehaviour b in scripts) b.enabled = b.GetType().Name == ai;
        Assert.Equal(new[] { ai }, scripts.Where(b => b.enabled).Select(b => b.GetType().Name));
        Engine.Run(5);
        // The first mission's AI takes the outpost nearest the red base; the others fetch the super orb.
        Vector3 goal = ai == "Level1AI" ? Scenes.OutpostPositions[2] : GameObject.Find("SuperOrb").transform.position;
        Assert.True(Vector3.Distance(red.transform.position, goal) < 18);

        GameObject jeep = Player;
        // Made kinematic so that physics leaves the jeep 15 units east of the red jeep for the
        // three seconds of fire.
        jeep.GetComponent<Rigidbody>().isKinematic = true;
        jeep.transform.position = red.transform.position + new Vector3(15, 0, 0);
        Engine.Run(3);
        HealthScript health = jeep.GetComponent<HealthScript>();
        Assert.True(health.health + health.shield < Stats.playerHealth + Stats.playerMaxShields - 100);
        Assert.Contains("Sound: rocketFire", Log.ToString());
    }

    [Fact]
    public void J22_TheRedJeepUsesTurboAndFetchesATurboOrb()
    {
        StartMission(5);
        Engine.Run(7.6f + 1);
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        Assert.Equal(15, red.GetComponent<NavMeshAgent>().speed);
        // The super orb is moved 400 units off along z, which leaves the turbo orb, about 14 units
        // away, as the orb close by.
        GameObject.Find("SuperOrb").transform.position = new Vector3(0, 1, 400);
        GameObject orb = GameObject.Find("TurboOrb");
        orb.transform.position = red.transform.position + new Vector3(10, 1, -10);
        Engine.Run(1);
        Engine.Run(3);
        Assert.False(orb.GetComponent<MeshRenderer>().enabled);
        Assert.DoesNotContain(orb, Lists.TurboOrbs);
    }

    [Fact]
    public void J34_TeamColoursGoOnTheRenderersAndOutpostsStopAtTheirFirstTurret()
    {
        StartMission(4);
        Engine.Frame();
        GameObject outpost = GameObject.FindGameObjectWithTag("NeutralOutpost");
        Renderer[] renderers = outpost.GetComponentsInChildren<Renderer>();
        // Renderers before the first one tagged Turret must carry yellow1 and the rest none. With
        // no tagged renderer FindIndex gives -1, Take(-1) is empty and Skip(-1) keeps all, so
        // every renderer would need a null texture.
        int firstTurret = System.Array.FindIndex(renderers, r => r.tag == "Turret");
        Assert.All(renderers.Take(firstTurret), r => Assert.Equal("yellow1", r.material.mainTexture.name));
        Assert.All(renderers.Skip(firstTurret), r => Assert.Null(r.material.mainTexture));

        var blue = (GameObject)Object.Instantiate(Resources.Load<GameObject>("BlueAI"), new Vector3(0, 0, 60), Quaternion.identity);
        var red = (GameObject)Object.Instantiate(Resources.Load<GameObject>("RedAI"), new Vector3(0, 0, 70), Quaternion.identity);
        var redOutpost = (GameObject)Object.Instantiate(Resources.Load<GameObject>("RedOutpost"), new Vector3(0, 0, 90), Quaternion.Euler(-90, 0, 0));
        GameObject turret = outpost.transform.Find("Turret").gameObject;
        // Moved under the red outpost, the turret must still have no texture after a frame.
        turret.transform.parent = redOutpost.transform;
        Engine.Frame();
        Assert.All(blue.GetComponentsInChildren<Renderer>(), r => Assert.Equal("blue2", r.material.mainTexture.name));
        Assert.All(red.GetComponentsInChildren<Renderer>(), r => Assert.Equal("red2", r.material.mainTexture.name));
        Assert.Equal("red1", redOutpost.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Null(turret.GetComponentInChildren<Renderer>().material.mainTexture);
    }

    static GameObject Tank(string name, string tag, Vector3 position)
    {
        var tank = new GameObject(name) { tag = tag };
        tank.transform.position = position;
        // Yaw 270 turns the forward axis from +z to -x, the same facing as the jeep in JeepAt.
        tank.transform.rotation = Quaternion.Euler(0, 270, 0);
        Scenes.Box<BoxCollider>(tank, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 3));
        Scenes.Add<HealthScript>(tank);
        return tank;
    }

    static Transform Part(GameObject tank, string path, Vector3 local)
    {
        Transform t = tank.transform;
        // Reuses each child that exists and creates the rest, and only the last one gets the local
        // position. For example, "t7-body/t7-tower/barrel/Tip" reuses the t7-body made just before
        // and adds three new objects.
        foreach (string name in path.Split('/'))
            t = t.Find(name) ?? Scenes.Obj(name, t).transform;
        t.localPosition = local;
        return t;
    }

    [Fact]
    public void J36_ThePlayerTankDrivesZoomsAndFiresItsCannonAndTheRedTankFiresEveryThreeSeconds()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        GameObject blue = null;
        Engine.Build(() =>
        {
            blue = Tank("BlueTank", "BluePlayer", new Vector3(80, 0, 20));
            Part(blue, "body/tower/barrel/LP", new Vector3(0, 1.2f, 1.5f));
            Scenes.Add<TankAnimator>(blue, t => t.turret = blue.transform.Find("body/tower"));
            Scenes.Add<BlueTankScript>(blue);
        });
        HealthScript enemy = RedUnit(new Vector3(60, 0, 20));
        // The red jeep, which has no unit health bar, in front of the unit; once it is destroyed the
        // unit behind its entry in the list is taken.
        GameObject redJeep = GameObject.FindGameObjectWithTag("RedPlayer");
        redJeep.GetComponent<MoveRedJeep>().enabled = false;
        redJeep.transform.position = new Vector3(70, 0, 20);
        // The red jeep at x 70 is 10 units from the tank at x 80, while the unit at x 60 is 20
        // units away.
        Engine.Run(1.1f);
        Assert.Equal(redJeep.transform, blue.GetComponent<TankAnimator>().target);
        RemoveRedJeep();
        Engine.Frames(2);
        Assert.Equal(enemy.transform, blue.GetComponent<TankAnimator>().target);
        Assert.Empty(Engine.Errors);
        Tap("R");
        Assert.Equal(1000 - 200, enemy.health);
        Tap("Z");
        Assert.Equal(20, Camera.main.fieldOfView);
        Vector3 start = blue.transform.position;
        Input.Hold("W");
        Input.Hold("D");
        Engine.Run(2);
        // Going by the asserts, after 2 s of W and D the tank has moved more than 1 unit along -x,
        // its start facing. A dot above 0.3 with +z means it has turned at least about 17.5°
        // toward +z.
        Assert.True(Vector3.Dot(blue.transform.position - start, Vector3.left) > 1);
        Assert.True(blue.GetComponent<TankAnimator>().forwardSpeed > 0);
        Assert.True(Vector3.Dot(blue.transform.forward, Vector3.forward) > 0.3f);
        Input.Release("W");
        Input.Release("D");

        Engine.Build(() =>
        {
            GameObject red = Tank("RedTank", "RedPlayer", jeep.transform.position + new Vector3(-20, 0, 0));
            Scenes.Add<AudioSource>(Part(red, "t7-body", Vector3.zero).gameObject);
            Part(red, "t7-body/t7-tower/barrel/Tip", new Vector3(0, 1.2f, 1.5f));
            Scenes.Add<NavMeshAgent>(red);
            Scenes.Add<TankAnimator>(red, t => t.turret = red.transform.Find("t7-body/t7-tower"));
            Scenes.Add<MoveRedAI>(red);
            Scenes.Add<RedPlayerFire>(red);
        });
        jeep.GetComponent<Rigidbody>().isKinematic = true;
        HealthScript health = jeep.GetComponent<HealthScript>();
        float Left() => health.health + health.shield;
        float full = Left();
        Engine.Run(1.5f);
        // After 1.5 s there must be exactly one redPlayerDamage within 1. By 4.1 s there must be
        // two, since a third needs 3 s after the second.
        Assert.InRange(Left(), full - Stats.redPlayerDamage - 1, full - Stats.redPlayerDamage + 1);
        Engine.Run(2.6f);
        Assert.InRange(Left(), full - 2 * Stats.redPlayerDamage - 1, full - 2 * Stats.redPlayerDamage + 10);
    }
}
