/*
 * A clickable object that destroys itself when clicked.
 */
using UnityEngine;

public class ClickMe : MonoBehaviour, IClickable
{
    public void ClickedOn()
    {
        Destroy(gameObject);
    }

    public void Clicked()
    {
        ClickedOn();
    }
}
