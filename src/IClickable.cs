/*
 * The contract for objects that react when Clicks raycasts onto them with the mouse.
 */
using UnityEngine;

public interface IClickable
{
    void Clicked();
}
