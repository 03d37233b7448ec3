/*
 * Triggers its squirrel when an unhurt player enters, then destroys itself. A squirrel that was
 * already clicked away is skipped.
 */
using UnityEngine;

public class SquirrelTrigger : MonoBehaviour
{
    [SerializeField] private Squirrel squir;
    
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerMove>() && !other.GetComponent<PlayerMove>().Hurt)
        {
            if (squir) squir.GetTriggered();
            Destroy(gameObject);
        }
    }
}
