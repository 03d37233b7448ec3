using UnityEngine;

/// <summary>
/// Removes its own object when ClickedOn is called.
/// </summary>
public class ClickMe : MonoBehaviour
{
    public void ClickedOn()
    {
        Destroy(gameObject);
    }
}
