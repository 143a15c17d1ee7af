/*
 * Controls a tutorial window that slides vertically in real time. Show moves it on screen and Hide
 * moves it off, with positions chosen by the isLongTutorial and isLong flags. Play hides it and
 * returns the level to its Normal state. The optional Buy button hides it, opens the panel for the
 * system language and shows the summary layer.
 */
using UnityEngine;

public class TutorialWindowScript : MonoBehaviour {
	public UIButton playButton, buyButton;
    public PanelController PanelController;
	public PanelController PanelControllerEng;

	public bool isBuyButton;
	private float timer = 0;
	public bool isLongTutorial;
	public bool isLong;
	public bool trialWindow;
	public BuyFullVersion buyfullversion;

	public IAP currentIAP = IAP.Chapters_2_3;

	void Start () {
		playButton.onClickButton += playButton_onClickButton;
		
		// Buy is optional; without it, only Play is wired.
		if(buyButton)
			buyButton.onClickButton += buyButton_onClickButton;
    }
	
	void buyButton_onClickButton (GameObject sender)
    {
        Hide ();
        // A Polish system language opens PanelController; any other language opens
        // PanelControllerEng.
        if (Application.systemLanguage == SystemLanguage.Polish) {
            PanelController.OpenPanel ();
		} else {
			PanelControllerEng.OpenPanel ();
		}
		// Needs an object tagged SummaryLayer with a SummaryLayer component; its Show saves the
		// result and starts the summary sequence.
		GameObject.FindWithTag ("SummaryLayer").GetComponent<SummaryLayer> ().Show ();
	}
    
    void OnIAP()
    {
		// Looks up BuyFullVersion on this object each time, replacing any value set in the
		// inspector.
		buyfullversion = gameObject.GetComponent<BuyFullVersion>();
		buyfullversion.ButtonPressed();
    }

    void OnTrial()
    {

    }
	
	void playButton_onClickButton (GameObject sender)
    {
		Hide ();

		// Hide only starts a tween, so the level resumes while the window is still sliding away.
		GameController.Instance.LevelController.ChangeState (LevelController.State.Normal);
	}
	
	internal void LocalUpdate ()
	{
	}
	
	public enum IAP
	{
		Chapters_2_3,
		Chapters_4_5
	}

	public void Hide () {
		if(isLongTutorial){
			// A long tutorial hides at 1500 and any other at 1160; isLong has no effect on hiding.
			iTween.MoveTo (gameObject, iTween.Hash("ignoretimescale", true, "y", 1500f, "time", 0.8f, "easetype", iTween.EaseType.easeInQuint));
		}else{
			iTween.MoveTo (gameObject, iTween.Hash("ignoretimescale", true, "y", 1160f, "time", 0.8f, "easetype", iTween.EaseType.easeInQuint));
		}
	}
	
	/// <summary>
	/// A long tutorial slides to 101; otherwise isLong chooses -5 or 140.
	/// </summary>
	public void Show() {
		if(isLongTutorial){
			iTween.MoveTo (gameObject, iTween.Hash("ignoretimescale", true, "y", 101f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));
		}
		else if(isLong){
			iTween.MoveTo (gameObject, iTween.Hash("ignoretimescale", true, "y", -5f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));
		}else{
			iTween.MoveTo (gameObject, iTween.Hash("ignoretimescale", true, "y", 140f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));
		}
	}

	public bool GetIsTrial()
	{
		return true;
	}
}
