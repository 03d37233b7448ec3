/*
 * Checks the walker through scenes built by the SceneTest helpers: each test places objects, runs
 * frames with Engine.Step, Engine.Run or Until, then asserts on positions, velocities, animator
 * values and camera fields. Until returns the seconds it waited, which the timing tests bound with
 * a window of a few frames. Player speed 250 is used wherever the player must actually walk.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The walker's own jobs: the title, walking, being hit, the camera, slowing down, the ending and
/// sitting.
/// </summary>
public class WalkerTests : SceneTest
{
    [Fact]
    public void PlayOnTheTitleLoadsTheLevel()
    {
        // Builders are registered under build indices 0 and 1 so that the title's LoadScene has a
        // level to switch to; the title must be gone afterwards.
        SceneManager.Register(0, Program.Title);
        SceneManager.Register(1, Program.Level);
        SceneManager.LoadScene(0);
        Object.FindObjectOfType<TitleScreen>().LoadScene();
        Assert.Null(Object.FindObjectOfType<TitleScreen>());
        Assert.NotNull(Object.FindObjectOfType<PlayerMove>());
    }

    [Fact]
    public void WalksForwardKeepingTheVerticalSpeed()
    {
        var p = Player(V(0, 0, 0), 250);
        // Yaw 90 makes forward +x, so speed 250 must show up as x = 5 while the y of 1 set below
        // is kept.
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        var body = p.GetComponent<Rigidbody>();
        body.velocity = V(0, 1, 0);
        Engine.Step();
        Near(V(5, 1, 0), body.velocity);
    }

    [Fact]
    public void HitByACarRecoversTwoSecondsLater()
    {
        var p = Player(V(1, 0, 0));
        // The car starts 3 units ahead and drives at the player at 5 per second, so the hit comes
        // from a real collision.
        Box("Car", V(1, 0, 3), "Car").AddComponent<Rigidbody>().velocity = V(0, 0, -5);
        Until(() => p.Hurt);
        var body = p.GetComponent<Rigidbody>();
        Assert.True(p.GetComponent<Animator>().GetBool("Hurt"));
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        // Velocity and tilt are disturbed during the hurt phase, so the recovery must put back
        // both the position and the upright forward facing.
        body.velocity = V(3, 0, 0);
        p.transform.rotation = Quaternion.Euler(90, 0, 0);
        Assert.InRange(Until(() => !p.Hurt), 1.98f, 2.06f);
        Near(V(0, 0, 0), p.transform.position, 0.07f);
        Near(Vector3.forward, p.transform.forward);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, body.constraints);
    }

    [Fact]
    public void SecondHitKeepsTheFirstRecoveryPoint()
    {
        var p = Player(V(0, 0, 0), 250);
        Engine.Step();
        // The second hit comes 1 second after the first; recovery still takes 2 seconds from it,
        // yet the player returns near z = 0.1, the point from the first hit after one walking
        // step.
        p.SetHurt(true);
        Engine.Run(1);
        p.SetHurt(true);
        Assert.InRange(Until(() => !p.Hurt), 1.98f, 2.06f);
        Near(V(0, 0, 0.1f), p.transform.position, 0.11f);
    }

    [Fact]
    public void CameraKeepsItsOffsetFromThePlayer()
    {
        var p = Player(V(2, 0, 0), 250);
        var cam = new GameObject("Camera").AddComponent<Cam>();
        Engine.Run(1);
        // After 1 second of walking the camera sits at the player plus (0, 35, 7).
        Near(p.transform.position + V(0, 35, 7), cam.transform.position);
    }

    [Fact]
    public void PlayerSlowSlowsTheWalkTheAnimationAndTheCamera()
    {
        var p = Player(V(0, 0, 0), 250);
        var cam = new GameObject("Camera").AddComponent<Cam>();
        // The trigger at z = 2 lies on the player's default forward path along +z.
        Box("Slow", V(0, 0, 2), trigger: true).AddComponent<PlayerSlow>();
        Until(() => p.fSpd == 200);
        Assert.Equal(0.5f, p.GetComponent<Animator>().speed);
        Assert.Equal(20, cam.height);
    }

    [Fact]
    public void EndingShowsTheHouseWarmsTheSunAndClearsObstacles()
    {
        var sun = new GameObject("Sun").AddComponent<Light>();
        var house = new GameObject("House");
        house.SetActive(false);
        var rock = Box("Rock", V(9, 0, 9), "Obstacle");
        var end = Box("End", V(0, 0, 2), trigger: true);
        var sound = end.AddComponent<AudioSource>();
        end.AddComponent<BeginEnd>().Set("House", house).Set("newLightColor", new Color(1, 0.5f, 0.2f)).Set("WindDown", new AudioClip("WindDown", 5));
        Player(V(0, 0, 0), 250);
        Until(() => house.activeSelf);
        Assert.Equal("WindDown", sound.clip.name);
        Assert.True(sound.isPlaying);
        // A destroyed object compares as false, so this shows the obstacle was removed.
        Assert.False(rock);
        // The sun's blue falls to about 0.6 after 1.7 seconds and reaches the target 0.2 by 3.5
        // seconds.
        Engine.Run(1.7f);
        Assert.InRange(sun.color.b, 0.55f, 0.65f);
        Engine.Run(1.8f);
        Assert.Equal(0.2f, sun.color.b, 3);
    }

    [Fact]
    public void HurtPlayerStartsNeitherTheSquirrelNorTheEnding()
    {
        new GameObject("Sun").AddComponent<Light>();
        var house = new GameObject("House");
        house.SetActive(false);
        Box("End", V(0, 0, 2), trigger: true).AddComponent<BeginEnd>().Set("House", house);
        var squirrel = Squirrel(V(5, 0, 4));
        var trigger = Box("SquirrelTrigger", V(0, 0, 4), trigger: true).AddComponent<SquirrelTrigger>().Set("squir", squirrel);
        var p = Player(V(0, 0, 0), 250);
        Engine.Step();
        p.SetHurt(true);
        Engine.Run(1.5f);
        // Past z = 5 the hurt player has crossed both triggers, yet the ending, the squirrel and
        // the trigger's own removal must not happen.
        Assert.True(p.transform.position.z > 5);
        Assert.False(house.activeSelf);
        Assert.True(trigger);
        Assert.False(squirrel.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SittingSeatsThePlayerOpensTheDoorAndBringsTheCameraIn()
    {
        var p = Player(V(0, 0, 0), 250);
        var cam = new GameObject("Camera").AddComponent<Cam>();
        var door = new GameObject("Door");
        var seat = new GameObject("Seat");
        seat.transform.position = V(3, 0, 5);
        Box("Sit", V(0, 0, 2), trigger: true).AddComponent<Sitting>().Set("door", door).Set("pos", seat);
        Until(() => p.fSpd == 0);
        Near(V(3, 0, 5), p.transform.position);
        Near(V(-1, 0, 0), p.transform.forward);
        Near(V(0, 0, -1), door.transform.forward);
        Assert.True(p.GetComponent<Rigidbody>().isKinematic);
        Assert.True(p.GetComponent<Animator>().GetBool("Finished"));
        Assert.Equal(0.5f, p.GetComponent<Animator>().speed);
        // About 13.6 seconds after seating the camera's back value is near 2.5; by 27.6 seconds it
        // reaches -2.
        Engine.Run(13.6f);
        Assert.InRange(cam.back, 2.2f, 2.8f);
        Engine.Run(14);
        Assert.Equal(-2, cam.back, 3);
    }
}
