/*
 * Switches any Bird entering this trigger into its homing stage.
 */
using UnityEngine;

public class BirdEnd : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        print("triggerEntered");
        if (other.GetComponent<Bird>()) other.GetComponent<Bird>().ChangeStage();
    }
}
