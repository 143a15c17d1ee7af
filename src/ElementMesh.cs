/*
 * Plays this object's AudioSource when a ball collides with it and sound effects are on, with the
 * volume set from the ball's speed.
 */
using UnityEngine;
using System;

public class ElementMesh : MonoBehaviour
{

    AudioSource audioSource;
    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag.Equals("ball") && GameController.Instance.UserDataManager.SoundEffects)
        {
            float magnitude = collision.gameObject.GetComponent<Rigidbody>().velocity.magnitude;

            if (audioSource != null)
            {
                // Only hits faster than 80 make a sound; the volume is speed divided by 500, so a
                // ball at 250 plays at 0.5.
                if (magnitude > 80)
                {
                    audioSource.volume = Mathf.Abs(magnitude / 500);
                    audioSource.Play();
                }
            }

        }
    }

}
