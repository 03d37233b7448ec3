using UnityEngine;
using Xunit;

// The engine is one open scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one set-up helper: each test starts from an empty scene and joins src's scripts as a level
/// does; the stand-in's frame loop runs them.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest() => Engine.Clear();

    protected static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(new[] { expected.x - actual.x, expected.y - actual.y, expected.z - actual.z }.All(d => Math.Abs(d) <= tolerance), $"expected {expected}, was {actual}");

    /// <summary>
    /// Runs frames until the condition holds, for 10 seconds at the most; returns the time taken.
    /// </summary>
    protected static float Until(Func<bool> condition)
    {
        var start = Time.time;
        while (!condition() && Time.time - start < 10) Engine.Step();
        Assert.True(condition());
        return Time.time - start;
    }

    /// <summary>
    /// An object at pos with a box collider of size 1.
    /// </summary>
    protected static GameObject Box(string name, Vector3 pos, string tag = "Untagged", bool trigger = false)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = pos;
        g.AddComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    protected static PlayerMove Player(Vector3 pos, float fSpd = 0)
    {
        var g = Box("Player", pos, "Player");
        g.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        g.AddComponent<Animator>();
        var p = g.AddComponent<PlayerMove>();
        p.fSpd = fSpd;
        return p;
    }

    /// <summary>
    /// The main camera at pos looking down, with Clicks on it.
    /// </summary>
    protected static Camera MainCamera(Vector3 pos)
    {
        var g = new GameObject("Main Camera") { tag = "MainCamera" };
        g.transform.position = pos;
        g.transform.rotation = Quaternion.Euler(90, 0, 0);
        g.AddComponent<Clicks>();
        return g.AddComponent<Camera>();
    }

    protected static GameObject Bird(GameObject g)
    {
        g.AddComponent<BoxCollider>();
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<AudioSource>();
        g.AddComponent<Bird>().Set("Attack", new AudioClip("Attack", 1));
        return g;
    }

    protected static GameObject Car(GameObject g)
    {
        g.tag = "Car";
        g.AddComponent<BoxCollider>();
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        g.AddComponent<Car>().Set("Horns", new[] { new AudioClip("Horn", 1), new AudioClip("TwoTone", 1) })
            .Set("aCCrash", new[] { new AudioClip("Crash", 1) });
        return g;
    }

    protected static Dog Dog(Vector3 pos)
    {
        var g = Box("Dog", pos);
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>().clip = new AudioClip("Bark", 0.5f);
        return g.AddComponent<Dog>().Set("fSpd", 250f);
    }

    protected static Squirrel Squirrel(Vector3 pos)
    {
        var g = Box("Squirrel", pos);
        g.AddComponent<AudioSource>().clip = new AudioClip("Chitter", 0.5f);
        var model = new GameObject("Model");
        model.transform.parent = g.transform;
        return g.AddComponent<Squirrel>().Set("model", model);
    }
}
