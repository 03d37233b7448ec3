/*
 * Each test builds a small scene in code, drives it with Engine.Step or Engine.Run at 0.02 s a
 * frame, then checks what is still alive, where things are, their velocities and which sounds
 * play. Input.Click only takes effect on the next Step, so every click is followed by one. A
 * destroyed object or component tests false through the implicit bool once the end-of-frame flush
 * has run, and that is how removal is asserted.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Clicks and the hazards in the walker's way: the banana, birds, the swarm, cars, the dog and the
/// squirrel.
/// </summary>
public class HazardTests : SceneTest
{
    [Fact]
    public void ClickReachesTheClickableUnderTheCursorAndNothingBehindAnotherCollider()
    {
        MainCamera(V(0, 10, 0));
        var (open, covered) = (Box("Banana", V(-2, 0, 3)), Box("Banana", V(2, 0, 3)));
        open.AddComponent<Banana>();
        covered.AddComponent<Banana>();
        // The roof lies between the camera and the covered banana, so Raycast's nearest
        // non-trigger hit for a click at (2, 3) is the roof, not the banana.
        Box("Roof", V(2, 2, 3));
        // Stepping between the two clicks matters: a second Click before the Step would replace
        // the first point.
        Input.Click(2, 3);
        Engine.Step();
        Input.Click(-2, 3);
        Engine.Step();
        Assert.False(open);
        Assert.True(covered);
    }

    [Fact]
    public void ClickRemovesClickMe()
    {
        MainCamera(V(0, 10, 0));
        var sign = Box("ClickMe", V(-1, 0, -2));
        sign.AddComponent<ClickMe>();
        Input.Click(-1, -2);
        Engine.Step();
        Assert.False(sign);
    }

    [Fact]
    public void BananaThrowsWhatHitsItAndGoes()
    {
        var banana = Box("Banana", V(0, 0, 0));
        banana.AddComponent<Banana>();
        var body = Box("Crate", V(0, 0, -2)).AddComponent<Rigidbody>();
        // The crate moves 5 × 0.02 = 0.1 units a frame toward the banana. The test then expects
        // its velocity turned round at the same speed, 5 units a second along -z.
        body.velocity = V(0, 0, 5);
        Until(() => !banana);
        Near(V(0, 0, -5), body.velocity);
    }

    [Fact]
    public void BirdFliesThenDivesOntoThePlayerAndPushesIt()
    {
        var player = Box("Player", V(4, 0, 6), "Player").AddComponent<Rigidbody>();
        // Kinematic, so the physics step never moves it, and its velocity keeps whatever push the
        // bird gives for the asserts below.
        player.isKinematic = true;
        Box("BirdEnd", V(0, 0, 3), trigger: true).AddComponent<BirdEnd>();
        var bird = Bird(new GameObject("Bird"));
        var sound = bird.GetComponent<AudioSource>();
        Engine.Run(0.2f);
        // 1.2 units along +z in 0.2 s is about 6 units a second, toward BirdEnd at z 3.
        Near(V(0, 0, 1.2f), bird.transform.position);
        Assert.InRange(Until(() => !bird), 0.3f, 1.5f);
        Assert.Equal("Attack", sound.clip.name);
        var v = player.velocity;
        // Only the push's size is pinned, to 10 within three decimals. The positive x and z match
        // a dive from around BirdEnd toward the player at (4, 0, 6).
        Assert.Equal(10, MathF.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z), 3);
        Assert.True(v.x > 0 && v.z > 0);
    }

    [Fact]
    public void ClickedBirdDropsUnparentedAndGoesThreeSecondsLater()
    {
        var bird = Bird(new GameObject("Bird"));
        bird.transform.parent = new GameObject("Camera").transform;
        // One step runs the bird's Start before its methods are called directly.
        Engine.Step();
        var sound = bird.GetComponent<AudioSource>();
        bird.GetComponent<Bird>().ChangeStage();
        bird.GetComponent<Bird>().Clicked();
        var body = bird.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Assert.Equal(9, bird.layer);
        Assert.Null(bird.transform.parent);
        Near(V(0, -3, 16), body.velocity);
        Assert.False(sound.isPlaying);
        // Alive after 145 more frames (2.9 s) and gone after 155 (3.1 s): removal is expected
        // about three seconds after the click.
        Engine.Run(2.9f);
        Assert.True(bird);
        Engine.Run(0.2f);
        Assert.False(bird);
    }

    [Fact]
    public void BirdSpawnPutsABirdUnderTheCameraEverySixToTenSeconds()
    {
        var cam = MainCamera(V(0, 10, 0));
        new GameObject("BirdSpawn").AddComponent<BirdSpawn>().Set("birdFab", GameObject.Prefab("Bird"));
        var times = new List<float> { Time.time };
        // 3000 frames are 60 s. The list holds the start time, then the moment each new bird
        // shows, caught when the count of birds reaches the list's length.
        for (var i = 0; i < 3000; i++)
        {
            Engine.Step();
            if (Engine.Active().Count(g => g.name == "Bird") == times.Count) times.Add(Time.time);
        }
        // 60 s holds at least six 10 s gaps and at most ten 6 s gaps, hence 7 to 11 entries
        // counting the start. The gap bounds allow a frame or two of slack for where a spawn
        // lands.
        Assert.InRange(times.Count, 7, 11);
        Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 5.98f, 10.04f));
        Assert.All(Engine.Active().Where(g => g.name == "Bird"), g => Assert.Same(cam.transform, g.transform.parent));
    }

    [Fact]
    public void SwarmingShowsTheSwarmOnceForFourSecondsThenStopsTheBirdSpawns()
    {
        var cam = MainCamera(V(0, 10, 0));
        var spawn = new GameObject("BirdSpawn").AddComponent<BirdSpawn>().Set("birdFab", GameObject.Prefab("Bird"));
        var swarm = new GameObject("Swarm") { tag = "Swarm" };
        swarm.transform.position = V(10, 0, 0);
        swarm.AddComponent<BirdSwarmSpawn>().Set("birdFab", Bird(GameObject.Prefab("Bird")));
        Box("Swarming", V(0, 0, 5), trigger: true).AddComponent<Swarming>();
        var player = Box("Player", V(0, 0, 0), "Player");
        // The player needs a Rigidbody, kinematic or not, for its overlap with the Swarming
        // trigger to be reported at all.
        player.AddComponent<Rigidbody>().isKinematic = true;
        Engine.Step();
        Assert.False(swarm.activeSelf);
        player.transform.position = V(0, 0, 5);
        Engine.Run(3.9f);
        Assert.True(swarm.activeSelf);
        var birds = Object.FindObjectsOfType<Bird>();
        Assert.InRange(birds.Length, 2, 8);
        Assert.All(birds, b => Assert.Equal((0.1f, 3f, cam.transform), (b.GetComponent<AudioSource>().volume, b.fSpd, b.transform.parent)));
        Engine.Run(0.2f);
        Assert.False(swarm.activeSelf);
        Assert.False(spawn.enabled);
        // Leaving for one step drops the pair from the touching set, so coming back is a new
        // overlap. The swarm staying hidden shows it runs only once.
        player.transform.position = V(0, 0, 0);
        Engine.Step();
        player.transform.position = V(0, 0, 5);
        Engine.Step();
        Assert.False(swarm.activeSelf);
    }

    [Fact]
    public void CarDrivesHonksAndStopsWhenItTouchesThePlayer()
    {
        var car = Car(new GameObject("Car"));
        var sound = car.GetComponent<AudioSource>();
        Engine.Step();
        Near(V(0, 0, 0.4f), car.GetComponent<Rigidbody>().velocity);
        Engine.Run(4.1f);
        Assert.Contains(sound.clip.name, new[] { "Horn", "TwoTone" });
        Assert.True(sound.isPlaying);
        // Placed half a unit ahead, the box is expected to overlap the car at once. A new pair
        // counts as soon as either side has a Rigidbody, here the car's, so the next step reports
        // the crash.
        Box("Player", car.transform.position + V(0, 0, 0.5f), "Player");
        Engine.Step();
        Assert.Equal(9, car.layer);
        Assert.Equal("Crash", sound.clip.name);
        Engine.Run(2.9f);
        Assert.True(car);
        Engine.Run(0.2f);
        Assert.False(car);
    }

    [Fact]
    public void ClickedCarMovesIntoTheOtherLaneAndGoes()
    {
        var lanes = new[] { new GameObject("Lane0"), new GameObject("Lane1") };
        lanes[1].transform.position = V(4, 0, 6);
        var crossing = Car(new GameObject("Car")).GetComponent<Car>();
        var along = Car(new GameObject("Car")).GetComponent<Car>();
        along.transform.position = V(10, 0, 10);
        (crossing.lanes, along.lanes, along.bCrossRoad) = (lanes, lanes, false);
        crossing.Clicked();
        along.Clicked();
        Assert.Equal(1, crossing.laneNum);
        // The crossing car takes the lane's z (6) and keeps its x (0). The car with bCrossRoad
        // false takes the lane's x (4) and keeps its z (10).
        Near(V(0, 0, 6), crossing.transform.position);
        Near(V(4, 0, 10), along.transform.position);
        Engine.Run(3.1f);
        Assert.False(crossing.gameObject);
    }

    [Fact]
    public void CarSpawnHandsOnItsLanesAndLoopCarSendsTheCarBack()
    {
        var lanes = new[] { new GameObject("Lane0"), new GameObject("Lane1") };
        var spawner = new GameObject("CarSpawn");
        spawner.transform.position = V(5, 0, 0);
        // A yaw of -90 degrees turns forward from +z to -x, which the spawned car is expected to
        // copy.
        spawner.transform.rotation = Quaternion.Euler(0, -90, 0);
        spawner.AddComponent<CarSpawn>().Set("carFab", Car(GameObject.Prefab("Car"))).Set("laneNum", 1).Set("bCrossRoad", false).Set("lanes", lanes).SpawnCar();
        var car = Object.FindObjectOfType<Car>().Set("fSpd", 300f);
        Near(V(5, 0, 0), car.transform.position);
        Near(V(-1, 0, 0), car.transform.forward);
        Assert.Equal((1, false), (car.laneNum, car.bCrossRoad));
        // The car holds the very array passed to the spawner, not a copy of it.
        Assert.Same(lanes, car.lanes);
        var place = new GameObject("Place");
        place.transform.position = V(9, 0, 0);
        Box("LoopCar", V(0, 0, 0), trigger: true).AddComponent<LoopCar>().Set("place", place);
        Engine.Run(1);
        // Starting at x 5 and heading -x, the car can only be between 6 and 9 after a second if
        // the LoopCar trigger at the origin put it back at place, x 9.
        Assert.InRange(car.transform.position.x, 6, 9);
    }

    [Fact]
    public void DogTriggerFrightensThePlayerSpawnsACarAndAngersTheDog()
    {
        var p = Player(V(0, 0, 0), 250);
        new GameObject("CarSpawn").AddComponent<CarSpawn>().Set("carFab", Car(GameObject.Prefab("Car"))).transform.position = V(20, 0, 20);
        var dog = Dog(V(-20, 0, 20)).Set("fSpd", 100f);
        var bark = dog.GetComponent<AudioSource>();
        var trigger = Box("DogTrigger", V(0, 0, 2), trigger: true).AddComponent<DogTrigger>().Set("dog", dog);
        Until(() => p.afraid);
        // These record where and when the fright began. The later checks measure the sideways
        // dodge from this z and each duration from this time.
        var (z, start) = (p.transform.position.z, Time.time);
        Assert.NotNull(Object.FindObjectOfType<Car>());
        Assert.True(dog.angry && bark.isPlaying);
        Assert.False(trigger);
        Engine.Run(0.6f);
        // 0.6 s into the fright, the player should have stepped 5 units to -x while keeping its z.
        // Once the fright ends, it should be back within 0.21 of x 0.
        Near(V(-5, 0, z), p.transform.position, 0.11f);
        Until(() => !p.afraid);
        Assert.InRange(Time.time - start, 1.24f, 1.32f);
        Near(V(0, 0, z), p.transform.position, 0.21f);
        Assert.True(bark.loop && bark.volume == 0.25f && bark.isPlaying);
        Until(() => !dog);
        Assert.InRange(Time.time - start, 2.98f, 3.06f);
    }

    [Fact]
    public void DogGoesWhenClickedOrWhenItTouchesAnUnhurtPlayer()
    {
        var trigger = Box("DogTrigger", V(0, 0, 20), trigger: true).AddComponent<DogTrigger>();
        var clicked = Dog(V(10, 0, 0)).Set("trigg", trigger);
        var p = Player(V(0, 0, 0));
        var first = Dog(V(0, 0, 3));
        var second = Dog(V(0, 0, -3));
        Engine.Step();
        clicked.Clicked();
        first.Angry = true;
        Engine.Step();
        Assert.False(clicked.gameObject);
        // Only the DogTrigger component is destroyed; the object carrying it stays in the scene.
        Assert.False(trigger);
        Assert.True(trigger.gameObject);
        Assert.InRange(Until(() => !first), 0.3f, 0.6f);
        // With the player hurt, the second dog coming from z -3 is expected to stop near it,
        // between z -1 and 1, and stay alive.
        p.SetHurt(true);
        second.Angry = true;
        Engine.Run(0.8f);
        Assert.InRange(second.transform.position.z, -1, 1);
        Assert.True(second);
    }

    [Fact]
    public void SquirrelLungesOnceThenWaitsAtItsStartFacingThePlayer()
    {
        Player(V(0, 0, 0));
        var squirrel = Squirrel(V(4, 0, 0));
        var trigger = Box("SquirrelTrigger", V(0, 0, 0), trigger: true).AddComponent<SquirrelTrigger>().Set("squir", squirrel);
        Engine.Step();
        Assert.False(trigger);
        Assert.True(squirrel.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.2f);
        // From x 4 to between 0.5 and 1.5 in 0.2 s: the lunge covers about three units toward the
        // player at the origin.
        Assert.InRange(squirrel.transform.position.x, 0.5f, 1.5f);
        Engine.Run(0.3f);
        Near(V(4, 0, 0), squirrel.transform.position);
        // The model should face the player, which lies along -x from the squirrel's start at x 4.
        Near(V(-1, 0, 0), GameObject.Find("Model").transform.forward);
        squirrel.Clicked();
        Engine.Step();
        // The fresh trigger overlaps the player again, so the next step reports a new contact. The
        // sound not playing afterwards shows the clicked squirrel did not chitter again.
        Box("SquirrelTrigger", V(0, 0, 0), trigger: true).AddComponent<SquirrelTrigger>().Set("squir", squirrel);
        Engine.Step();
        Assert.False(squirrel.GetComponent<AudioSource>().isPlaying);
    }
}
