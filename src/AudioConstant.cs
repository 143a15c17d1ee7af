/*
 * Each frame, while sound effects are enabled, turns this object's AudioSource on below height 700
 * and off above it; with sound effects off the source is left as it was.
 */
using UnityEngine;

public class AudioConstant : MonoBehaviour
{
    void Update()
    {
        if (GameController.Instance.UserDataManager.SoundEffects)
        {
            if (gameObject.transform.position.y < 700)
            {
                gameObject.GetComponent<AudioSource>().enabled = true;
                // Volume falls linearly with distance from x = 0: x = 0 gives 1, x = ±600 gives
                // 0.5, x = ±1200 gives 0.
                gameObject.GetComponent<AudioSource>().volume = (1200 - Mathf.Abs(transform.position.x)) / 1200;
            }
            else
            {
                gameObject.GetComponent<AudioSource>().enabled = false;
            }
        }
    }
}
