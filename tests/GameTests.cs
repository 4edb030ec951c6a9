/*
 * Drives the game's level frame by frame through Engine.Frame, passing a fixed time step, a mouse
 * screen point and the keys held, then checks positions, health, inventory and UI values. xUnit
 * builds a new GameTests for each test, so the constructor reseeds Random and rebuilds the level
 * every time, and the step and mouse fields start fresh. Helpers place dogs and items, move the
 * player and switch waves off before a test sets up its own case. At the default step, 60 frames
 * make one second of game time, which is how the frame counts below turn into seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's level through the stand-in's frames and input.</summary>
public class GameTests
{
    /// <summary>
    /// Screen point reported as the mouse on every frame; Aim replaces it with the projection of a
    /// ground point.
    /// </summary>
    Vector3 mouse = new Vector3(960, 540, 0);
    /// <summary>
    /// Seconds per frame, so Run(60) advances one second; tests that set it to 1/30 check that
    /// rates are per second, not per frame.
    /// </summary>
    float step = 1 / 60f;

    public GameTests()
    {
        // A fixed seed makes the dogs' random choices repeat from run to run.
        Random.InitState(1);
        Engine.Begin(Level.Build);
    }

    /// <summary>
    /// Every frame in the batch gets the same mouse point and the same held keys; calling it with
    /// no keys gives frames with nothing held, which tests use to end a press before the next one.
    /// </summary>
    void Run(int frames, params KeyCode[] held)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(step, mouse, held);
    }

    /// <summary>
    /// Projects the ground point (y = 0) through the main camera, so later frames report the mouse
    /// as over that point.
    /// </summary>
    void Aim(float x, float z) => mouse = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));

    static T Find<T>() => Object.FindObjectOfType<T>();

    static ResourceKeeperScript Resources => Find<ResourceKeeperScript>();

    /// <summary>
    /// Deactivates the object carrying WaveConfig, so the only dogs present are the ones the test
    /// places.
    /// </summary>
    static void NoWaves() => Find<WaveConfig>().gameObject.SetActive(false);

    static void PlayerAt(float x, float z) => Find<PlayerMove>().transform.position = new Vector3(x, 0, z);

    /// <summary>
    /// Positions count as equal within 0.01 units.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

    /// <summary>Drops a dog of the type; with no walk speed it stays where it is put.</summary>
    static Enemy_Health Dog(int type, float x, float z, float walkSpeed = 0)
    {
        GameObject dog = Object.Instantiate(Level.dogs[type], new Vector3(x, 0, z), Quaternion.identity);
        // With the default walk speed of 0 the dog stays where it is put, so damage and status
        // checks are not moved by pathing.
        dog.GetComponent<EnemyScript>().walkSpeed = walkSpeed;
        return dog.GetComponent<Enemy_Health>();
    }

    /// <summary>A copy of one of the level's prefabs at the point.</summary>
    static GameObject Put(GameObject prefab, Vector3 at) => Object.Instantiate(prefab, at, Quaternion.identity);

    [Fact]
    public void J1_WavesSpawnADogAtTheSpawnPointAtOnceThenEveryEightSeconds()
    {
        // One frame is enough for the first dog to appear, parented under the spawn point.
        Run(1);
        Assert.Equal("spawn point", Find<EnemyScript>().transform.parent.gameObject.name);
        // After 479 frames in all (about 7.98 s) there is still only one dog; four more frames
        // (about 8.05 s) bring the second.
        Run(478);
        Assert.Single(Object.FindObjectsOfType<EnemyScript>());
        Run(4);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyScript>().Length);
    }

    [Fact]
    public void J2_ADogVisitsTwoRoomsShowingTheirIconsAndLeavesThroughTheExitCostingALife()
    {
        Run(1);
        EnemyScript dog = Find<EnemyScript>();
        SpriteRenderer icon = dog.transform.GetChild(0).GetComponent<SpriteRenderer>();
        // Starts with null so the first icon shown counts as a change; the expected list is null,
        // room, room, null.
        var shown = new List<string> { null };
        var trail = new List<Vector3> { dog.transform.position };
        // Runs at most 3600 frames (60 s) and stops once the dog is gone.
        for (int i = 0; i < 3600 && Object.FindObjectsOfType<EnemyScript>().Contains(dog); i++)
        {
            Run(1);
            trail.Add(dog.transform.position);
            if (icon.sprite?.name != shown.Last())
                shown.Add(icon.sprite?.name);
        }
        Assert.Equal(4, shown.Count);
        Assert.Null(shown[3]);
        Assert.NotEqual(shown[1], shown[2]);
        Assert.All(shown.Skip(1).Take(2), room => Assert.Contains(room, new[] { "kitchen", "bedroom", "bathroom" }));
        foreach (string room in shown.Skip(1).Take(2))
        {
            // The room is found by the renderer showing its sprite; that renderer's parent holds
            // the room's walk points as its first two children, and the trail must pass within 0.3
            // of both.
            Transform walk = Object.FindObjectsOfType<SpriteRenderer>().First(r => r.sprite?.name == room).transform.parent;
            Assert.All(new[] { walk.GetChild(0), walk.GetChild(1) }, point => Assert.Contains(trail, p => Vector3.Distance(p, point.position) < 0.3f));
        }
        // trail[^2] is the last position recorded before the frame on which the dog disappeared,
        // and it must lie within 0.5 of the exit.
        Assert.True(Vector3.Distance(new Vector3(14, 0, -4), trail[^2]) < 0.5f);
        // The slider drops from 3 to 2, matching J3, where two lost lives leave 1 and a third ends
        // the scene.
        Assert.Equal(2, Find<GameManagerScript>().HPSlider.value);
    }

    [Fact]
    public void J3_EachLostLifeLowersTheSliderAndTheLastLoadsTheNextSceneKeepingTheScore()
    {
        Run(1);
        GameManagerScript manager = Find<GameManagerScript>();
        manager.AddScore(10);
        manager.ReduceLives();
        manager.ReduceLives();
        // The slider and the scene are checked only after a frame has run following the calls.
        Run(1);
        Assert.Equal(1, manager.HPSlider.value);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        manager.ReduceLives();
        Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Find<GameManagerScript>());
        // The score added in scene 0 must still read 10 in scene 1, after the manager itself is
        // gone.
        Assert.Equal("Score: 10", Find<KeeperOfScore>().scoreText.text);
    }

    [Fact]
    public void J4_AKilledDogGoesAndAddsItsScoreAndASecondKeeperOfScoreDestroysItself()
    {
        NoWaves();
        Enemy_Health dog = Dog(1, 0, 3);
        Run(1);
        // 100 damage is enough to kill a type 1 dog, whose health starts at 100 (see J10), and its
        // death is worth 20 points.
        dog.HitEnemy(100);
        Run(1);
        Assert.Empty(Object.FindObjectsOfType<Enemy_Health>());
        KeeperOfScore keeper = Find<KeeperOfScore>();
        Assert.Equal("Score: 20", keeper.scoreText.text);
        Object.Instantiate(keeper.gameObject);
        Run(1);
        // The copy is removed after one frame and the original keeper is the one that stays.
        Assert.Equal(new[] { keeper }, Object.FindObjectsOfType<KeeperOfScore>());
    }

    [Fact]
    public void J5_EachDogHasItsOwnBarOnItsScreenPositionShowingHealthAndStatus()
    {
        NoWaves();
        // Both dogs walk at speed 4, so the bars are checked against moving dogs.
        Enemy_Health a = Dog(0, 0, 3, 4), b = Dog(1, 4, -2, 4);
        a.poison_end_time = 0.5f;
        a.slow_end_time = 1;
        Run(30);
        Assert.NotSame(a.HPbarObj, b.HPbarObj);
        foreach (Enemy_Health dog in new[] { a, b })
        {
            Vector3 bar = Camera.main.WorldToScreenPoint(dog.HPbarObj.transform.position), at = Camera.main.WorldToScreenPoint(dog.transform.position);
            // Only the screen x and y must match; depth is left out of the comparison.
            Assert.Equal((at.x, at.y), (bar.x, bar.y));
        }
        a.HitEnemy(30);
        Assert.Equal(70, a.HPbarObj.value);
        Image status = a.HPbarObj.transform.GetChild(1).GetChild(0).GetComponent<Image>();
        a.ApplyPoison();
        // Expected status sprites: index 1 once poisoned, 3 once slowed as well, 2 once the poison
        // has worn off and 0 once both have.
        Assert.Same(a.circleSprites[1], status.sprite);
        a.ApplySlow();
        Assert.Same(a.circleSprites[3], status.sprite);
        Run(31);
        Assert.Same(a.circleSprites[2], status.sprite);
        Run(31);
        Assert.Same(a.circleSprites[0], status.sprite);
    }

    [Fact]
    public void J6_KeysMoveAndTurnThePlayerAndTheRightButtonWalksItToTheClickedPoint()
    {
        Transform player = Find<PlayerMove>().transform;
        Animator animator = player.GetComponent<Animator>();
        Run(30, KeyCode.D);
        // 30 frames of D move the player 2.5 units along +x, that is 5 units per second, and leave
        // it facing 270.
        Near(new Vector3(2.5f, 0, 0), player.position);
        Assert.Equal(270, player.eulerAngles.y, 1);
        Assert.True(animator.GetBool("mo"));
        Run(1, KeyCode.W);
        Assert.Equal(180, player.eulerAngles.y, 1);
        Run(1);
        Assert.False(animator.GetBool("mo"));
        Aim(-3, 2);
        // One frame with the right button held sets the target; the next 120 frames (2 s) carry
        // the player there with nothing held.
        Run(1, KeyCode.Mouse1);
        Run(120);
        Near(new Vector3(-3, 0, 2), player.position);
    }

    [Fact]
    public void J7_Fire1PlacesTheSelectedItemOnThePlayersCellAndJumpSelectsTheNext()
    {
        NoWaves();
        PlayerAt(2.4f, -1.6f);
        Aim(3.3f, 1.8f);
        Run(1, KeyCode.Mouse0);
        Near(new Vector3(3, 0.5f, 2), Resources.selector_indicator.transform.position);
        // The player at (2.4, -1.6) puts the litter box on cell (2, -2), while the indicator
        // follows the aimed point (3.3, 1.8) to cell (3, 2).
        Near(new Vector3(2, 1, -2), Find<litterbox_script>().transform.position);
        // The selected slot 1 drops from 5 to 4.
        Assert.Equal(new[] { 5, 4, 5, 1000 }, Resources.inventory);
        Run(1, KeyCode.Space);
        Assert.Equal(2, Resources.selected_weapon);
    }

    [Fact]
    public void SelectionSkipsEmptySlotsStopsOnTheNextWhenAllAreEmptyAndAnEmptySlotPlacesNothing()
    {
        NoWaves();
        Run(1);
        ResourceKeeperScript resources = Resources;
        resources.inventory[2] = 0;
        Run(1, KeyCode.Space);
        // Starting from slot 1 with slot 2 empty, Space moves on to slot 3.
        Assert.Equal(3, resources.selected_weapon);
        resources.inventory = new int[4];
        Run(1);
        Run(1, KeyCode.Space);
        // With every slot empty, Space from slot 3 wraps to slot 0 and stays there.
        Assert.Equal(0, resources.selected_weapon);
        Run(1, KeyCode.Mouse0);
        // An empty slot 0 places no sock.
        Assert.Null(Find<sock_script>());
        resources.inventory[1] = 1;
        resources.inventory[3] = 5;
        resources.selected_weapon = 1;
        Run(1);
        Run(1, KeyCode.Mouse0);
        // Placing the last item in slot 1 empties it and selection moves on to slot 3, the next
        // slot with items.
        Assert.Equal(3, resources.selected_weapon);
    }

    [Fact]
    public void J8_TheUiShowsAnIconPerItemTheWaterAndTheSelectedItem()
    {
        Run(1);
        Resources.inventory[0] = 3;
        Run(1);
        UI_scirpt ui = Find<UI_scirpt>();
        float[] socks = Object.FindObjectsOfType<Image>().Where(i => i.gameObject.name == "sock icon").Select(i => i.transform.position.x).OrderBy(x => x).ToArray();
        // Three socks give three icons 48 units apart, starting at x = -900.
        Assert.Equal(new[] { -900f, -852f, -804f }, socks);
        // Reads the private ui_imgs field by reflection; its first list must hold one object per
        // sock.
        Assert.Equal(3, ((List<GameObject>[])typeof(UI_scirpt).GetField("ui_imgs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui))[0].Count);
        Assert.Equal(1000, ui.water_slider.value);
        Assert.Equal("litter box icon", ui.selected_wep_indicator.name);
        Near(new Vector3(-900, -480, 0), ui.selected_wep_indicator.transform.localPosition);
    }

    [Fact]
    public void J9_TouchingARefillResetsThatSlotRatherThanAddingToIt()
    {
        NoWaves();
        Run(1);
        Resources.inventory[1] = 2;
        Resources.inventory[2] = 9;
        PlayerAt(-6, -5);
        Run(1);
        PlayerAt(-4, -5);
        Run(1);
        // The two refills are touched in turn; slot 1 goes from 2 to 5 and slot 2 from 9 down to
        // 5, so a refill sets the count to 5 rather than adding to it.
        Assert.Equal(new[] { 5, 5, 5, 1000 }, Resources.inventory);
    }

    [Fact]
    public void J10_ASocksGasPoisonsADogUntilThePoisonEndsAndTheSockGoesAfterThreeSeconds()
    {
        NoWaves();
        Enemy_Health dog = Dog(1, 2, 2);
        dog.poison_end_time = 4;
        PlayerAt(2, 2);
        Resources.selected_weapon = 0;
        Run(1, KeyCode.Mouse0);
        Run(59);
        Assert.True(dog.is_poisoned);
        // 60 frames after placing, health is 100 - 0.3 × 59 = 82.3, about 0.3 per frame, which is
        // 18 per second.
        Assert.Equal(100 - 0.3f * 59, dog.health, 2);
        Run(125);
        // By frame 185 (about 3.08 s) the sock is gone.
        Assert.Null(Find<sock_script>());
        Run(60);
        // By frame 245 (about 4.08 s) the poison, set to end at 4, is over, and health stays
        // unchanged for the next 10 frames.
        Assert.False(dog.is_poisoned);
        float health = dog.health;
        Run(10);
        Assert.Equal(health, dog.health);
        step = 1 / 30f;
        dog.ApplyPoison();
        Run(30);
        // At 1/30 s per frame, 30 frames are one second and still cost 18 health, so the poison
        // damage is per second.
        Assert.Equal(health - 18, dog.health, 2);
    }

    [Fact]
    public void TypeBonusesDoublePoisonForType0ExplosionsForType1AndTeethForType2()
    {
        NoWaves();
        // Types 0, 1 and 2 stand at x = -6, 0 and 6, far enough apart that each copy hits only its
        // own dog.
        Enemy_Health[] dogs = Enumerable.Range(0, 3).Select(type => Dog(type, -6 + 6 * type, 3)).ToArray();
        Run(1);
        var damage = new List<float>();
        GameObject[] items = Resources.wep_objects;
        // Order: sock, then teeth, then the explosion prefab taken from the litter box, each
        // placed once on every dog.
        foreach (GameObject prefab in new[] { items[0], items[2], items[1].GetComponent<litterbox_script>().explosion })
        {
            float[] before = dogs.Select(d => d.health).ToArray();
            GameObject[] things = dogs.Select(d => Put(prefab, d.transform.position)).ToArray();
            Run(2);
            foreach (Enemy_Health dog in dogs)
                dog.is_poisoned = false;
            foreach (GameObject thing in things)
                Object.Destroy(thing);
            damage.AddRange(dogs.Select((d, i) => System.MathF.Round(before[i] - d.health, 1)));
        }
        // Per prefab, in the order type 0, 1, 2: sock 0.6, 0.3, 0.3; teeth 30, 30, 60; explosion
        // 70, 140, 70, each doubled for one type.
        Assert.Equal(new[] { 0.6f, 0.3f, 0.3f, 30, 30, 60, 70, 140, 70 }, damage);
    }

    [Fact]
    public void J11_ALitterBoxLuresADogForFiveSecondsThenExplodesGrowingFadingAndHurting()
    {
        NoWaves();
        Enemy_Health dog = Dog(0, 3, 2, 4);
        Run(1);
        NavMeshAgent agent = dog.GetComponent<NavMeshAgent>();
        Vector3 way = agent.destination;
        PlayerAt(3, 2);
        Run(1, KeyCode.Mouse0);
        litterbox_script box = Find<litterbox_script>();
        // Once the box is placed, the dog's destination switches from its waypoint to the box.
        Near(box.transform.position, agent.destination);
        Run(90);
        Assert.Equal(50, box.explosion_slider.value, 0);
        explosion_script explosion = null;
        for (int i = 0; i < 100 && explosion == null; i++)
        {
            Run(1);
            explosion = Find<explosion_script>();
        }
        Assert.Null(Find<litterbox_script>());
        Run(10);
        // Ten frames after it appears, the explosion is about 7 wide and its green channel is
        // about 0.46.
        Assert.Equal(7, explosion.transform.localScale.x, 1);
        Color colour = explosion.GetComponent<MeshRenderer>().material.color;
        Assert.Equal(0.46f, colour.g, 2);
        Run(10);
        Assert.Null(Find<explosion_script>());
        // A type 0 dog takes 70 from the explosion, as in the type bonus test, leaving 30.
        Assert.Equal(30, dog.health, 0);
        Near(box.transform.position, agent.destination);
        Run(120);
        // The destination stays on the box right after the blast and is back on the earlier
        // waypoint 120 frames (2 s) later.
        Near(way, agent.destination);
    }

    [Fact]
    public void J12_TeethAimWhileHeldThenSlideOnTheGridBounceOffWallsAndVanish()
    {
        NoWaves();
        Enemy_Health dog = Dog(0, 8, 0);
        PlayerAt(6, 0);
        Resources.selected_weapon = 2;
        Aim(7, 3);
        Run(10, KeyCode.Mouse0);
        Transform teeth = Find<teeth_script>().transform;
        Transform arrow = Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name == "arrow");
        // Aiming from (6, 0) at (7, 3) is a direction of (1, 3), so the teeth face atan2(1, 3) ≈
        // 18.4 degrees.
        Assert.Equal(18.4f, teeth.eulerAngles.y, 1);
        Assert.Equal(0, arrow.eulerAngles.y, 1);
        Aim(9, 1);
        Run(1);
        // Released with the mouse over (9, 1), mostly along +x from the player, the teeth face 90.
        Assert.Equal(90, teeth.eulerAngles.y, 1);
        Run(60);
        // The teeth cost the type 0 dog 30, matching the type bonus test.
        Assert.Equal(70, dog.health);
        Run(60);
        // Facing 270 means the teeth turned back along x.
        Assert.Equal(270, teeth.eulerAngles.y, 1);
        Run(185);
        Assert.Null(Find<teeth_script>());
        step = 1 / 30f;
        Run(1, KeyCode.Mouse0);
        Run(31);
        // At 1/30 s, 31 frames after one press the new teeth stand at (7.8, 1, 0).
        Near(new Vector3(7.8f, 1, 0), Find<teeth_script>().transform.position);
    }

    [Fact]
    public void J13_TheWaterGunFollowsThePlayerAimsUsesWaterSlowsDogsAndEndsOnReleaseOrNoWater()
    {
        NoWaves();
        Enemy_Health dog = Dog(1, 2, 0);
        Resources.selected_weapon = 3;
        Aim(5, 0);
        Run(10, KeyCode.Mouse0);
        water_gun_script gun = Find<water_gun_script>();
        // Aiming at (5, 0) from the player at the origin points the gun's first child along +x,
        // yaw 90.
        Assert.Equal(90, gun.transform.GetChild(0).eulerAngles.y, 1);
        Assert.True(dog.is_slowed);
        // Ten held frames use 10 water, one per frame, and the slider shows the same 990.
        Assert.Equal(990, Resources.inventory[3]);
        Assert.Equal(990, Find<UI_scirpt>().water_slider.value);
        PlayerAt(0, -2);
        Run(1, KeyCode.Mouse0);
        Near(new Vector3(0, 0, -2), gun.transform.position);
        Run(1);
        Assert.Null(Find<water_gun_script>());
        Run(1, KeyCode.Mouse0);
        Resources.inventory[3] = 2;
        Run(3, KeyCode.Mouse0);
        // Three held frames with only 2 water left are enough for the gun to be gone.
        Assert.Null(Find<water_gun_script>());
    }

    [Fact]
    public void TwoSlowsMultiplyTheSpeedAndWalkSpeedReturnsWhenTheSlowEnds()
    {
        NoWaves();
        Enemy_Health dog = Dog(0, 0, 3, 4);
        dog.slow_end_time = 1;
        Run(1);
        NavMeshAgent agent = dog.GetComponent<NavMeshAgent>();
        GameObject beam = Resources.wep_objects[3].GetComponent<water_gun_script>().water_beam_prefab;
        // The first beam is destroyed straight away, yet the dog is expected to be slowed by it,
        // since the speed below holds two factors.
        Object.Destroy(Put(beam, dog.transform.position - new Vector3(0, 2, 0)));
        Run(2);
        Put(beam, dog.transform.position - new Vector3(0, 2, 0));
        Run(1);
        // Two slows multiply: 4 × 0.4 × 0.4 = 0.64.
        Assert.Equal(4 * 0.4f * 0.4f, agent.speed, 3);
        Run(60);
        Assert.False(dog.is_slowed);
        // After the 60 frames the dog is no longer slowed and its walk speed of 4 is back.
        Assert.Equal(4, agent.speed);
    }

    [Fact]
    public void RandomWaypointsAreAnEntranceRoomsNeverTwiceInARowAndAnotherEntrance()
    {
        GameManagerScript manager = Find<GameManagerScript>();
        for (int seed = 0; seed < 20; seed++)
        {
            Random.InitState(seed);
            GameObject[] route = manager.GetRandomWaypoints(4);
            // Asking for 4 gives 6 points: a door, four points that are not doors, then a door.
            Assert.Equal(6, route.Length);
            Assert.EndsWith("door", route[0].name);
            Assert.EndsWith("door", route[5].name);
            for (int i = 1; i < 5; i++)
            {
                Assert.DoesNotContain("door", route[i].name);
                // No point repeats the one just before it.
                Assert.NotSame(route[i - 1], route[i]);
            }
        }
    }
}
