/*
 * Creature that catches a ball with an animated tongue, holds it, and spits it right when clicked
 * or after five seconds. OnTriggerEnter starts the catch, and Update drives the tongue frame by
 * frame and runs the hold timer. OnMouseDown releases the ball and starts Wait, which reopens the
 * catcher two seconds later. The animator's Eat and Hold flags double as state: a ball is only
 * caught while both are false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Catcher : MonoBehaviour
{
    public Animator animator;
    public GameObject tongue;

    private float tongueLength;
    private GameObject eatingBall;
    private int elapsedTimeTongue;
    private float elapsedTimeFrame;

    private int time2Tongue = 10;
    private float timeFrame = 0.016f;
    private float tongueScalePPixel = 0.0029f;

    private bool startTimer;
    private float timer;
    /// <summary>
    /// Index 0 is the catching trigger and index 1 is the collider enabled only while holding; the
    /// two are swapped on catch and on release. The GameObject needs at least two BoxColliders.
    /// </summary>
    List<BoxCollider> coliders;
    bool isPressed;

    void Start()
    {
        time2Tongue = 10;
        coliders = new List<BoxCollider>();
        foreach (var collider in gameObject.GetComponents<BoxCollider>())
        {
            coliders.Add(collider);
        }

        coliders[1].enabled = false;
    }

    void OnTriggerEnter(Collider colider)
    {
        if (colider.gameObject.tag == "ball" && animator.GetBool("Eat") == false && animator.GetBool("Hold") == false)
        {
            Ball ball = colider.gameObject.GetComponent<Ball>();
            ball.eated = true;
            InitializeTongueAnimation(colider.transform.position);
            animator.SetBool("Eat", true);
            // Makes the ball kinematic and gravity-free so Update can pull it along the tongue by
            // setting its position.
            InitializeEatingBall(ref colider);
            if (GameController.Instance.UserDataManager.SoundEffects && gameObject.GetComponent<AudioSource>())
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
            startTimer = true;
            coliders[0].enabled = false;
            coliders[1].enabled = true;
            animator.SetBool("Hold", true);
        }
    }

    void OnMouseDown()
    {
        // Acts only while holding; isPressed blocks repeat clicks until Wait has run.
        if (coliders[1].enabled && !isPressed)
        {
            isPressed = true;
            animator.SetTrigger("Spit");
            eatingBall.GetComponent<Rigidbody>().isKinematic = false;
            eatingBall.GetComponent<Rigidbody>().useGravity = true;
            eatingBall.GetComponent<Ball>().eated = false;
            // The release push is a fixed force of 100 to the right.
            eatingBall.GetComponent<Rigidbody>().AddForce(Vector3.right * 100);
            timer = 0;
            startTimer = false;
            StartCoroutine(Wait());
        }
    }

    void InitializeTongueAnimation(Vector3 positionBall)
    {
        tongue.SetActive(true);
        Vector3 tonguePosition = new Vector3(tongue.transform.position.x, tongue.transform.position.y);
        tongue.transform.localEulerAngles = new Vector3(0, 0, Utilities.RotateAngle(tonguePosition, positionBall));
        tongueLength = Mathf.Abs((tonguePosition - positionBall).magnitude);
    }

    void InitializeEatingBall(ref Collider ball)
    {
        eatingBall = ball.gameObject;
        eatingBall.gameObject.GetComponent<Rigidbody>().useGravity = false;
        eatingBall.gameObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    void UpdateEatingsBall(GameObject ball, int elapsedTimeTongue)
    {
        // From tick 5 on, the ball moves a quarter of the remaining distance toward the tongue
        // origin each frame.
        if (elapsedTimeTongue >= time2Tongue / 2)
            ball.transform.position = Vector2.Lerp(eatingBall.transform.position, new Vector2(tongue.transform.position.x, tongue.transform.position.y), 0.25f);
    }

    void UpdateTongue(GameObject tongue, int elapsedTimeTongue)
    {
        int time2MakeAnimation = time2Tongue / 2 + 1;
        // Turns the tick count into a grow-then-shrink length. With time2Tongue 10 the divisor is
        // 6, so ticks 0–6 give 0–6 and ticks 7–11 give 5, 4, 3, 2, 1.
        int cutElapsedTimeTongue = elapsedTimeTongue - elapsedTimeTongue / time2MakeAnimation * (elapsedTimeTongue % time2MakeAnimation) * 2;
        float pixelCutLength = tongueLength / time2MakeAnimation * cutElapsedTimeTongue;
        // Converts length to scale: for a 300-unit reach, the peak tick gives 300 / 6 * 6 * 0.0029
        // = 0.87.
        float currentSize = pixelCutLength * tongueScalePPixel;

        tongue.transform.localScale = new Vector3(currentSize, 1f, 1f);
    }

    void TongueZeroParametres()
    {
        tongue.SetActive(false);
        tongue.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        tongue.transform.localEulerAngles = new Vector3(0.001f, 0.001f, 0.001f);
    }

    void Update()
    {
        // A tick is counted every 0.016 s of frame time. Once the tick count passes 10, or when
        // not eating, the tongue is hidden and Eat is cleared, which allows the next catch once
        // Hold is also released.
        if (animator.GetBool("Eat") && elapsedTimeTongue <= time2Tongue)
        {
            elapsedTimeFrame += Time.deltaTime;

            if (elapsedTimeFrame >= timeFrame)
            {
                elapsedTimeTongue++;
                elapsedTimeFrame = 0;
            }

            UpdateTongue(tongue, elapsedTimeTongue);
            UpdateEatingsBall(eatingBall, elapsedTimeTongue);
        }
        else
        {
            elapsedTimeTongue = 0;
            TongueZeroParametres();
            animator.SetBool("Eat", false);
        }

        if (startTimer)
        {
            timer += Time.deltaTime;
            // After five seconds of holding, a ball still marked eaten explodes and is destroyed,
            // and then the normal release path runs.
            if (timer >= 5)
            {
                if (eatingBall.GetComponent<Ball>().eated)
                {
                    eatingBall.GetComponent<Ball>().InstantiateExplosion();
                    eatingBall.GetComponent<Ball>().DestroyBall();
                }
                OnMouseDown();
            }
        }
    }
    /// <summary>
    /// Two seconds after a release, clears isPressed and Hold and restores the catching collider so
    /// another ball can be taken.
    /// </summary>
    System.Collections.IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        isPressed = false;
        animator.SetBool("Hold", false);
        coliders[1].enabled = false;
        coliders[0].enabled = true;
    }
}
