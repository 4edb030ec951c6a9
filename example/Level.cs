// The level that the Unity editor would hold as scene 0, built in code from plain boxes and
// blank, named sprites, and wired the way the scripts read it. Prefabs are kept inactive.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the level's objects from code. Each prefab is made inactive by Prefab, so
/// FindObjectsOfType skips it and the engine sends it no Start or Update. Only copies made by
/// Instantiate come to life.
/// </summary>
public static class Level
{
    /// <summary>The three dog prefabs, enemy_type 0, 1 and 2.</summary>
    public static GameObject[] dogs;

    /// <summary>Scene 0 is the level; scene 1, the end of the game, holds only what was kept.</summary>
    public static void Build(int scene)
    {
        // Any index but 0 builds nothing at all, not only 1.
        if (scene != 0)
            return;
        GameObject cam = Make("camera", 0, 20, 0);
        cam.tag = "MainCamera";
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        // Placed at y 20 and turned 90 degrees about x, the camera looks straight down. With
        // orthographicSize 10 over 1080 pixels, a world unit is 54 pixels, so screen point (1500,
        // 540) is world x 10, z 0, which is the east wall.
        Camera camera = Add<Camera>(cam, ("orthographicSize", 10f));
        GameObject floor = Make("floor", 0, -0.5f, 0);
        // The floor is 40 by 24 and one unit thick at y -0.5, so its top is at y 0.
        Box(floor, 40, 1, 24, false);
        // The four walls are 4 high and enclose x from -10 to 10 and z from -6 to 6. They are
        // solid boxes, not triggers.
        foreach (var (x, z, w, d) in new[] { (0f, 6f, 20f, 0.5f), (0, -6, 20, 0.5f), (-10, 0, 0.5f, 12), (10, 0, 0.5f, 12) })
            Box(Make("wall", x, 0, z), w, 4, d, false).gameObject.tag = "wall";

        GameObject keeper = Make("score", 0, 0, 0);
        // The Text argument is evaluated first, so it is already on the object when KeeperOfScore
        // is added and its scoreText field is set.
        Add<KeeperOfScore>(keeper, ("scoreText", Add<Text>(keeper)));
        GameObject[] entrances = { Make("front door", -9, 0, 4), Make("back door", 9, 0, -4) };
        GameObject[] rooms = { Room("kitchen", -5, 2), Room("bedroom", 5, 2), Room("bathroom", 0, -3) };
        GameObject manager = Make("game manager", 0, 0, 0);
        // The slider's value and the script's lives field both start at 3, and Program prints the
        // slider's value as the lives.
        Slider lives = Add<Slider>(Make("lives", 0, 0, 0), ("value", 3f));
        Add<GameManagerScript>(manager, ("mainWaypoints", rooms), ("entrancesWaypoints", entrances), ("lives", 3), ("HPSlider", lives));
        Add<ScenesLoader>(manager);
        // The exit at x 14 lies outside the east wall at x 10, just as the spawn point at x -14
        // lies outside the west wall.
        Make("exit", 14, 0, -4).tag = "Exit";

        // The canvas gets a RectTransform as its transform because Prefab passes it to the
        // GameObject constructor, which puts a Transform subtype first.
        Canvas canvas = Add<Canvas>(Prefab("canvas", typeof(RectTransform)), ("worldCamera", camera));
        canvas.transform.localPosition = new Vector3(0, 2, 0);
        canvas.transform.eulerAngles = new Vector3(90, 0, 0);
        Slider bar = Add<Slider>(Prefab("hp bar"), ("value", 100f));
        bar.transform.localPosition = new Vector3(0, 1, 0);
        // fill must be made before status. Program reads the status icon as the bar's child 1 and
        // then that child's child 0.
        Make("fill", 0, 0, 0, bar.transform);
        Add<Image>(Make("status icon", 0, 0, 0, Make("status", 0, 0, 0, bar.transform).transform));
        Sprite[] status = Sprites("clear", "poisoned", "slowed", "poisoned and slowed");
        dogs = Enumerable.Range(0, 3).Select(type =>
        {
            GameObject dog = Prefab("dog " + type);
            dog.tag = "Dog";
            // Each dog is a 1 by 4 by 1 trigger box, so its overlaps raise OnTriggerEnter.
            Box(dog, 1, 4, 1, true);
            Add<NavMeshAgent>(dog);
            Add<EnemyScript>(dog, ("roomsCount", 2), ("targetDistance", 0.3f), ("walkSpeed", 4f), ("runSpeed", 6f), ("admirationPerSec", 50f));
            // scoreWorth is 10, 20 and 30 for types 0, 1 and 2.
            Add<Enemy_Health>(dog, ("enemy_type", type), ("scoreWorth", 10 * (type + 1)), ("world_canvas_prefab", canvas), ("HPBarPrefab", bar), ("circleSprites", status));
            // destination must stay the dog's first child, because Program reads its sprite
            // through GetChild(0).
            GameObject icon = Make("destination", 0, 3, 0, dog.transform);
            Add<SpriteRenderer>(icon);
            Add<DestinationsBarScript>(icon);
            return dog;
        }).ToArray();
        Add<WaveConfig>(Make("waves", 0, 0, 0), ("enemySpawnPoint", Make("spawn point", -14, 0, 4)), ("enemyTypes", dogs), ("timeBetweenSpawns", 8f));

        GameObject player = Make("player", 0, 0, 0);
        player.tag = "Player";
        Box(player, 1, 2, 1, false);
        Add<NavMeshAgent>(player, ("speed", 5f));
        Add<Animator>(player);
        Add<PlayerMove>(player, ("moveSpeed", 5f), ("maxSpeed", 5f));

        GameObject sock = Prefab("sock");
        GameObject gas = Make("gas", 0, 0, 0, sock.transform);
        gas.tag = "gas";
        Box(gas, 3, 3, 3, true);
        Add<sock_script>(sock, ("gas_cloud", gas));
        GameObject explosion = Prefab("explosion");
        explosion.tag = "explosion";
        Box(explosion, 1, 1, 1, true);
        Add<MeshRenderer>(explosion);
        Add<explosion_script>(explosion);
        GameObject litterbox = Prefab("litter box");
        Box(litterbox, 1, 1, 1, true);
        Add<litterbox_script>(litterbox, ("explosion", explosion), ("explosion_slider", Add<Slider>(Make("fuse", 0, 1, 0, litterbox.transform))));
        GameObject teeth = Prefab("teeth");
        teeth.tag = "teeth";
        Box(teeth, 1, 4, 1, true);
        Add<teeth_script>(teeth, ("aiming_arrow", Prefab("arrow")));
        GameObject beam = Prefab("beam");
        GameObject jet = Make("jet", 0, 2, 0, beam.transform);
        jet.tag = "water";
        Box(jet, 1.5f, 1.5f, 1.5f, true);
        GameObject gun = Prefab("water gun");
        Add<water_gun_script>(gun, ("water_beam_prefab", beam));

        GameObject resources = Make("resources", 0, 0, 0);
        // wep_objects, kinds, the icons and the refills' wepp_id all follow one order, so index i
        // names the same weapon in each. Reorder them together.
        Add<ResourceKeeperScript>(resources, ("wep_objects", new[] { sock, litterbox, teeth, gun }),
            ("selector_indicator", Make("selector", 0, 0, 0)), ("floor_plane", floor), ("player_GO", player));
        string[] kinds = { "sock", "litter box", "teeth", "water" };
        GameObject[] icons = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject icon = Prefab(kinds[i] + " icon");
            // The icons step down 60 apart from y 480, giving 480, 420, 360 and 300, all at x
            // -900.
            icon.transform.localPosition = new Vector3(-900, 480 - 60 * i, 0);
            // Each call to Sprites makes new Sprite objects, so this sprite shares its name with
            // other sprites of that name but is not the same object.
            Add<Image>(icon, ("sprite", Sprites(kinds[i])[0]));
            return icon;
        }).ToArray();
        Add<UI_scirpt>(Make("ui", 0, 0, 0), ("resourse_manager", resources), ("icons", icons), ("water_slider", Add<Slider>(Make("water", 0, 0, 0))));
        // The refills are trigger boxes at x -8, -6, -4 and -2 along z -5.
        for (int i = 0; i < 4; i++)
            Add<ammo_refill>(Box(Make(kinds[i] + " refill", -8 + 2 * i, 0, -5), 1, 1, 1, true).gameObject, ("wepp_id", i), ("res_manager", resources));
    }

    /// <summary>
    /// Kitchen at (-5, 2) gets walking points at (-6, 1) and (-4, 3) and then its icon, in that
    /// child order.
    /// </summary>
    static GameObject Room(string name, float x, float z)
    {
        GameObject room = Make(name, x, 0, z);
        Make("walking point", x - 1, 0, z - 1, room.transform);
        Make("walking point", x + 1, 0, z + 1, room.transform);
        Add<SpriteRenderer>(Make(name + " icon", x, 0, z, room.transform), ("sprite", Sprites(name)[0]));
        return room;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(n => new Sprite { name = n }).ToArray();

    /// <summary>
    /// x, y and z are world coordinates, set after parenting. For example, fill, made at (0, 0, 0)
    /// under the bar at (0, 1, 0), gets the local position (0, -1, 0).
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// components lets a Transform subtype such as RectTransform take the place of the plain
    /// Transform.
    /// </summary>
    static GameObject Prefab(string name, params System.Type[] components)
    {
        var go = new GameObject(name, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Returns the collider, not the object, so callers reach the object through .gameObject.
    /// </summary>
    static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger) =>
        Add<BoxCollider>(go, ("size", new Vector3(x, y, z)), ("isTrigger", trigger));

    /// <summary>Adds a component with the values that the editor's inspector would hold.</summary>
    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        // GetField gives null for a misspelt name or for a private field declared on a base class
        // of T, and SetValue then throws NullReferenceException and halts Build. Fields are set
        // right after AddComponent, and no Awake runs before the first frame, so scripts start
        // with these values.
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }
}
