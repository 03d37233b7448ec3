/*
 * A clickable dog that waits until DogTrigger sets Angry. It then turns toward the player every
 * physics step, moves forward by rigidbody velocity while barking on a quiet loop, and removes
 * itself after three seconds. A click removes both the dog and its DogTrigger component, so the
 * chase never starts. Colliding with an unhurt player also destroys it.
 */
using System;
using UnityEngine;

public class Dog : MonoBehaviour, IClickable
{
    public bool angry = false;

    private float timer = 0;
    private float timerEnd = 3;

    [SerializeField] private float fSpd;
    
    [SerializeField] private DogTrigger trigg;

    private Rigidbody myRB;
    private GameObject player;

    [SerializeField] private AudioClip[] Barks;
    private AudioSource myAs;

    /// <summary>
    /// Setting Angry plays the audio at once. FixedUpdate restarts it, looped at quarter volume,
    /// whenever it stops.
    /// </summary>
    public bool Angry
    {
        set
        {
            angry = value;
            myAs.Play();
        }
    }
    
    void Start()
    {
        myRB = GetComponent<Rigidbody>();
        player = GameObject.FindGameObjectWithTag("Player");
        myAs = GetComponent<AudioSource>();
    }

    void FixedUpdate() //Uses RB velocity instead of translate for collision purposes
    {
        if (angry)
        {
            
            myRB.rotation = Quaternion.LookRotation(Vector3.Normalize(player.transform.position - transform.position));//Align With Testudo
            myRB.velocity = transform.forward * fSpd * Time.deltaTime;
            if (!myAs.isPlaying)
            {
                myAs.volume = 0.25f;
                myAs.loop = true;
                myAs.Play();
            }
            
            // The timer counts only while the dog is angry, so its three seconds start from the
            // trigger.
            if (timer < timerEnd) timer += Time.deltaTime;
            else Destroy(gameObject);
        }
    }
    
    public void Clicked()
    {
        Destroy(trigg);
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collide)
    {
        if (collide.collider.tag == "Player" && !collide.collider.GetComponent<PlayerMove>().Hurt)
        {
            Destroy(gameObject);
        }
    }
}
