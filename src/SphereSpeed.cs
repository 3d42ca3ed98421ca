/*
 * Stores the Rigidbody2D velocity of any collider named Sphere entering this trigger in a static
 * field.
 */
using UnityEngine;

public class SphereSpeed : MonoBehaviour {

    public static Vector2 sphereVelocity;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "Sphere")
        {
            sphereVelocity = collision.GetComponent<Rigidbody2D>().velocity;
        }
    }
}
