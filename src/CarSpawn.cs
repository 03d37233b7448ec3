/*
 * Spawns a car at this object's position and rotation when SpawnCar is called. It gives the car
 * this spawner's lane index, lane objects and crossing flag.
 */
using UnityEngine;

public class CarSpawn : MonoBehaviour
{
    [SerializeField] private GameObject carFab;

    [SerializeField] private int laneNum;

    [SerializeField] private bool bCrossRoad = true;
    
    [SerializeField] private GameObject[] lanes;
    
    public void SpawnCar()
    {
        
        var temp = Instantiate(carFab, transform.position, transform.rotation);
        temp.GetComponent<Car>().laneNum = laneNum;
        temp.GetComponent<Car>().lanes = lanes;
        temp.GetComponent<Car>().bCrossRoad = bCrossRoad;
    }
}
