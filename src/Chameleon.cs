/*
 * Chameleon that catches a ball with its tongue, takes a colour from the ball's type, and fires
 * the ball left with a force charged by how long the mouse is held. OnTriggerEnter starts the
 * catch. Update animates the tongue and the charge bulbs. OnMouseDown starts charging and
 * OnMouseUp releases the ball. The Wait coroutine reopens the chameleon two seconds later. There
 * is no time limit, so a ball stays held until the player releases it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Chameleon : MonoBehaviour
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

    /// <summary>
    /// Animator colour code: 1 for blue or clock bonus, 2 for red or heart bonus, 3 for orange, 4
    /// for violet. Any other type keeps the code from the previous catch.
    /// </summary>
    int color;

    bool isHolding;
    bool isPressed;
    float timer;
    bool startTimer;
    public List<GameObject> bulbs;
    /// <summary>
    /// Launch force: 400 for a short press. Update raises it as charge time grows, and it resets to
    /// 400 after each release.
    /// </summary>
    public float force = 400;

    /// <summary>
    /// Index 0 is the catching trigger and index 1 the collider active only while holding; the
    /// GameObject needs at least two BoxColliders.
    /// </summary>
    List<BoxCollider> coliders;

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
        // Only one ball is held at a time: a catch starts only while both Eat and Hold are false.
        if (colider.gameObject.tag == "ball" && animator.GetBool("Eat") == false && animator.GetBool("Hold") == false)
        {
            if (colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.Blue || colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.BonusClock)
            {
                color = 1;
            }

            if (colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.Red || colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.BonusHeart)
            {
                color = 2;
            }

            if (colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.Orange)
            {
                color = 3;
            }

            if (colider.gameObject.GetComponent<Ball>().ballType == Ball.Type.Violet)
                color = 4;
            
            Ball ball = colider.gameObject.GetComponent<Ball>();
            ball.eated = true;
            InitializeTongueAnimation(colider.transform.position);
            animator.SetBool("Eat", true);
            animator.SetBool("Hold", true);
            InitializeEatingBall(ref colider);
            
            isHolding = true;
            if (GameController.Instance.UserDataManager.SoundEffects && gameObject.GetComponent<AudioSource>())
            {
                gameObject.GetComponent<AudioSource>().Play();
            }

            coliders[0].enabled = false;
            coliders[1].enabled = true;
        }
    }

    void OnMouseDown()
    {
        // A press counts only while a ball is held; the charge timer runs from here until
        // OnMouseUp.
        if (isHolding)
        {
            isPressed = true;
            startTimer = true;
        }
    }

    void OnMouseUp()
    {
        if (isPressed)
        {
            // Disables the holding collider at once, so no further press can start a charge before
            // Wait reopens the chameleon.
            coliders[1].enabled = false;
            animator.SetTrigger("Spit");
            eatingBall.GetComponent<Rigidbody>().isKinematic = false;
            eatingBall.GetComponent<Rigidbody>().useGravity = true;
            eatingBall.GetComponent<Ball>().eated = false;
            // Fires left with the charged force; for example, releasing after 1.2 s of holding
            // uses 800.
            eatingBall.GetComponent<Rigidbody>().AddForce(Vector3.left.normalized * force);
            startTimer = false;
            force = 400;
            isPressed = false;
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
        // From tick 5 on, the held ball moves a quarter of the remaining distance to the tongue
        // origin each frame.
        if (elapsedTimeTongue >= time2Tongue / 2)
            ball.transform.position = Vector2.Lerp(eatingBall.transform.position, new Vector2(tongue.transform.position.x, tongue.transform.position.y), 0.25f);
    }

    void UpdateTongue(GameObject tongue, int elapsedTimeTongue)
    {
        int time2MakeAnimation = time2Tongue / 2 + 1;
        // Same grow-then-shrink mapping as Catcher: with a divisor of 6, ticks 0–6 lengthen the
        // tongue and ticks 7–11 shorten it from 5 back to 1.
        int cutElapsedTimeTongue = elapsedTimeTongue - elapsedTimeTongue / time2MakeAnimation * (elapsedTimeTongue % time2MakeAnimation) * 2;
        float pixelCutLength = tongueLength / time2MakeAnimation * cutElapsedTimeTongue;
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
        if (startTimer)
        {
            timer += Time.deltaTime;
        }
        // While not charging, the timer and all three bulbs are reset every frame, so bulbs needs
        // at least three entries.
        if (!startTimer)
        {
            timer = 0;
            bulbs[0].GetComponent<Animator>().SetBool("On", false);
            bulbs[1].GetComponent<Animator>().SetBool("On", false);
            bulbs[2].GetComponent<Animator>().SetBool("On", false);
        }
        // Charge stages: under 0.5 s the force stays 400, then becomes 600, 800, and 1000 from 1.5
        // s, with each stage lighting one more bulb.
        if (timer >= 0.5 && timer < 1f)
        {
            bulbs[0].GetComponent<Animator>().SetBool("On", true);
            force = 600;
        }
        if (timer >= 1f && timer < 1.5)
        {
            bulbs[1].GetComponent<Animator>().SetBool("On", true);
            force = 800;
        }
        if (timer >= 1.5)
        {
            bulbs[2].GetComponent<Animator>().SetBool("On", true);
            force = 1000;
        }

        if (animator.GetBool("Eat") && elapsedTimeTongue <= time2Tongue)
        {
            // The colour is passed to the animator only during the tongue cycle.
            animator.SetInteger("Color", color);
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
    }

    /// <summary>
    /// Two seconds after a release, clears isHolding and Hold and restores the catching collider.
    /// </summary>
    System.Collections.IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        isHolding = false;
        animator.SetBool("Hold", false);
        coliders[0].enabled = true;
        coliders[1].enabled = false;
    }
}
