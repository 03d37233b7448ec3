/*
 * When the player enters, it makes the player flee sideways, spawns a car from the object named
 * CarSpawn and angers its dog. It then destroys itself so it fires once.
 */
using UnityEngine;

public class DogTrigger : MonoBehaviour
{
    private GameObject carSpawn;

    [SerializeField] private Dog dog;

    private void Start()
    {
        carSpawn = GameObject.Find("CarSpawn");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<PlayerMove>().SetAfraid(true);
            carSpawn.GetComponent<CarSpawn>().SpawnCar();
            dog.Angry = true;
            Destroy(gameObject);
        }
    }

    
}
