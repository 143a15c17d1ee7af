/*
 * Floating bubble that gets a random push whenever its upward speed drops to 50 or less, and is
 * destroyed once it passes y 800 or goes beyond x ±430.
 */
using UnityEngine;

public class BubleScript : MonoBehaviour
{
    void Update()
    {
        if (gameObject.GetComponent<Rigidbody2D>().velocity.y <= 50)
        {
            ChangePhisics();
        }

        if (transform.position.y >= 800 || transform.position.x >= 430 || transform.position.x <= -430)
        {
            Destroy(gameObject);
        }
    }

    void ChangePhisics()
    {
        // Integer ranges exclude the top value, so the push is -50..49 sideways and 100..999
        // upward.
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-50, 50), Random.Range(100, 1000)));
    }
}
