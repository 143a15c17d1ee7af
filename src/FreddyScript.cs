/*
 * Drives the character that eats balls falling into its trigger collider. Each eaten ball plays a
 * tongue-and-swallow animation and, unless it is a bonus, counts toward maxEatingBall, which turns
 * the arrow and tints the red glass. Reaching the limit starts a timed death. Bonus balls skip the
 * count and are reported through OnBonusEaten instead. OnTriggerEnter only starts an eat; the
 * owner must call LocalUpdate every frame, which then advances the tongue in fixed ticks until it
 * retracts and the ball is destroyed. The animator bools "Alive" and "Eat" are the shared state
 * that gates both paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FreddyScript : MonoBehaviour
{
    public Animator animator;

    public bool alive = true;
    public bool isFunyDie;
    public bool playAnimationDead;
    public bool underWater;
    public bool isFreeEating;

    /// <summary>
    /// Tick length in seconds. elapsedTimeTongue advances at most one tick per LocalUpdate call,
    /// and only once this much time has built up.
    /// </summary>
    private float timeFrame = 0.016f;
    /// <summary>
    /// Last tick of the tongue animation. The eat finishes on the first frame after
    /// elapsedTimeTongue passes this value, so the default of 10 gives ticks 0 to 10.
    /// </summary>
    private int time2Tongue = 10;
	
    /// <summary>
    /// Local x-scale per unit of tongue length. It converts the distance to the ball into a scale.
    /// </summary>
    private float tongueScalePPixel = 0.0029f;
    private int arrowAngleStep = 20;

    public List<GameObject> tongue;
    private float elapsedTimeFrame;
    private int elapsedTimeTongue;
    private float tongueLength;

    private GameObject eatingBall;
    private bool isEating;

    public GameObject arrow;
    public GameObject redGlass;
    private SpriteRenderer redGlassSprite;

    public event Action <Ball.Type> OnBonusEaten;

    /// <summary>
    /// Must be nonzero, because Start divides by it.
    /// </summary>
    public int maxEatingBall = 10;
    private int countEatingBall;
    

    /// <summary>
    /// Seconds between the animator's "Alive" going false and the public alive flag turning false.
    /// </summary>
    private float time2Die = 4.8f;
    private float currentTime2Die;

    private float elapsedTimeToChew;
    private bool startCountChewing;

    void Start ()
    {
        // Integer division: with maxEatingBall 10, each counted ball turns the arrow 20 degrees,
        // so a full count adds up to 200 degrees. A limit above 200 gives a step of 0.
        arrowAngleStep = 200 / maxEatingBall ;
        time2Tongue = 10;

        if (gameObject.GetComponent <Animator> ())
        {
            animator = gameObject.GetComponent <Animator> ();
        }
        animator.SetBool ("UnderWater", underWater);
        animator.SetBool ("isFunnyDie", isFunyDie);

        redGlassSprite = redGlass.GetComponent <SpriteRenderer> ();
        // The red glass starts invisible. Its alpha later rises by 0.2 per counted ball.
        redGlassSprite.material.color = new Color (1, 1, 1, 0f);

    }

    public void LocalUpdate ()
    {
        // The limit is only checked between eats, so the ball that reaches it first finishes its
        // tongue animation.
        if (countEatingBall >= maxEatingBall && !animator.GetBool ("Eat") && animator.GetBool ("Alive"))
        {
            animator.SetBool ("Alive", false);
            GameController.Instance.LevelController.pipeMachine.isStop = true;
        }

        if (!animator.GetBool ("Alive"))
        {
            // Death timer. After 4.8 s, alive becomes false, and
            // LevelController.CheckGameConditions reads that to open the summary.
            currentTime2Die += Time.deltaTime;
            if (currentTime2Die >= time2Die)
            {
                alive = false;
                currentTime2Die = 0f;
            }
            else
                if ((currentTime2Die >= time2Die / 2.2f) && (currentTime2Die <= time2Die / 2f) && !GetComponents <AudioSource> () [1].isPlaying && GameController.Instance.UserDataManager.SoundEffects)
                {
                    // The second AudioSource plays in the window from about 2.18 s to 2.4 s of the
                    // death timer (4.8/2.2 to 4.8/2). It plays only if sound effects are on and it
                    // isn't already playing.
                    GetComponents <AudioSource> () [1].Play ();
                }
        }        

        if (isEating && animator.GetBool ("Alive"))
        {
            // Ticks 0 through time2Tongue play the animation. The first frame with a larger tick
            // falls through to clean-up.
            if (animator.GetBool ("Eat") && elapsedTimeTongue <= time2Tongue)
            {
                elapsedTimeFrame += Time.deltaTime;
                if (elapsedTimeFrame >= timeFrame)
                {
                    elapsedTimeTongue++;
                    elapsedTimeFrame = 0f;
                }

                UpdateTongue (tongue [1], elapsedTimeTongue);
                UpdateEatingsBall (eatingBall, elapsedTimeTongue);
            }
            else
            {
                // Clean-up resets the tongue, destroys the eaten ball and clears "Eat", which
                // reopens OnTriggerEnter and the limit check.
                elapsedTimeTongue = 0;
                TongueZeroParametres ();
                eatingBall.GetComponent<Ball> ().DestroyBall ();

                isEating = false;

                animator.SetBool ("Eat", false);
            }
        }
        // After Chewing, the collider stays disabled for 10 s of LocalUpdate time, so no ball can
        // trigger an eat meanwhile.
        if (startCountChewing)
        {
            elapsedTimeToChew += Time.deltaTime;
            if (elapsedTimeToChew >= 10f)
            {
                gameObject.GetComponent <Collider> ().enabled = true;
                elapsedTimeToChew = 0f;
                startCountChewing = false;
            }
        }       
    }

    void OnTriggerEnter (Collider colider)
    {
        // A ball is only taken while alive and not already eating, so only one eat runs at a time.
        if (colider.gameObject.tag == "ball" && animator.GetBool ("Alive") && !animator.GetBool ("Eat"))
        {
            Ball ball = colider.gameObject.GetComponent<Ball> ();
            ball.eated = true;

            // Bonus balls don't count toward maxEatingBall and don't move the arrow.
            if (ball.IsBonus ())
            {
                OnBonusEaten (ball.ballType);
            }
            else
            {
                countEatingBall++;
                iTween.RotateAdd (arrow, new Vector3 (0.001f, 0.001f, -arrowAngleStep), 1f);
                // Alpha is count/5, e.g. 3 balls give 0.6. The glass reaches full alpha at five
                // balls.
                redGlassSprite.material.color = new Color (1, 1, 1, countEatingBall / 5f);
                animator.SetInteger ("CountEatingBall", countEatingBall);
            }


            isEating = true;
            // The tongue is aimed and measured from the ball's position at contact. The ball is
            // then frozen (gravity off, kinematic) so it stays where the tongue points.
            InitializeTongueAnimation (colider.transform.position);
            if (animator)
            {
                animator.SetBool ("Eat", true);
            }
            InitializeEatingBall (ref colider);
            if (GameController.Instance.UserDataManager.SoundEffects)
            {
                GetComponents <AudioSource> () [0].Play ();
            }
        }
    }

    private void InitializeTongueAnimation (Vector3 positionBall)
    {
        tongue [1].SetActive (true);

        Vector3 tonguePosition = new Vector3 (tongue [1].transform.position.x, tongue [1].transform.position.y);
        tongue [1].transform.localEulerAngles = new Vector3 (0, 0, Utilities.RotateAngle (tonguePosition, positionBall));
        // Full length the tongue reaches at its peak tick in UpdateTongue.
        tongueLength = Mathf.Abs ((tonguePosition - positionBall).magnitude);
    }

    private void InitializeEatingBall (ref Collider ball)
    {
        eatingBall = ball.gameObject;
        eatingBall.gameObject.GetComponent <Rigidbody> ().useGravity = false;
        eatingBall.gameObject.GetComponent <Rigidbody> ().isKinematic = true;
    }

    private void TongueZeroParametres ()
    {
        tongue [1].SetActive (false);
        // A near-zero scale and angle keep the tongue collapsed until the next
        // InitializeTongueAnimation.
        tongue [1].transform.localScale = new Vector3 (0.001f, 0.001f, 0.001f);
        tongue [1].transform.localEulerAngles = new Vector3 (0.001f, 0.001f, 0.001f);
    }

    private void UpdateEatingsBall (GameObject ball, int elapsedTimeTongue)
    {
        // From tick time2Tongue/2 (5 by default), the ball moves one sixth of its remaining
        // distance toward the tongue base each frame. It also shrinks by 5 per axis until its x
        // scale goes negative.
        if (elapsedTimeTongue >= time2Tongue / 2)
        {
            ball.transform.position = Vector2.Lerp (eatingBall.transform.position, new Vector2 (tongue [1].transform.position.x, tongue [1].transform.position.y), 1 / 6f);
            if (ball.transform.localScale.x >= 0)
            {
                ball.transform.localScale -= new Vector3 (5f, 5f);
            }
        }
    }

    private void UpdateTongue (GameObject tongue, Int32 elapsedTimeTongue)
    {
        // With the default time2Tongue of 10, step is 6.
        Int32 step = time2Tongue / 2 + 1;
        // Rise-then-fall length. For ticks 0–5, elapsed/step is 0, so the cut equals the tick;
        // tick 6 gives 6 (full length). Ticks 7–10 give 5, 4, 3, 2 (e.g. 8 − 1·2·2 = 4), so the
        // tongue retracts.
        Int32 cutElapsedTimeTongue = (elapsedTimeTongue - elapsedTimeTongue / step * (elapsedTimeTongue % step) * 2);
        float pixelCutLength = tongueLength / step * cutElapsedTimeTongue;
		 
        float currentSize = pixelCutLength * tongueScalePPixel;

        tongue.transform.localScale = new Vector3 (currentSize, 1, 1);
    }

    public void BonusPoints ()
    {
        // Rewards eating few balls: 2 eaten gives (6 − 2)·10 = 40 points, while more than six
        // eaten gives a negative amount. The label appears 100 left and 200 above the character.
        int bonusPoints = (6 - countEatingBall) * 10;
        GameController.Instance.LevelController.OnPointsChange (bonusPoints, new Vector3 (transform.position.x - 100, transform.position.y + 200, transform.position.z));
        if (GameController.Instance.UserDataManager.SoundEffects)
        {
            // Enables the third AudioSource rather than calling Play on it.
            gameObject.GetComponents <AudioSource> () [2].enabled = true;
        }
    }

    public void ResetEatingBalls ()
    {
        // The heart bonus removes three counted balls, clamped at zero. It then turns the arrow
        // back to the absolute angle for the new count, e.g. 5 → 2 with a 20-degree step gives
        // −40.
        countEatingBall -= 3;
        if (countEatingBall > 0)
        {
            iTween.RotateTo (arrow, new Vector3 (0.001f, 0.001f, -arrowAngleStep * countEatingBall), 1f);
            Debug.Log ("ResetArrowRotate");
        }


        if (countEatingBall <= 0)
        {
            countEatingBall = 0;
            iTween.RotateTo (arrow, new Vector3 (0.001f, 0.001f, 0.001f), 1f);
        }

        animator.SetInteger ("CountEatingBall", countEatingBall);
        redGlassSprite.material.color = new Color (1, 1, 1, countEatingBall / 5f);
    }

    public void Chewing ()
    {
        // LocalUpdate re-enables the collider 10 s after this.
        gameObject.GetComponent <Collider> ().enabled = false;
        animator.SetTrigger ("Chew");
        startCountChewing = true;
    }

    public void ScratchAnimate ()
    {
        animator.SetBool ("Scratch", true);
    }

    public void Jump (bool isJump)
    {
        animator.SetBool ("Jump", isJump);
    }

}
