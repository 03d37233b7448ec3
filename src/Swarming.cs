/*
 * Runs a one-time swarm. The Swarm-tagged parent is hidden at start, shown on the player's first
 * entry, and hidden again four seconds later. At that point every active BirdSpawn is disabled as
 * well.
 */
using UnityEngine;

public class Swarming : MonoBehaviour
{
    private GameObject swarmParent;
    
    private bool swarming = false;
    private float timer = 0;
    private float timerEnd = 4;

    private bool started = false;
    
    void Start()
    {
        // FindGameObjectWithTag does not return inactive objects, so the Swarm object must start
        // active.
        swarmParent = GameObject.FindGameObjectWithTag("Swarm");
        swarmParent.SetActive(false);
    }

    void Update()
    {
        if (swarming)
        {
            if (timer < timerEnd)
            {
                timer += Time.deltaTime;
            }
            else
            {
                swarming = false;
                swarmParent.SetActive(false);
                foreach (var c in FindObjectsOfType<BirdSpawn>())
                {
                    c.enabled = false;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !started)
        {
            // started stops any later entry from running the swarm again.
            started = true;
            swarming = true;
            swarmParent.SetActive(true);
            print(swarmParent.activeSelf);
        }
    }
}
