using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the title scene and the level in code, presses Play and runs frames
/// and clicks typed on standard input, one command a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager.Register(0, Title);
        SceneManager.Register(1, Level);
        SceneManager.LoadScene(0);
        Show();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var n = w.Skip(1).Select(s => float.TryParse(s, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
            if (w is ["start"] && Object.FindObjectOfType<TitleScreen>() is { } title) title.LoadScene();
            else if (w is ["wait", _] && n[0] >= 0) Engine.Run(n[0]);
            else if (w is ["click", _, _] && !n.Any(float.IsNaN))
            {
                Input.Click(n[0], n[1]);
                Engine.Step();
            }
            else
            {
                Console.WriteLine($"not understood: {line} (commands: start, wait S, click X Y)");
                continue;
            }
            Show();
        }
    }

    /// <summary>
    /// The time, the player's state, the sun's colour and each active object with its position.
    /// </summary>
    private static void Show()
    {
        var player = Object.FindObjectOfType<PlayerMove>();
        var sun = Object.FindObjectOfType<Light>();
        Console.WriteLine($"--- {Time.time:F2} s" + (player ? $" | hurt {player.Hurt}, afraid {player.afraid}" : "") + (sun ? $" | sun {sun.color}" : ""));
        foreach (var g in Engine.Active()) Console.WriteLine($"  {g.name} {g.transform.position}");
    }

    /// <summary>
    /// Scene 0: the title, whose Play button calls TitleScreen.LoadScene.
    /// </summary>
    public static void Title() => new GameObject("PlayButton").AddComponent<TitleScreen>();

    /// <summary>
    /// Scene 1: the town. The walker goes along +z and meets, in turn, the squirrel, the dog with its
    /// car, the banana, the hedge, the swarm, the slow-down, the ending and the seat.
    /// </summary>
    public static void Level()
    {
        new GameObject("Sun").AddComponent<Light>();
        var player = Box("Player", 0, 0, tag: "Player");
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        player.AddComponent<Animator>();
        player.AddComponent<PlayerMove>().fSpd = 250;

        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 35, 7);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<Clicks>();
        cam.AddComponent<Cam>();

        var bird = GameObject.Prefab("Bird");
        bird.AddComponent<BoxCollider>();
        bird.AddComponent<Rigidbody>().isKinematic = true;
        bird.AddComponent<AudioSource>();
        bird.AddComponent<Bird>().Set("Attack", new AudioClip("Attack", 1));
        var car = GameObject.Prefab("Car");
        car.tag = "Car";
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>();
        car.AddComponent<Car>().Set("fSpd", 300f).Set("Horns", new[] { new AudioClip("Horn", 1), new AudioClip("TwoTone", 1) })
            .Set("aCCrash", new[] { new AudioClip("Crash", 1.5f) });

        Box("ClickMe", 3, 5).AddComponent<ClickMe>();

        var squirrel = Box("Squirrel", 4, 14);
        squirrel.AddComponent<AudioSource>().clip = new AudioClip("Chitter", 0.5f);
        squirrel.AddComponent<Squirrel>().Set("model", Box("SquirrelModel", 4, 14, Vector3.zero, parent: squirrel.transform));
        Box("SquirrelTrigger", 0, 10, new Vector3(4, 2, 1), true).AddComponent<SquirrelTrigger>().Set("squir", squirrel.GetComponent<Squirrel>());

        var dogTrigger = Box("DogTrigger", 0, 25, new Vector3(4, 2, 1), true).AddComponent<DogTrigger>();
        var dog = Box("Dog", 6, 32);
        dog.AddComponent<Rigidbody>();
        dog.AddComponent<AudioSource>().clip = new AudioClip("Bark", 0.5f);
        dogTrigger.Set("dog", dog.AddComponent<Dog>().Set("fSpd", 400f).Set("trigg", dogTrigger));
        var spawn = new GameObject("CarSpawn");
        spawn.transform.position = new Vector3(20, 0, 36);
        spawn.transform.rotation = Quaternion.Euler(0, -90, 0);
        spawn.AddComponent<CarSpawn>().Set("carFab", car).Set("lanes", new[] { Box("Lane0", 0, 36, Vector3.zero), Box("Lane1", 0, 42, Vector3.zero) });

        Box("Banana", 0, 60, tag: "Obstacle").AddComponent<Banana>();
        Box("Hedge", 0, 87, new Vector3(2, 1, 14), tag: "Obstacle");

        Box("Swarming", 0, 105, new Vector3(4, 2, 1), true).AddComponent<Swarming>();
        // Under the camera: birds start beside and ahead of the walker and turn to dive at BirdEnd.
        var swarm = Box("Swarm", -6, 3, Vector3.zero, tag: "Swarm", parent: cam.transform);
        swarm.AddComponent<BirdSwarmSpawn>().Set("birdFab", bird);
        Box("BirdSpawn", -6, 3, Vector3.zero, parent: cam.transform).AddComponent<BirdSpawn>().Set("birdFab", bird);
        Box("BirdEnd", -6, 9, trigger: true, parent: cam.transform).AddComponent<BirdEnd>();

        Box("PlayerSlow", 0, 130, new Vector3(4, 2, 1), true).AddComponent<PlayerSlow>();
        var house = Box("House", 7, 163, new Vector3(6, 4, 6));
        var door = Box("Door", 4, 160, parent: house.transform);
        house.SetActive(false);
        var end = Box("BeginEnd", 0, 145, new Vector3(4, 2, 1), true);
        end.AddComponent<AudioSource>();
        end.AddComponent<BeginEnd>().Set("House", house).Set("newLightColor", new Color(1, 0.6f, 0.3f)).Set("WindDown", new AudioClip("WindDown", 5));
        Box("Sitting", 0, 155, new Vector3(4, 2, 1), true).AddComponent<Sitting>().Set("door", door).Set("pos", Box("Seat", 2, 158, Vector3.zero));

        // A side road whose car drives on a loop.
        var loopStart = Box("LoopStart", 20, 100, Vector3.zero);
        var loopCar = Object.Instantiate(car, loopStart.transform.position, Quaternion.identity).GetComponent<Car>();
        loopCar.lanes = new[] { loopStart, Box("SideLane1", 24, 100, Vector3.zero) };
        loopCar.bCrossRoad = false;
        Box("LoopCar", 22, 140, new Vector3(8, 2, 1), true).AddComponent<LoopCar>().Set("place", loopStart);
    }

    /// <summary>
    /// An object on the ground at (x, 0, z) with a box collider of the given size, or none for size zero.
    /// </summary>
    private static GameObject Box(string name, float x, float z, Vector3? size = null, bool trigger = false, string tag = "Untagged", Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0, z);
        if (size is { x: 0 }) return g;
        var c = g.AddComponent<BoxCollider>();
        c.size = size ?? Vector3.one;
        c.isTrigger = trigger;
        return g;
    }
}
