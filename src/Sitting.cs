/*
 * The final seating trigger. When the player enters, it stops the player, sets the animator's
 * Finished flag, places and turns the player at pos, makes the rigidbody kinematic and swings the
 * door open. After that, LateUpdate slides the camera's back offset forward.
 */
using UnityEngine;

public class Sitting : MonoBehaviour
{
    private float tStop = 9;
    private float t;

    private Cam camScript;

    private bool active = false;
    
    [SerializeField] private GameObject door;
    [SerializeField] private GameObject pos;
    
    
    void Start()
    {
        camScript = FindObjectOfType<Cam>();
    }

    void LateUpdate()
    {
        if (active)
        {
            // t climbs 0.33 per second and is clamped once it passes 9, so back moves from 7 to -2
            // over about 27 seconds.
            if (t>tStop)t = tStop;
            else if (t != tStop) t += Time.deltaTime * .33f;
            
            camScript.back = 7 - t;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerMove>().fSpd = 0;
            other.GetComponent<Animator>().SetBool("Finished", true);
            other.transform.rotation = Quaternion.Euler(0, -90, 0);

            other.transform.position = pos.transform.position;
            other.GetComponent<Animator>().speed = .5f;
            other.GetComponent<Rigidbody>().isKinematic = true;
            door.transform.rotation = Quaternion.Euler(0, -180, 0);

            active = true;


        }
    }
}
