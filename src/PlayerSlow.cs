/*
 * Slows the run when the player enters: it sets the speed to 200, halves the animation speed and
 * lowers the camera height to 20.
 */
using UnityEngine;

public class PlayerSlow : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        print("entered");
        if (other.GetComponent<PlayerMove>())
        {
            other.GetComponent<PlayerMove>().fSpd = 200;
            other.GetComponent<Animator>().speed = .5f;
            FindObjectOfType<Cam>().height = 20;
            
        }
    }
}
