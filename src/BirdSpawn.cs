using System;
using UnityEngine;

/// <summary>
/// Spawns a bird every 6 to 10 seconds, chosen at random, as a child of the main camera so it moves
/// with the view.
/// </summary>
public class BirdSpawn : MonoBehaviour
{
    private float timer = 0;
    private float timerMax = 10;
    private float timerMin = 6;
    private float timerEnd;

    [SerializeField] private GameObject birdFab;

    
    void Start()
    {
        ResetTimer();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timerEnd)
        {
            Instantiate(birdFab, transform.position, Quaternion.LookRotation(Vector3.forward, Vector3.up), Camera.main.transform);
            
            ResetTimer();
        }
    }

    private void ResetTimer()
    {
        // Subtracting the interval rather than zeroing keeps the overshoot. For example, timer 7.2
        // against an end of 7 carries 0.2 into the next wait.
        if (timer != 0)timer -= timerEnd;//if zero, it means hes not been started yet, so no need
        timerEnd = UnityEngine.Random.Range(timerMin, timerMax);
    }
}
