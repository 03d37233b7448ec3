/*
 * A clickable projectile that, on any collision, knocks the struck body away from it with an
 * impulse at the contact point and then destroys itself; a click also removes it.
 */
using System;
using UnityEngine;

public class Banana : MonoBehaviour, IClickable
{
    private void OnCollisionEnter(Collision collide)
    {
        collide.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(Vector3.Normalize(collide.gameObject.transform.position - gameObject.transform.position) * 10, 
            collide.GetContact(0).point, ForceMode.Impulse);
        Destroy(gameObject);
    }
    
    public void Clicked()
    {
        Destroy(gameObject);
    }
}
