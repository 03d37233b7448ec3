/*
 * A clickable squirrel that keeps its model facing the player every frame. Once SquirrelTrigger
 * calls GetTriggered, it plays its sound and lunges from its start position to the player.
 * Touching the player returns it to the start and disarms it.
 */
using System;
using UnityEngine;

public class Squirrel : MonoBehaviour, IClickable
{
    private GameObject player;

    private Vector3 v3StartPos;
    private float t = 0;

    [SerializeField] private GameObject model;

    private AudioSource myAS;

    private bool triggered = false;
    
    void Start()
    {
        v3StartPos = transform.position;
        player = GameObject.FindGameObjectWithTag("Player");
        myAS = GetComponent<AudioSource>();
    }

    void Update()
    {
        
        if (triggered)
        {
            transform.position = Vector3.Lerp(v3StartPos, player.transform.position,  t);
            // t grows four per second, so the lunge reaches the player in a quarter of a second.
            t += Time.deltaTime * 4;
        }
        print(1);
        model.transform.rotation = Quaternion.LookRotation(Vector3.Normalize(player.transform.position - transform.position));
        print(2);

    }
    
    void OnCollisionEnter(Collision collide)
    {
        if (collide.collider.tag == "Player")
        {
            
            // Resetting t along with triggered means a later GetTriggered call starts the lunge
            // from the beginning.
            transform.position = v3StartPos;
            t = 0;
            triggered = false;
        }
        
    }

    public void GetTriggered()
    {
        
        triggered = true;
        myAS.Play();
    }

    public void Clicked()
    {
        Destroy(gameObject);
    }
}
