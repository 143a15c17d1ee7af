/*
 * Bucket that sinks as balls land in it and floats back toward its start height; reaching height
 * -200 ends the level. Ball hits feed FixedUpdate through moveDown and motionMultiplier. Reaching
 * the bottom clears allowMoveUp and allowMoveDown, which starts the completion sequence.
 */
using UnityEngine;

public class Bucket : MonoBehaviour
{
    public GameObject parent;
    public GameObject freddy;
    public GameObject levelController;
    public GameObject pipeMachine;
    public float timeToMoveUp;
    public float amountToMoveDown;
    public float amountToMoveUp;
    bool moveDown;
    bool allowMoveUp;
    bool allowMoveDown;
    Vector3 startPosition;
    float endPositionHeight;
    float elapsedTimeToMove;
    float elapsedTimeToWait;
    float timeToWait;
    int motionMultiplier;

    void OnTriggerEnter(Collider colider)
    {
        if (colider.gameObject.tag.Equals("ball"))
        {
            moveDown = true;
            colider.GetComponent<Ball>().DestroyBall();
            // Counts the balls caught in the current sinking window; each extra ball speeds up the
            // descent.
            motionMultiplier++;
        }
    }

    void Start()
    {
        endPositionHeight = -200f;
        motionMultiplier = 0;
        elapsedTimeToMove = 0;
        timeToWait = 2f;
        moveDown = false;
        allowMoveUp = true;
        allowMoveDown = true;
        startPosition = parent.transform.position;
    }

    void FixedUpdate()
    {
        if (moveDown && allowMoveDown)
        {
            elapsedTimeToMove += Time.deltaTime;

            // For timeToMoveUp seconds after a catch, the bucket drops amountToMoveDown times the
            // catch count each physics step. For example, two quick catches with an amount of 1
            // drop it 2 units per step. After the window ends, the timer and count reset.
            if (elapsedTimeToMove <= timeToMoveUp)
            {
                parent.transform.Translate(Vector3.down * amountToMoveDown * motionMultiplier);
            }
            else
            {
                elapsedTimeToMove = 0;
                moveDown = false;
                motionMultiplier = 0;
            }
        }

        // Runs every step alongside sinking, so the net motion is the difference between the two
        // until the bucket is back at its start height.
        if ((parent.transform.position.y < startPosition.y) && allowMoveUp)
        {
            parent.transform.Translate(Vector3.up * amountToMoveUp);
        }

        // Reaching the bottom sets the level time, freezes both motions, stops the pipe machine,
        // disables freddy's collider and stops the bucket animation.
        if (parent.transform.position.y <= endPositionHeight)
        {
            levelController.GetComponent<LevelController>().levelTime = 6;
            allowMoveUp = false;
            allowMoveDown = false;
            pipeMachine.GetComponent<PipeMachineScript>().isStop = true;
            freddy.GetComponent<BoxCollider>().enabled = false;
            parent.GetComponent<Animator>().SetBool("StopMotion", true);
        }

        // Two seconds after the bottom is reached, each following physics step fires the jump
        // trigger, lifts the bucket and freddy by twice amountToMoveDown, and sets
        // MissionComplete.
        if (allowMoveDown == false && allowMoveUp == false)
        {
            elapsedTimeToWait += Time.deltaTime;

            if (elapsedTimeToWait >= timeToWait)
            {
                freddy.GetComponentInChildren<Animator>().SetTrigger("BucketJump");
                parent.transform.Translate(Vector3.up * amountToMoveDown * 2f);
                freddy.transform.Translate(Vector3.up * amountToMoveDown * 2f);
                levelController.GetComponent<LevelController>().MissionComplete = true;
            }
        }
    }
}
