/*
 * On each left mouse press, casts a ray from this object's camera through the cursor. If the hit
 * transform has an IClickable component, it calls Clicked on it.
 */
using UnityEngine;

public class Clicks : MonoBehaviour
{
    private RaycastHit rayHit;
    private Camera mainCam;

    void Start()
    {
        mainCam = GetComponent<Camera>();
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (Physics.Raycast(mainCam.ScreenPointToRay(Input.mousePosition), out rayHit))
            {
                if (rayHit.transform.GetComponent<IClickable>() != null)
                    rayHit.transform.GetComponent<IClickable>().Clicked();
            }
        }

    }
}
