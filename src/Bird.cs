/*
 * A clickable bird with two stages. It first flies straight along its forward axis at fSpd. After
 * ChangeStage, which BirdEnd calls, it faces the player and homes in from the point where the
 * stage changed. Clicking kills it: the rigidbody is made non-kinematic, the bird is detached and
 * thrown forward and down, and it is destroyed three seconds later. Touching the player knocks the
 * player back and removes the bird.
 */
using System;
using UnityEngine;

public class Bird : MonoBehaviour, IClickable
{
    private Vector3 v3StartPos;
    private float t = 0f;
    
    private GameObject player;
    public float fSpd = 6.0f;

    [SerializeField] private AudioClip Attack;
    
    private AudioSource myAs;

    /// <summary>
    /// True while flying straight. ChangeStage sets it false and nothing sets it back.
    /// </summary>
    private bool stage = true;

    private bool dead = false;
    private float timer = 0;
    private float timerEnd = 3;
    
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        myAs = GetComponent<AudioSource>();
    }
    
    private void Update()
    {
        if (dead)
        {
            timer += Time.deltaTime;
            if (timer >= timerEnd)
            {
                Destroy(gameObject);
                return;
            }
            
        }
        else
        {
            if (stage)
            {
                transform.position += transform.forward * fSpd * Time.deltaTime;
            }
            else 
            {
                print("Stage2");
                transform.rotation = Quaternion.LookRotation(Vector3.Normalize(player.transform.position - transform.position), Vector3.up);
            
                // The lerp runs from the fixed stage-change point to the player's current
                // position, and t grows one per second, so the bird arrives after one second.
                // Vector3.Lerp clamps any t above 1.
                transform.position = Vector3.Lerp(v3StartPos, player.transform.position, t);
                t+= Time.deltaTime;
            }
        }
    }

    public void Clicked()
    {
        dead = true;
        GetComponent<Rigidbody>().isKinematic = false;
        gameObject.layer = 9;
        // The spawners parent birds to the main camera, so the bird is unparented to let the
        // thrown body fall freely.
        transform.parent = null;
        GetComponent<Rigidbody>().velocity += transform.forward * 16;
        GetComponent<Rigidbody>().velocity += Vector3.up * -1 * 3;
        myAs.Stop();
    }

    public void ChangeStage()
    {
        stage = false;
        v3StartPos = transform.position;
        myAs.clip = Attack;
        myAs.Play();
    }
    
    private void OnCollisionEnter(Collision collide)
    {
        if (collide.collider.tag == "Player")
        {
            
            collide.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.Normalize(collide.gameObject.transform.position - gameObject.transform.position) * 10, 
                collide.GetContact(0).point, ForceMode.Impulse);
            Destroy(gameObject);
        }
    }
}
