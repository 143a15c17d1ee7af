/*
 * Trigger that replaces each ball entering it with a random special ball at the exit point. Update
 * takes a fresh integer roll every frame. OnTriggerEnter uses whichever roll is current to pick
 * the replacement, then destroys the original ball through DestroyBall.
 */
using UnityEngine;

public class BallChanger : MonoBehaviour
{
    public GameObject changerExit;
    public Vector3 vectorToMove;
    /// <summary>
    /// Holds 0 until the first Update. That value matches none of the ranges, so a ball entering
    /// before then passes through unchanged.
    /// </summary>
    private float instansiateRandom;
    public int randomLimit = 101;
    public GameObject flyingBall;
    public GameObject bubbleGum;
    public GameObject explodingBall;
    public GameObject bouncyBall;

    void OnTriggerEnter(Collider colider)
    {
        if (colider.gameObject.tag.Equals("ball"))
        {
            // With the default randomLimit of 101, rolls 1–100 split into 10% flying ball, 10%
            // bubble gum, 10% bouncy ball and 70% exploding ball. Rolls above 100 from a larger
            // limit match nothing.
            if (instansiateRandom >= 1 && instansiateRandom <= 10)
            {
                // The flying ball gets default rotation and no inherited speed. The other three
                // take the exit's rotation and leave along its right axis at the incoming ball's
                // speed.
                Instantiate(flyingBall, changerExit.transform.position + vectorToMove, Quaternion.Euler(0, 0, 0));
                colider.GetComponent<Ball>().DestroyBall();
            }

            if (instansiateRandom >= 11 && instansiateRandom <= 20)
            {
                GameObject buble = Instantiate(bubbleGum, changerExit.transform.position, changerExit.transform.rotation);
                buble.GetComponent<Rigidbody>().velocity = changerExit.transform.right * colider.GetComponent<Rigidbody>().velocity.magnitude;
                colider.GetComponent<Ball>().DestroyBall();
            }

            if (instansiateRandom >= 21 && instansiateRandom <= 30)
            {
                GameObject bouncy = Instantiate(bouncyBall, changerExit.transform.position, changerExit.transform.rotation);
                bouncy.GetComponent<Rigidbody>().velocity = changerExit.transform.right * colider.GetComponent<Rigidbody>().velocity.magnitude;
                colider.GetComponent<Ball>().DestroyBall();
            }

            if (instansiateRandom >= 31 && instansiateRandom <= 100)
            {
                GameObject exploding = Instantiate(explodingBall, changerExit.transform.position, changerExit.transform.rotation);
                exploding.GetComponent<Rigidbody>().velocity = changerExit.transform.right * colider.GetComponent<Rigidbody>().velocity.magnitude;
                colider.GetComponent<Ball>().DestroyBall();
            }
        }
    }   

    void Update()
    {
        // Integer Range excludes the upper bound, so the default limit gives rolls from 1 to 100.
        instansiateRandom = Random.Range(1, randomLimit);
    }
}
