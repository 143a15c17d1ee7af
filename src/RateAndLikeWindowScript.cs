/*
 * Slides a rate-and-like panel on and off screen with iTween, and the play button only hides it.
 * Every move ignores time scale, so the panel still animates while the game is paused.
 */
using UnityEngine;

public class RateAndLikeWindowScript : MonoBehaviour {

    public UIButton playButton;

    // Use this for initialization
    void Start()
	{
        // playButton must be assigned before Start, or this subscription throws.
        playButton.onClickButton += playButton_onClickButton;
	}

    void buyButton_onClickButton(GameObject sender)
    {
        Hide();
        if (GameController.GameType == GameController.eGameVersion.InAppPurchase)
        {
            OnIAP();
        }
    }
    void OnIAP()
    {
    }
    void OnTrial()
    {
    }

    void playButton_onClickButton(GameObject sender)
    {
        
        Hide();
    }

	internal void LocalUpdate()
    {
	
	}

    public void Hide()
    {
        // y 1160 is the hidden position and 249 the shown one; HideFast makes the same move in
        // half the time.
        iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 1160f, "time", 0.8f, "easetype", iTween.EaseType.easeInQuint));
    }

    public void HideFast()
    {
        iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 1160f, "time", 0.4f, "easetype", iTween.EaseType.easeInQuint));
        
    }
    public void Show()
    {
        iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 249f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));
    }

    public void ShowWithDelay(float delayTime)
    {
        // delayTime is the number of seconds before the 1.2-second slide starts.
        iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 249f, "delay", delayTime, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));

    }
}
