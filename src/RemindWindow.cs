/*
 * Shows a reminder panel on every third counted launch. Start increments a launch count stored in
 * PlayerPrefs; once it reaches 3, it resets the count to 0, activates the blocking area and slides
 * the panel in after showDelay. The play button calls GameController.Instance.OpenRate and hides
 * the panel, and clicking the block area just hides it.
 */
using UnityEngine;

public class RemindWindow : MonoBehaviour {
	public UIButton playButton;
	/// <summary>
	/// Static, so it survives scene reloads, and a launch is counted only the first time Start runs
	/// in a process.
	/// </summary>
	public static bool isApplicationStarted;
	public float showDelay;
	public UIButton blockArea;
	
	// Use this for initialization
	void Start () {
		blockArea.gameObject.SetActive(false);
		
		playButton.onClickButton += new GameObjectDelegate(PlayButton_onClickButton);
		blockArea.onClickButton += new GameObjectDelegate(HideButton_onClickButton);
		
		// Counting is skipped when the stored XmasLevelRate float equals the constant, or after
		// the first Start in this run.
		if((PlayerPrefs.GetFloat("XmasLevelRate", 0.0f) != 0.221194f) && !isApplicationStarted)
		{
			AddApplicationOppenings();
			
			if(IsApplicationOpenedThirdTime())
			{
				RestartApplicationOpeningCount();
				blockArea.gameObject.SetActive(true);
				ShowWithDelay(showDelay);
			}
		}

		isApplicationStarted = true;
	}

	private void PlayButton_onClickButton(GameObject sender)
	{
		GameController.Instance.OpenRate();
		Hide();
	}
	
	private void AddApplicationOppenings()
	{
		// GetInt returns 0 for a missing key, so the first launch stores 1; the third stores 3,
		// which triggers the panel and a reset.
		PlayerPrefs.SetInt("ApplicationOpen", PlayerPrefs.GetInt("ApplicationOpen") + 1);
		PlayerPrefs.Save();
	}
	
	private bool IsApplicationOpenedThirdTime()
	{
		Debug.Log(PlayerPrefs.GetInt("ApplicationOpen"));
		if(PlayerPrefs.GetInt("ApplicationOpen") >= 3)
			return true;
		return false;
	}
	
	private void RestartApplicationOpeningCount()
	{
		PlayerPrefs.SetInt("ApplicationOpen", 0);
		PlayerPrefs.Save();
	}

	private void HideButton_onClickButton(GameObject sender)
	{
		Hide();
	}

	public void Hide()
	{
		blockArea.gameObject.SetActive(false);
		// With ignoretimescale these tweens keep running when Time.timeScale is 0; ShowWithDelay
		// omits that flag.
		iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true,"y", 1160.0f, "time", 0.8f, "easetype", iTween.EaseType.easeInQuint));		
	}

	public void HideFast()
	{
		iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 1160.0f, "time", 0.4f, "easetype", iTween.EaseType.easeInQuint));		
	}

	public void Show()
	{
		iTween.MoveTo(gameObject, iTween.Hash("ignoretimescale", true, "y", 249.0f, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));		
	}

	public void ShowWithDelay(float delayTime)
	{	
		iTween.MoveTo(gameObject, iTween.Hash("y", 249.0f, "delay", delayTime, "time", 1.2f, "easetype", iTween.EaseType.easeOutQuint));		
	}
}
