/*
 * Latches ballInside to true when the first ball enters the trigger; nothing here resets it, and
 * subclasses may override the handler.
 */
using UnityEngine;

public class PipeGreenColiderDetecting : MonoBehaviour {
    public bool ballInside;
    protected virtual void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag.Equals("ball"))
        {
            Debug.Log("OnCollisionEnter");
            if (!ballInside)
            {
                ballInside = true;
            }

        }
    }
}
