/*
 * Follows a mission's objectives: capturing, building and losing outposts, giving orders, losing
 * and repairing generators, winning or losing on base health, and collecting orbs. Outposts are
 * found by tag and position, and the lists that TargetListManager keeps on ScriptHolder are read
 * directly. Damage kills an object's current health plus an overkill and runs one frame so that
 * the result is handled before checks. Long waits use RunUntil with a time cap, and the elapsed
 * game time is then checked against the expected delay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class ObjectiveTests
{
    /// <summary>
    /// The list owner is looked up on every use, so the property follows scene reloads.
    /// </summary>
    static TargetListManager Lists => Find<TargetListManager>("ScriptHolder");
    /// <summary>
    /// Unity's Vector3 == allows only a tiny difference, so an outpost is found only where it sits
    /// at the listed position.
    /// </summary>
    static GameObject OutpostAt(string tag, Vector3 position) =>
        GameObject.FindGameObjectsWithTag(tag).FirstOrDefault(o => o.transform.position == position);
    /// <summary>
    /// Enumerating a Transform yields only its direct children, so deeper turrets are not counted.
    /// </summary>
    static Transform[] Turrets(GameObject outpost) =>
        outpost.transform.Cast<Transform>().Where(t => t.tag == "Turret").ToArray();

    static void Damage(GameObject target, float overkill)
    {
        // Dealing the current health plus overkill means an overkill of 0 just empties the current
        // health.
        HealthScript health = target.GetComponent<HealthScript>();
        health.TakeDamage(health.health + overkill);
        Engine.Frame();
    }

    /// <summary>Stops the red jeep's own driving, so that it stays where a test puts it.</summary>
    static GameObject ParkRedJeep(Vector3 position)
    {
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        red.GetComponent<MoveRedJeep>().enabled = false;
        red.GetComponent<NavMeshAgent>().enabled = false;
        red.transform.position = position;
        return red;
    }

    [Fact]
    public void J18_TheBluePlayerTakesAnOutpostIn8sBuildsItToStage3AndDamageTurnsItBackToNeutral()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        Vector3 place = Scenes.OutpostPositions[0];
        // Placed 13 units south of the outpost, the jeep takes it in 7.9 to 9.1 seconds.
        jeep.transform.position = place + new Vector3(0, 0, -13);
        float start = Time.time;
        RunUntil(() => OutpostAt("BlueOutpost", place) != null, 10);
        Assert.InRange(Time.time - start, 7.9f, 9.1f);                // ships are looked up once a second
        Assert.Contains("Sound: BOAcquired", Log.ToString());
        GameObject outpost = OutpostAt("BlueOutpost", place);
        Assert.Contains(outpost, Lists.BlueOutpost);
        Assert.Null(OutpostAt("NeutralOutpost", place));
        // The new blue outpost uses the blue outpost health as its maximum and carries two
        // turrets. The turrets switch on at stage 2, while unit spawning waits for stage 3.
        Assert.Equal(Stats.blueOutpostHealth, outpost.GetComponent<HealthScript>().maxHealth);
        Transform[] turrets = Turrets(outpost);
        Assert.Equal(2, turrets.Length);
        RunUntil(() => turrets.All(t => t.GetComponent<BlueTurretScript>().enabled), 10);    // stage 2
        Assert.False(outpost.GetComponent<SpawnBlueAI>().enabled);
        RunUntil(() => outpost.GetComponent<SpawnBlueAI>().enabled, 10);                      // stage 3

        // The jeep moves far away and 1.1 seconds pass before damage starts, long enough for a
        // once-a-second check to run.
        jeep.transform.position = new Vector3(80, 0, 0);
        Engine.Run(1.1f);
        // Health plus 50 drops stage 3 to stage 2 and leaves maximum − 50, so each stage refills
        // and the overkill carries into the next.
        Damage(outpost, 50);
        Assert.False(outpost.GetComponent<SpawnBlueAI>().enabled);
        Assert.True(turrets[0].GetComponent<BlueTurretScript>().enabled);
        Assert.Equal(Stats.blueOutpostHealth - 50, outpost.GetComponent<HealthScript>().health);
        // Another kill leaves stage 1, where the turrets run the neutral script. A third kill
        // makes the outpost neutral again, and the remaining turret becomes a child of the new
        // neutral outpost.
        Damage(outpost, 0);
        Assert.True(turrets[0].GetComponent<NeutralTurretScript>().enabled);
        Damage(outpost, 0);
        GameObject neutral = OutpostAt("NeutralOutpost", place);
        Assert.NotNull(neutral);
        Assert.Equal(neutral.transform, turrets[1].parent);
        // The loss line plays through the voice queue, so it is checked 3.5 seconds later.
        Engine.Run(3.5f);
        Assert.Contains("Sound: BODestroyed", Log.ToString());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J18_TheRedJeepTakesAnOutpostOnlyWhenAloneWithTheRedSidesOutpostHealth()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        GameObject red = GameObject.FindGameObjectWithTag("RedPlayer");
        Vector3 place = Scenes.OutpostPositions[2];
        RunUntil(() => Vector3.Distance(red.transform.position, place) < 18, 10);
        // The blue jeep is made kinematic and set 15 units from the outpost so it stays put. For 4
        // seconds the outpost stays neutral with both sides present.
        jeep.GetComponent<Rigidbody>().isKinematic = true;
        jeep.transform.position = place + new Vector3(0, 0, -15);
        Engine.Run(4);
        Assert.NotNull(OutpostAt("NeutralOutpost", place));
        // Once the blue jeep leaves, the red capture takes 7 to 9.1 seconds.
        jeep.transform.position = new Vector3(80, 0, 0);
        float start = Time.time;
        RunUntil(() => OutpostAt("EnemyOutpost", place) != null, 10);
        Assert.InRange(Time.time - start, 7, 9.1f);
        GameObject outpost = OutpostAt("EnemyOutpost", place);
        Assert.Equal(Stats.redOutpostHealth, outpost.GetComponent<HealthScript>().maxHealth);
        Assert.Contains(outpost, Lists.RedOutpost);
        // The red outpost reaches stage 3 within 20 seconds with all its turrets red. Three kills
        // then make it neutral again and remove it from the red list.
        RunUntil(() => outpost.GetComponent<SpawnRedAI>().enabled, 20);                       // stage 3
        Assert.True(Turrets(outpost).All(t => t.GetComponent<RedTurretScript>().enabled));
        Damage(outpost, 0);
        Assert.False(outpost.GetComponent<SpawnRedAI>().enabled);
        Damage(outpost, 0);
        Damage(outpost, 0);
        Assert.NotNull(OutpostAt("NeutralOutpost", place));
        Assert.DoesNotContain(outpost, Lists.RedOutpost);
    }

    [Fact]
    public void J21_OrdersByKeyDpadOrButtonReRouteEveryUnitAndOutpostAndLightTheirIcon()
    {
        StartMission(4);
        SpawnPlayer();
        var unit = (GameObject)Object.Instantiate(Resources.Load<GameObject>("BlueAI"), new Vector3(60, 0, -10), Quaternion.identity);
        Engine.Run(9.5f);                                                 // rolled out
        NavMeshAgent agent = unit.GetComponent<NavMeshAgent>();
        Image Icon(string name) => Find<Image>("HUDCanvas/" + name);

        // Key 2 gives order 2. The unit heads for the red generator, each neutral outpost stores
        // order 2 with that destination, and its icon turns white while the others dim.
        Tap("Alpha2");
        Assert.Equal(Scenes.RedGenPosition, agent.destination);
        Assert.All(GameObject.FindGameObjectsWithTag("NeutralOutpost"), o =>
        {
            Assert.Equal(2, o.GetComponent<NeutralOutpostScript>().GetOrder());
            Assert.Equal(Scenes.RedGenPosition, o.GetComponent<NeutralOutpostScript>().GetBlueUnitDest());
        });
        Assert.Equal(Color.white, Icon("AttackGenIcon").color);
        Assert.Equal(0.3f, Icon("AttackBaseIcon").color.a, 3);
        // D-Pad Up is an axis, so it is pushed to −1 and back to 0 over two frames. This gives
        // order 3 and sends the unit to the blue base.
        Input.SetAxis("D-Pad Up", -1);
        Engine.Frame();
        Input.SetAxis("D-Pad Up", 0);
        Engine.Frame();
        Assert.Equal(Scenes.BlueBasePosition, agent.destination);
        Assert.Equal(3, CommandTracker.GetBlueOrder());

        Input.Touch();
        Engine.Frame();
        // In touch mode, the Defend Generator button sends the unit to the blue generator and
        // lights that icon.
        var defendGen = GameObject.Find("DefendGenButton").GetComponent<Button>();
        defendGen.Press();
        Engine.Frame();
        defendGen.Release();
        Engine.Frame();
        Assert.Equal(Scenes.BlueGenPosition, agent.destination);
        Assert.Equal(Color.white, Icon("DefendGenIcon").color);
        // After 9 seconds, the three order lines appear in the log in the order the orders were
        // given.
        Engine.Run(9);
        string log = Log.ToString();
        Assert.True(log.IndexOf("AllAttackGen") < log.IndexOf("AllDefendBase") && log.IndexOf("AllDefendBase") < log.IndexOf("AllDefendGen"));
    }

    [Fact]
    public void J21_AnOrderGivenWithin15OfAnOutpostIsForItAlone()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        GameObject outpost = OutpostAt("NeutralOutpost", Scenes.OutpostPositions[0]);
        // With the jeep 13 units from outpost 0, key 3 reaches only that outpost: it gets order 3
        // and the blue base as destination. The global order and outpost 1 stay at 1.
        jeep.transform.position = Scenes.OutpostPositions[0] + new Vector3(0, 0, -13);
        Engine.Frame();
        Tap("Alpha3");
        Assert.Equal(3, outpost.GetComponent<NeutralOutpostScript>().GetOrder());
        Assert.Equal(Scenes.BlueBasePosition, outpost.GetComponent<NeutralOutpostScript>().GetBlueUnitDest());
        Assert.Equal(1, CommandTracker.GetBlueOrder());
        Assert.Equal(1, OutpostAt("NeutralOutpost", Scenes.OutpostPositions[1]).GetComponent<NeutralOutpostScript>().GetOrder());
        // The Defend Base icon still lights, and its line plays within 3 seconds.
        Assert.Equal(Color.white, Find<Image>("HUDCanvas/DefendBaseIcon").color);
        Engine.Run(3);
        Assert.Contains("Sound: DefendBase", Log.ToString());
    }

    [Fact]
    public void J23_ADestroyedGeneratorLowersTheShieldAndItsPlayerRepairsItIn20sPushingUnitsOut()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        GameObject gen = GameObject.Find("BlueGen");
        Transform shield = GameObject.Find("BlueBase/BlueShield").transform;
        // A killed generator reports off, is retagged BlueGenDisabled, moves the shield 200 units
        // below the base and hides the blue border.
        Damage(gen, 0);
        Assert.False(gen.GetComponent<BlueGenScript>().GetStatus());
        Assert.Equal("BlueGenDisabled", gen.tag);
        Assert.Equal(Scenes.BlueBasePosition + Vector3.down * 200, shield.position);
        Assert.False(Find<Image>("HUDCanvas/BBorder").enabled);
        // The red unit is placed 10 units inside the base with its own setup disabled and is added
        // to the list by hand, so the repair can push it out.
        var intruder = (GameObject)Object.Instantiate(Resources.Load<GameObject>("RedAI"), Scenes.BlueBasePosition + new Vector3(-10, 0, 0), Quaternion.identity);
        intruder.GetComponent<InitRedAI>().enabled = false;
        Lists.AddRedAI(intruder);

        // Repair needs the jeep near the generator, here 8 units away. After 11 seconds the build
        // meter reads 0.5 to 0.55, and 11 of 20 seconds is 0.55.
        jeep.transform.position = Scenes.BlueGenPosition + new Vector3(0, 0, 8);
        float start = Time.time;
        Engine.Run(11);
        Assert.InRange(Find<Image>("BuildMeterCanvas/BuildMeter").fillAmount, 0.5f, 0.55f);
        // Repair finishes 20 to 21.1 seconds after the jeep arrives, restoring the shield and the
        // border.
        RunUntil(() => gen.GetComponent<BlueGenScript>().GetStatus(), 11);
        Assert.InRange(Time.time - start, 20, 21.1f);
        Assert.Equal(Scenes.BlueBasePosition, shield.position);
        Assert.True(Find<Image>("HUDCanvas/BBorder").enabled);
        // The intruder, which started 10 units from the base centre, ends 18 units out.
        Assert.Equal(18, Vector3.Distance(intruder.transform.position, Scenes.BlueBasePosition), 2);
        Engine.Run(6);                                                // the voice queue plays a line each 3 s
        string log = Log.ToString();
        Assert.True(log.IndexOf("Sound: BSDown") < log.IndexOf("Sound: BSUp"));
    }

    [Fact]
    public void J23_TheRedGeneratorDownLowersTheRedShieldAndTheRedJeepRepairsIt()
    {
        StartMission(4);
        SpawnPlayer();
        GameObject gen = GameObject.Find("RedGen");
        Damage(gen, 0);
        Assert.Equal(Scenes.RedBasePosition + Vector3.down * 200, GameObject.Find("EnemyBase/RedShield").transform.position);
        Assert.False(Find<Image>("HUDCanvas/RBorder").enabled);
        // The red jeep is parked 10 units from its generator, and 21.2 seconds cover the 20-second
        // repair.
        ParkRedJeep(Scenes.RedGenPosition + new Vector3(0, 0, 10));
        Engine.Run(21.2f);
        Assert.True(gen.GetComponent<RedGenScript>().GetStatus());
        Assert.Equal(Scenes.RedBasePosition, GameObject.Find("EnemyBase/RedShield").transform.position);
        Assert.True(Find<Image>("HUDCanvas/RBorder").enabled);
        Assert.Contains("Sound: RSDown", Log.ToString());
    }

    [Fact]
    public void J24_TheRedBaseShowsItsDamageStagesAndAtZeroTheMissionIsWonRankedAndTheNextOpened()
    {
        StartMission(4);
        SpawnPlayer();
        GameObject redBase = GameObject.Find("EnemyBase");
        var health = redBase.GetComponent<HealthScript>();
        // From 20000 health, 7000 damage leaves 13000, hiding the main mesh and showing
        // DamageStage3. A total of 14000 brings in stage 2, and 21000 empties the base.
        health.TakeDamage(7000);
        Engine.Frame();
        Assert.False(redBase.GetComponent<MeshRenderer>().enabled);
        Assert.True(redBase.transform.Find("DamageStage3").GetComponent<MeshRenderer>().enabled);
        health.TakeDamage(7000);
        Engine.Frame();
        Assert.True(redBase.transform.Find("DamageStage2").GetComponent<MeshCollider>().enabled);
        health.TakeDamage(7000);
        Engine.Frame();
        Assert.True(redBase.transform.Find("DamageStage1").GetComponent<MeshRenderer>().enabled);
        // At zero the red jeep stops firing, level 5 is saved as current and Level Complete is
        // sent.
        Assert.False(GameObject.FindGameObjectWithTag("RedPlayer").GetComponent<RedJeepFire>().enabled);
        Assert.Equal(5, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal("Gravel Canyon", UnityAnalytics.Events.Single(e => e.Key == "Level Complete").Value["Level Name"]);
        // The Victory text appears within 1.1 seconds and the perk menu 6.5 seconds later. By then
        // rank0 holds 1 and there is one perk point.
        Engine.Run(1.1f);
        Assert.Equal("Victory!", Find<Text>("VictoryCanvas/VictoryText").text);
        Engine.Run(6.5f);
        Assert.Equal("PerkMenu", Application.loadedLevelName);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("rank0"), PlayerPrefs.GetInt("points")));

        // The reopened menu centres the next level, now unlocked, and draws rank1 for the rank
        // just earned.
        Restart("MainMenu");
        Engine.Run(0.2f);
        Assert.Contains(Engine.Gui, d => d.content == "MenuAssets/SquirrelValley" && d.rect.x == 460);
        Assert.DoesNotContain(Engine.Gui, d => d.content == "MenuAssets/Locked" && d.rect.x == 460);
        Assert.Contains(Engine.Gui, d => d.content == "MenuAssets/rank1");
        Assert.Empty(Engine.Errors);
    }

    static void WinMatch()
    {
        // WinMatch kills the red base, then runs 3 frames for end-of-match handling and 7.6
        // seconds for the victory delay and the scene change.
        Damage(GameObject.Find("EnemyBase"), 0);
        Engine.Frames(3);
        Engine.Run(7.6f);
    }

    [Fact]
    public void J24_WinningTheIntroGoesBackToTheMenuWithTheFirstMissionOpen()
    {
        // Winning the intro returns to MainMenu instead of the perk menu and reports Basics. The
        // menu then centres Gravel Canyon, and Max Unlocked becomes 4.
        StartMission(3);
        SpawnPlayer();
        WinMatch();
        Assert.Empty(Engine.Errors);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("Basics", UnityAnalytics.Events.Single(e => e.Key == "Level Complete").Value["Level Name"]);
        Engine.Run(0.2f);
        Assert.Contains(Engine.Gui, d => d.content == "MenuAssets/GravelCanyon" && d.rect.x == 460);
        Assert.Equal(4, PlayerPrefs.GetInt("Max Unlocked"));
    }

    [Fact]
    public void J24_ARankAlreadyAtThreeGivesNoPointAndTheLastMissionEndsInGameOver()
    {
        // rank15 belongs to mission 19 (19 − 4). With it already at 3, the win adds no point and
        // sends no Level Complete event.
        StartMission(19, () => PlayerPrefs.SetInt("rank15", 3));
        SpawnPlayer();
        WinMatch();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(0, PerkManager.points);
        Assert.Empty(UnityAnalytics.Events.Where(e => e.Key == "Level Complete"));

        // Mission 20 ends in GameOver, keeps 20 as the current level and stores rank 1 in rank16.
        StartMission(20);
        SpawnPlayer();
        WinMatch();
        Assert.Equal("GameOver", Application.loadedLevelName);
        Assert.Equal(20, PlayerPrefs.GetInt("Current Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("rank16"));
    }

    [Fact]
    public void J24_TheBlueBaseAtZeroGivesDefeatThenTheMainMenu()
    {
        StartMission(4);
        SpawnPlayer();
        // A dead blue base shows Defeat, loads Map9 after 7.6 more seconds and MainMenu half a
        // second later. The current level is not advanced.
        Damage(GameObject.Find("BlueBase"), 0);
        Engine.Frames(3);
        Engine.Run(1.1f);
        Assert.Equal("Defeat", Find<Text>("VictoryCanvas/VictoryText").text);
        Engine.Run(7.6f);
        Assert.Equal("Map9", Application.loadedLevelName);
        Engine.Run(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(4, PlayerPrefs.GetInt("Current Level"));
    }

    [Fact]
    public void J25_AHealthAndAnAmmoOrbArePlacedBesideEachNeutralOutpost()
    {
        StartMission(4);
        Engine.Frame();
        // Each outpost position gets a health orb 8.5 units south and a missile orb 8.5 units
        // north, both raised by 0.5.
        foreach (Vector3 outpost in Scenes.OutpostPositions)
        {
            Assert.Contains(Lists.HealthOrbs, o => Vector3.Distance(o.transform.position, outpost + new Vector3(0, 0.5f, -8.5f)) < 0.3f);
            Assert.Contains(Lists.MissileOrbs, o => Vector3.Distance(o.transform.position, outpost + new Vector3(0, 0.5f, 8.5f)) < 0.3f);
        }
        Assert.Equal(3, Lists.HealthOrbs.Count);
    }

    /// <summary>Drives the jeep onto an orb, or away from it.</summary>
    static void Touch(GameObject jeep, GameObject orb)
    {
        // A frame at (0, 0, −60) first makes the next move a fresh arrival. The jeep is then set
        // on the orb's x and z at ground level.
        jeep.transform.position = new Vector3(0, 0, -60);
        Engine.Frame();
        jeep.transform.position = new Vector3(orb.transform.position.x, 0, orb.transform.position.z);
        Engine.Frame();
    }

    [Fact]
    public void J25_HealthAndMissileOrbsApplyOnlyWhenHurtOrShortThenVanishFor60s()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        GameObject red = ParkRedJeep(new Vector3(-60, 0, -60));
        var health = jeep.GetComponent<HealthScript>();
        GameObject healthOrb = Lists.HealthOrbs[0], ammoOrb = Lists.MissileOrbs[0];

        // At full health the orb is left alone. Then 800 damage leaves 950, with 250 taken by the
        // shield, and the orb adds 375, a quarter of 1500, before hiding and leaving HealthOrbs.
        Touch(jeep, healthOrb);
        Assert.True(healthOrb.GetComponent<MeshRenderer>().enabled);
        health.TakeDamage(800);
        Touch(jeep, healthOrb);
        Assert.Equal(950 + 375, health.health);
        Assert.False(healthOrb.GetComponent<MeshRenderer>().enabled);
        Assert.DoesNotContain(healthOrb, Lists.HealthOrbs);

        // With a full missile load the ammo orb stays. After one missile is fired, touching it
        // refills the count to 10.
        Touch(jeep, ammoOrb);
        Assert.True(ammoOrb.GetComponent<MeshRenderer>().enabled);
        Tap("Fire Missiles");
        Touch(jeep, ammoOrb);
        Assert.Equal(10, jeep.GetComponent<BlueJeepScript>().GetMissileCount());
        Assert.False(ammoOrb.GetComponent<MeshRenderer>().enabled);

        // HealthOrbs[0] is now a different orb, since the used one was removed. 1000 damage costs
        // the red jeep 750 of health, and the orb adds back a quarter of its maximum.
        GameObject redOrb = Lists.HealthOrbs[0];
        red.GetComponent<HealthScript>().TakeDamage(1000);
        red.transform.position = redOrb.transform.position;
        Engine.Frame();
        Assert.Equal(Stats.redPlayerHealth - 750 + Stats.redPlayerHealth / 4, red.GetComponent<HealthScript>().health);

        jeep.transform.position = new Vector3(0, 0, -60);
        // After 59.5 seconds the orb's collider is still off. By 60.2 seconds the collider and the
        // ammo orb's renderer are back, and the health orb has rejoined the list.
        Engine.Run(59.5f);
        Assert.False(healthOrb.GetComponent<SphereCollider>().enabled);
        Engine.Run(0.7f);
        Assert.True(healthOrb.GetComponent<SphereCollider>().enabled);
        Assert.True(ammoOrb.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(healthOrb, Lists.HealthOrbs);
    }

    [Fact]
    public void J25_TurboAndSuperOrbsApplyToThePlayerThenComeBackAfter45And120s()
    {
        StartMission(4);
        GameObject jeep = SpawnPlayer();
        RemoveRedJeep();
        var script = jeep.GetComponent<BlueJeepScript>();
        GameObject turbo = GameObject.Find("TurboOrb"), super = GameObject.Find("SuperOrb");
        // With a full meter the turbo orb stays. After one second of turbo, touching it refills
        // the meter to Stats.playerMaxTurbo and hides the orb.
        Touch(jeep, turbo);
        Assert.True(turbo.GetComponent<MeshRenderer>().enabled);
        Input.Hold("Turbo");
        Engine.Run(1);
        Input.Release("Turbo");
        Touch(jeep, turbo);
        Assert.Equal(Stats.playerMaxTurbo, script.GetTurbo());
        Assert.False(turbo.GetComponent<MeshRenderer>().enabled);

        // The super orb hides at once. A second later the super canvas shows, with its slider at
        // 29.
        Touch(jeep, super);
        Assert.False(super.GetComponent<MeshRenderer>().enabled);
        Engine.Run(1);
        Assert.True(Find<Canvas>("SuperCanvas").enabled);
        Assert.Equal(29, Find<Slider>("SuperCanvas/SuperSlider").value, 0);

        // About 45 seconds after pickup the turbo orb is back while the super orb is still hidden.
        // The super orb returns by about 120.7 seconds.
        jeep.transform.position = new Vector3(0, 0, -60);
        Engine.Run(44.2f);
        Assert.True(turbo.GetComponent<MeshRenderer>().enabled);
        Assert.False(super.GetComponent<MeshRenderer>().enabled);
        Engine.Run(75.5f);
        Assert.True(super.GetComponent<MeshRenderer>().enabled);
        Assert.Contains(super, Lists.SuperOrbs);
    }
}
