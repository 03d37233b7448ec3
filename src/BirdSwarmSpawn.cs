using System;
using UnityEngine;

/// <summary>
/// Same as BirdSpawn, but with a 0.5 to 2 second interval. Each bird is quieter and moves at half
/// the default speed.
/// </summary>
public class BirdSwarmSpawn : MonoBehaviour
{
    private float timer = 0;
    private float timerMax = 2;
    private float timerMin = .5f;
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
            GameObject temp = Instantiate(birdFab, transform.position, Quaternion.LookRotation(Vector3.forward, Vector3.up), Camera.main.transform);
            // Many swarm birds play at once, so each is turned down to a tenth of full volume.
            temp.GetComponent<AudioSource>().volume = 0.1f; 
            temp.GetComponent<Bird>().fSpd = 3; 
            
            
            ResetTimer();
        }
    }

    private void ResetTimer()
    {
        if (timer != 0)timer -= timerEnd;//if zero, it means hes not been started yet, so no need
        timerEnd = UnityEngine.Random.Range(timerMin, timerMax);
    }
}
