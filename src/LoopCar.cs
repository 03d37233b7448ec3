/*
 * Teleports any Car-tagged collider entering this trigger to the place object, which loops cars
 * around.
 */
using UnityEngine;

public class LoopCar : MonoBehaviour
{
    [SerializeField] private GameObject place;

    void OnTriggerEnter(Collider collide)
    {
        if (collide.tag == "Car")
        {
            collide.transform.position = place.transform.position;
        }
    }
}
