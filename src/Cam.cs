/*
 * Keeps the camera a fixed offset above and behind the player, using height and back, which other
 * scripts change.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{
    public float height = 35;
    public float back = 7;
    private GameObject player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player"); 
    }

    void LateUpdate()
    {
        transform.position = player.transform.position + new Vector3(0, height, back);
    }
}
