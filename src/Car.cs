/*
 * A clickable car that drives along its forward axis by setting rigidbody velocity each physics
 * step, and plays a random horn roughly every four seconds. A click moves it to its other lane on
 * the axis across its travel and starts a three-second countdown to destruction. Hitting the
 * player or another car stops it, plays a crash clip and starts the same countdown. CarSpawn fills
 * in laneNum, lanes and bCrossRoad.
 */
using System;
using UnityEngine;

public class Car : MonoBehaviour, IClickable
{
    private Rigidbody myRB;
    

    [SerializeField] private float fSpd = 20;

    private bool bClicked = false;
    private bool driving = true;
    private float timer = 0f;
    private float timerEnd = 3;

    public int laneNum;//0 left, 1 right
    public GameObject[] lanes;
    public bool bCrossRoad = true;//True = crossing the road, false = driving along the road from above

    private AudioSource myAS;
    [SerializeField] private AudioClip[] Horns;//[0] is the basic horn, [1] is two-tone
    [SerializeField] private AudioClip[] aCCrash;//AudioClip Car Crash

    private float fAudioTimer = 0;
    private float fAudioTimerEnd = 4;

    void Start()
    {
        myRB = GetComponent<Rigidbody>();
        myAS = GetComponent<AudioSource>();
    }

    void FixedUpdate() //Uses RB velocity instead of translate for collision purposes
    {
        // Velocity is scaled by the step length, so with fSpd 20 and a 0.02 s fixed step the car
        // moves 0.4 units per second.
        if (driving) myRB.velocity = transform.forward * fSpd * Time.deltaTime;
    }

    void Update()
    {
        if (bClicked || !driving)
        {
            if (RunTimer(ref timer, timerEnd))
            {
                Destroy(gameObject);
                return;
            }
        }
        else if (RunTimer(ref fAudioTimer, fAudioTimerEnd)) 
        {
            // Subtracting instead of zeroing keeps the overshoot, so the interval between horns
            // does not drift.
            fAudioTimer -= fAudioTimerEnd;
            myAS.clip = Horns[UnityEngine.Random.Range(0, Horns.Length)];
            myAS.Play();
        }
        
    }
    
    void OnCollisionEnter(Collision collide)
    {
        if (collide.collider.tag == "Player" || collide.collider.tag == "Car")
        {
            driving = false;
            gameObject.layer = 9;

            myAS.clip = aCCrash[UnityEngine.Random.Range(0, aCCrash.Length)];
            myAS.Play();
            
            
        }
    }
    
    public void Clicked()
    {
        bClicked = true;
        gameObject.layer = 9;
        // laneNum only toggles between 0 and 1, so lanes needs at least two entries.
        if (laneNum == 0) laneNum = 1;
        else laneNum = 0;
        

        if (bCrossRoad) transform.position = new Vector3(transform.position.x, transform.position.y, lanes[laneNum].transform.position.z);
        else transform.position = new Vector3(lanes[laneNum].transform.position.x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Advances t by one frame while it is below tEnd. It returns true only on a later frame, once
    /// t has already reached tEnd, so the frame that crosses the limit still returns false.
    /// </summary>
    private bool RunTimer(ref float t, float tEnd)
    {
        if (t < tEnd)
        {
            t += Time.deltaTime;
            return false;
        }

        return true;
    }
}
