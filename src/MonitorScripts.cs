/*
 * Shows the next-ball preview and a counter read from LevelController: whole seconds left in a
 * timed level, or balls left in a ball-count level. LocalUpdate is called each Normal frame with
 * levelTime. It also lights red overlays as time runs low and punches the counter each time its
 * shown text changes.
 */
using UnityEngine;
using System;

public class MonitorScripts : MonoBehaviour
{
	public OTSprite ballPreview;
	public OTTextSprite timerCounter;
	public OTSprite texture;
	public GameObject red1Sprite;
	public GameObject red2Sprite;

 	public LevelController.LevelType levelType;

	/// <summary>
	/// Last counter text handled by the red-sprite methods, so each new value punches only once.
	/// </summary>
	private String lastValue = String.Empty;

	public void StartMonitor ()
	{
		this.ballPreview.alpha = 0.72f;
	}
	
	public void LocalUpdate (float levelTime)
	{
		string counterText = string.Empty;
		if (levelType == LevelController.LevelType.InTime)
		{
			// The cast truncates, e.g. 4.9 shows "4".
			counterText = ((Int32)levelTime).ToString ();
		}
		else if (levelType == LevelController.LevelType.InCountBall)
		{
			counterText = GameController.Instance.LevelController.countBalls.ToString ();
		}

		ChangeTimerText (counterText);

		// The thresholds use levelTime in both level types. At 2 s or less the second overlay
		// shows, at 5 s or less the first, and otherwise both are cleared.
		if (levelTime <= 2)
		{
			LastRedSprite (counterText);
		}
		else if (levelTime <= 5)
		{
			FirstRedSprite (counterText);
		}
		else
		{
			NormalSprite ();
		}
	}

	/// <summary>
	/// Changes the index of the frame.
	/// </summary>
	/// <param name='frameIndex'>
	/// Frame index.
	/// </param>
	public void ChangeFrameIndex (int frameIndex)
	{
		this.ballPreview.frameIndex = frameIndex;
	}
	
	/// <summary>
	/// Changes the timer text.
	/// </summary>
	/// <param name='timerCounterText'>
	/// Timer counter text.
	/// </param>
	public void ChangeTimerText (string timerCounterText)
	{
		this.timerCounter.text = timerCounterText;
	}

	public void NormalSprite ()
	{    
		this.red1Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		this.red2Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 0);
	}

	public void FirstRedSprite (string value)
	{
		// Acts only when the text differs from the last one, so the punch fires once per new
		// number rather than every frame.
		if (!lastValue.Equals (value))
		{
			this.red1Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			this.red2Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 0);
			lastValue = value;
			PunchScaleCounter (0.4f);
		}
	}

	public void LastRedSprite (string value)
	{
		if (!lastValue.Equals (value))
		{
			this.red1Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 0);
			this.red2Sprite.GetComponent <SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			lastValue = value;
			if (value.Equals ("0"))
			{
				PunchScaleCounter (0.5f);
			}
			else
			{
				PunchScaleCounter (0.5f);
			}
		}

	}

	public void PunchScaleCounter (float scale)
	{
		// Punches x and y by the given amount over 0.3 s.
		iTween.PunchScale (this.timerCounter.gameObject, new Vector3 (scale, scale, 1), 0.3f);
	}
}
