// The host's part of the engine: builds the scenes of the build settings, feeds typed commands to the
// UnityEngine stand-in's frames and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Scenes that Engine.Load accepts; Boot loads the first entry. A scene a script asks for that
    /// is not listed here is only logged, and the current scene stays.
    /// </summary>
    private static readonly string[] buildSettings =
        { "Main_Menu", "Help_Screen 1", "Help_Screen", "SampleScene", "Pause_Screen", "Lose_Screen" };

    // Each menu holds one object carrying its button scripts.
    private static readonly Dictionary<string, Type[]> menus = new Dictionary<string, Type[]>
    {
        ["Main_Menu"] = new[] { typeof(GameManager), typeof(Start_Game) },
        ["Help_Screen 1"] = new[] { typeof(Control_button), typeof(Help_Button) },
        ["Help_Screen"] = new[] { typeof(Control_button), typeof(BacktoBed) },
        ["Pause_Screen"] = new[] { typeof(Control_button), typeof(BacktoBed), typeof(Quit_pause) },
        ["Lose_Screen"] = new[] { typeof(BacktoBed), typeof(Quit_pause) },
    };

    private const string Usage = "usage: click Class.Method | KEY[+KEY...] [frames] (UpArrow, DownArrow, LeftArrow, RightArrow, Escape) | wait N\n";

    /// <summary>
    /// Runs one command per input line until input ends or Application.Quit sets Engine.quitting.
    /// The command that quits still gets its screen printed before the loop checks the flag.
    /// </summary>
    public static void Main()
    {
        Console.Write(Start());
        string line;
        while (!Engine.quitting && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    /// <summary>
    /// Boot clears everything in play and calls Build for the first scene, so each call starts the
    /// program over. The screen is taken before any frame runs.
    /// </summary>
    public static string Start()
    {
        Engine.Boot(buildSettings, Build);
        return Screen();
    }

    public static string Command(string line)
    {
        // Empty entries are dropped, so extra spaces don't count and an empty line ends in the
        // usage text.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        if (words.Length == 2 && words[0] == "click")
        {
            // If no handler has this name, or its script is on no object in play, the tuple found
            // has a null Target.
            var handler = Buttons().FirstOrDefault(b => b.Name == words[1]);
            if (handler.Target == null)
            {
                return "no button " + words[1] + " here\n" + Screen();
            }
            handler.Method.Invoke(handler.Target, null);
            // One empty frame follows the click, so a LoadScene the handler asked for, which the
            // engine applies at the end of a frame, already shows on the returned screen:
            // Start_Game.PlayGame returns the Help_Screen 1 screen.
            Engine.Hold(new KeyCode[0], 1);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames))
        {
            // A count of zero or less runs no frame and only reprints the screen. A count that
            // does not parse falls to the key test, where "wait" is no key name.
            Engine.Hold(new KeyCode[0], frames);
        }
        else if (words.Length >= 1 && words.Length <= 2 && words[0].Split('+').All(k => Enum.GetNames<KeyCode>().Contains(k))
            && (words.Length == 1 || int.TryParse(words[1], out frames)))
        {
            // Key names must match KeyCode exactly. "UpArrow+LeftArrow 10" holds both keys for 10
            // frames, and GetKeyDown sees them only in the first; with no count, frames stays 1.
            Engine.Hold(words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray(), frames);
        }
        else
        {
            return Usage;
        }
        return Screen();
    }

    // The public handlers of the current menu's button scripts, on the objects in play.
    private static IEnumerable<(string Name, Component Target, MethodInfo Method)> Buttons() =>
        menus.GetValueOrDefault(Engine.sceneName, new Type[0]).SelectMany(type =>
            type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(method => (
                type.Name + "." + method.Name,
                Engine.scene.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null),
                method)));

    private static string Screen()
    {
        var screen = "scene: " + Engine.sceneName + (Engine.quitting ? " (quit)" : "") + "\n";
        var player = GameObject.Find("Player");
        // With no object named Player in play the scene counts as a menu, and only buttons whose
        // script sits on an object are listed.
        if (player == null)
        {
            return screen + "buttons: " + string.Join(", ", Buttons().Where(b => b.Target != null).Select(b => b.Name)) + "\n";
        }
        var hud = GameObject.Find("HUDManager").GetComponent<HUDManager>();
        var bar = GameObject.Find("Bar").transform;
        screen += "score " + hud.scoreText.text + " | " + hud.passengerCountText.text + " | message \"" + hud.messageText.text + "\"\n"
            + "health " + hud.healthBar.sprite?.name + " | bar scale " + bar.localScale.x + " at x " + bar.localPosition.x + "\n"
            + "boat " + At(player) + " heading " + player.GetComponent<Rigidbody2D>().rotation + "\n";
        // The Vector3 difference becomes a Vector2, so z is ignored. A rock 10 right and 10 up is
        // about 14.1 away and listed; one at 11, 11 (about 15.6) is not.
        foreach (var go in Engine.scene.Where(g => g.tag != "Untagged" && g != player))
        {
            Vector2 offset = go.transform.position - player.transform.position;
            if (offset.magnitude < 15f)
            {
                screen += "  " + go.tag + " " + At(go) + "\n";
            }
        }
        return screen;
    }

    /// <summary>
    /// One decimal in the current culture's format, e.g. (12.34, -3) gives "(12.3, -3.0)".
    /// </summary>
    private static string At(GameObject go) => $"({go.transform.position.x:0.0}, {go.transform.position.y:0.0})";

    /// <summary>
    /// Called by Engine.Load once the previous scene's non-persistent objects are gone. A name in
    /// menus gets one object carrying its scripts; any other name builds the game world.
    /// </summary>
    private static void Build(string scene)
    {
        if (menus.TryGetValue(scene, out var buttons))
        {
            var menu = new GameObject(scene);
            foreach (var type in buttons)
            {
                menu.AddComponent(type);
            }
            return;
        }

        // An object made with new GameObject is in play at once, so AddComponent sends Awake right
        // away, before the Set calls below fill its fields. Those fields are first there in Start,
        // on the next frame.
        var boat = Body(new GameObject("Player"), "Player", 0.5f, false);
        var rb = boat.AddComponent<Rigidbody2D>();
        var player = boat.AddComponent<Player>();
        var cam = new GameObject("Main Camera");
        Set(player, "rb", rb);
        Set(player, "cam", cam.AddComponent<Camera>());
        Set(cam.AddComponent<CameraFollow>(), "player", boat);
        // The drop-off sits at the origin with a trigger reach of 3, so the boat (reach 0.5)
        // touches it within 3.5 units.
        Body(new GameObject("Drop-Off"), "Drop-Off", 3f, true);

        // Prefabs stay out of play, so the scripts added to them get no Awake until a copy is
        // instantiated.
        var islands = Enumerable.Range(1, 3).Select(i => Body(Engine.Prefab("Island " + i), "Island", 0.5f, true)).ToArray();
        foreach (var island in islands)
        {
            island.AddComponent<Island>();
        }
        var islandManager = new GameObject("IslandManager").AddComponent<IslandManager>();
        Set(islandManager, "islandPrefab", islands);
        Set(islandManager, "player", player);

        // The rock and the boat are the only solid bodies, so they meet with OnCollisionEnter2D.
        // The shark and the power-ups are triggers and get trigger messages.
        var rock = Body(Engine.Prefab("Rock"), "Rock", 0.5f, false);
        rock.AddComponent<Rock>();
        var shark = Body(Engine.Prefab("Shark"), "Shark", 0.5f, true);
        shark.AddComponent<Shark>();
        var hazards = new GameObject("Hazards").AddComponent<Hazards>();
        // Set looks up the private field by its exact name, so "hazzards" must match the script's
        // field. A name that is not found makes GetField return null and the call throw.
        Set(hazards, "hazzards", new[] { rock, shark });
        Set(hazards, "hazardContainer", new GameObject("Hazard Container"));
        Set(hazards, "player", player);

        // One prefab per POWERUPTYPE value, in Enum.GetValues order. Tests index this array with
        // (int)type, which matches only while the values run 0, 1, 2 and on.
        var powerUps = Enum.GetValues<POWERUPTYPE>().Select(type =>
        {
            var prefab = Body(Engine.Prefab(type + " PowerUp"), "PowerUp", 0.5f, true);
            prefab.AddComponent<PowerUp>().powerType = type;
            return prefab;
        }).ToArray();
        var powerUpSpawnManager = new GameObject("PowerUpSpawnManager").AddComponent<PowerUpSpawnManager>();
        Set(powerUpSpawnManager, "powerupPrefabs", powerUps);
        Set(powerUpSpawnManager, "powerUpContainer", new GameObject("PowerUp Container"));
        Set(powerUpSpawnManager, "player", player);

        var hud = new GameObject("HUDManager").AddComponent<HUDManager>();
        hud.player = player;
        hud.scoreText = new GameObject("Score").AddComponent<Text>();
        hud.passengerCountText = new GameObject("Capacity").AddComponent<Text>();
        hud.messageText = new GameObject("Message").AddComponent<Text>();
        hud.healthBar = new GameObject("Health").AddComponent<Image>();
        // Screen prints the image's sprite name, so two health shows as "health health2".
        hud.healthSprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "health" + i }).ToArray();

        var healthBar = new GameObject("HealthBar");
        var bar = new GameObject("Bar");
        bar.transform.parent = healthBar.transform;
        Set(healthBar.AddComponent<HealthBar>(), "healthBar", bar);
    }

    // A collider with its tag; art is left out.
    private static GameObject Body(GameObject go, string tag, float radius, bool trigger)
    {
        go.tag = tag;
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return go;
    }

    // As Unity's serializer sets a scene's [SerializeField] fields.
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
