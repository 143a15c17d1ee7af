/*
 * Game ball component that records its type and plays a speed-scaled sound when it hits a border
 * or another ball. It destroys itself on reaching the bottom border or after lingering slowly for
 * two seconds. Every removal goes through DestroyBall, which reports the ball to the level
 * controller before the GameObject is destroyed.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Colour values start at 0 and the bonus and special kinds start at 101, so IsBonus can
    /// separate them with one comparison; new colours must stay below 101.
    /// </summary>
    public enum Type
    {
        Orange,
        Red,
        Green,
        Violet,
        Blue,
        Yellow,
        BonusClock = 101,
        BonusHeart,
        BonusDoubleSegment,
        BubleGum,
        ExplodingBall,
        BouncyBall,
    }

    public int ballIndex;
    public bool isAnimationBall = false;
    public Type ballType;
    public PhysicMaterialCombine frictionCombine;
    private AudioSource audioSource;

    /// <summary>
    /// Set while a catcher holds the ball, which pauses the idle self-destruct timer in Update.
    /// </summary>
    public bool eated;
    public GameObject explosionSprite;
    private Animator explosionAnimation;
    private float elapsedTimeDestroy;
    public float bouncinessCount = 0;

    public float dynamicFriction = 0.7f;
    public float staticFriction = 0.7f;
    public float bounciness = 0.8f;
    public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Multiply;
    float timeDestroy = 2f;


    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public bool IsBonus()
    {
        return (int)ballType > 100;
    }

    void OnCollisionEnter(Collision collision)
    {
        bouncinessCount++;
        if (collision.gameObject.tag.Equals("BorderBottom"))
        {
            DestroyBall();
        }
        else if (collision.gameObject.tag.Equals("Border") || collision.gameObject.tag.Equals("ball"))
        {
            if (GameController.Instance.UserDataManager.SoundEffects)
            {
                float velocity = gameObject.GetComponent<Rigidbody>().velocity.magnitude;
                // Hits at speed 80 or below make no sound. Above that the volume is speed / 500,
                // so a speed of 250 gives 0.5 and 500 or more gives full volume.
                if (audioSource != null && velocity > 80)
                {
                    audioSource.volume = Mathf.Abs(velocity / 500);
                    audioSource.Play();
                }
            }
        }
    }

    void Update()
    {
        // The self-destruct timer only advances while the ball moves at 60 or slower, sits at or
        // below height 700, and is neither held nor an animation ball. Any other frame restarts
        // it, so the ball explodes only after two continuous seconds in this state.
        if (transform.GetComponent<Rigidbody>().velocity.magnitude <= 60)
        {
            if (gameObject.transform.position.y <= 700 && !eated && !isAnimationBall)
            {
                elapsedTimeDestroy += Time.deltaTime;
                if (elapsedTimeDestroy >= timeDestroy)
                {
                    InstantiateExplosion();
                    DestroyBall();
                    elapsedTimeDestroy = 0f;
                }
            }
            else
            {

                elapsedTimeDestroy = 0f;
            }
        }
        else
        {
            elapsedTimeDestroy = 0f;
        }
    }

    public void DestroyBall()
    {
        // The level controller is notified before destruction, so it still receives a live
        // reference to this ball.
        GameController.Instance.LevelController.OnBallDestroy(this);
        Destroy(this.gameObject);
    }

    public void InstantiateExplosion()
    {
        Instantiate(explosionSprite, gameObject.transform.position + new Vector3(0, 0, -50), Quaternion.Euler(Vector3.zero));
    }
}
