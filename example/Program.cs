// Plays the engine's part: builds the level, runs a frame of 1/60 s for each line of typed input
// and prints what the screen would show. A line names what is held down during its frame (W, A, S,
// D, Fire1, Jump, Mouse1) and may give the mouse as x,y in screen pixels; "*N" at its end repeats it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Makes float.Parse read typed numbers, and the output print them, with a dot whatever the
// machine's locale.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 1);
Engine.Begin(Level.Build);
// The mouse starts at the screen centre, which is world x 0, z 0 under the camera, and keeps its
// last typed place across lines.
Vector3 mouse = new Vector3(960, 540, 0);
int frames = 0;
for (string line; (line = System.Console.ReadLine()) != null;)
{
    // "W D 1500,540*30" splits into the keys-and-mouse part and a count of 30 frames. Without a
    // star a line runs one frame, and an empty line runs one frame with nothing held.
    string[] parts = line.Split('*');
    var held = new List<KeyCode>();
    foreach (string word in parts[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        if (word.Contains(','))
            mouse = new Vector3(float.Parse(word.Split(',')[0]), float.Parse(word.Split(',')[1]), 0);
        else
            held.Add(word == "Fire1" ? KeyCode.Mouse0 : word == "Jump" ? KeyCode.Space : System.Enum.Parse<KeyCode>(word));
    for (int i = parts.Length > 1 ? int.Parse(parts[1]) : 1; i > 0; i--)
    {
        // The scene is read before the frame so that a change of scene inside it is caught below.
        int scene = SceneManager.GetActiveScene().buildIndex;
        Engine.Frame(1 / 60f, mouse, held.ToArray());
        // frames counts across lines, so the state is printed every 60 frames, which is one
        // simulated second, and after any frame that changed the scene.
        if (++frames % 60 == 0 || scene != SceneManager.GetActiveScene().buildIndex)
            Show();
    }
}
Show();

static void Show()
{
    GameManagerScript manager = Object.FindObjectOfType<GameManagerScript>();
    // When no manager or score keeper is active, ?. leaves their parts of the line blank.
    System.Console.WriteLine($"== {Time.time:F2} s, scene {SceneManager.GetActiveScene().buildIndex}, lives {manager?.HPSlider.value}, {Object.FindObjectOfType<KeeperOfScore>()?.scoreText.text}");
    ResourceKeeperScript resources = Object.FindObjectOfType<ResourceKeeperScript>();
    UI_scirpt ui = Object.FindObjectOfType<UI_scirpt>();
    // Assumes a UI_scirpt exists whenever a ResourceKeeperScript does, since ui is used without a
    // check.
    if (resources != null)
    {
        // For the first three icons only, counts the active Images whose object has that icon's
        // name, leaving out the selected-weapon indicator.
        var icons = Enumerable.Range(0, 3).Select(i => Object.FindObjectsOfType<Image>().Count(m => m.gameObject.name == ui.icons[i].name && m.gameObject != ui.selected_wep_indicator));
        System.Console.WriteLine($"slots {string.Join("/", resources.inventory)}, selected {resources.selected_weapon}; icons {string.Join("/", icons)}, water {ui.water_slider.value}, "
            + $"selected icon {ui.selected_wep_indicator.name} at {ui.selected_wep_indicator.transform.localPosition}; selector {resources.selector_indicator.transform.position}");
    }
    foreach (PlayerMove player in Object.FindObjectsOfType<PlayerMove>())
        System.Console.WriteLine($"player at {player.transform.position} facing {player.transform.eulerAngles.y:F0}, mo {player.GetComponent<Animator>().GetBool("mo")}");
    foreach (Enemy_Health dog in Object.FindObjectsOfType<Enemy_Health>())
        System.Console.WriteLine($"dog type {dog.enemy_type} at {dog.transform.position}, health {dog.health:F1}, status {dog.HPbarObj.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite?.name ?? "-"}, "
            + $"heading for {dog.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite?.name ?? "-"}, bar at {dog.HPbarObj.transform.position}");
    foreach (sock_script sock in Object.FindObjectsOfType<sock_script>())
        System.Console.WriteLine($"sock at {sock.transform.position}");
    foreach (litterbox_script box in Object.FindObjectsOfType<litterbox_script>())
        System.Console.WriteLine($"litter box at {box.transform.position}, fuse {box.explosion_slider.value:F0}");
    foreach (explosion_script boom in Object.FindObjectsOfType<explosion_script>())
        System.Console.WriteLine($"explosion at {boom.transform.position}, scale {boom.transform.localScale.x:F1}, colour {boom.GetComponent<MeshRenderer>().material.color}");
    foreach (teeth_script teeth in Object.FindObjectsOfType<teeth_script>())
        System.Console.WriteLine($"teeth at {teeth.transform.position} facing {teeth.transform.eulerAngles.y:F0}");
    foreach (water_gun_script gun in Object.FindObjectsOfType<water_gun_script>())
        System.Console.WriteLine($"water gun at {gun.transform.position}, beam facing {gun.transform.GetChild(0).eulerAngles.y:F0}");
}
