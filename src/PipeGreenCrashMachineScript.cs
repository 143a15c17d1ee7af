using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Runs a crash-machine loop for green balls. When destrBall reports a green ball and the machine
/// is empty, Update loads the machine and plays CrashMachine_001. A button click on a loaded
/// machine plays CrashMachine_002, counts the ball and makes freddy jump. A BallGreen object
/// entering this trigger lights the window for the current count, and one leaving while the last
/// window is lit completes the mission and opens the summary.
/// </summary>
public class PipeGreenCrashMachineScript : MonoBehaviour {
    public Animation animationComponent;
    public PointsColliderScript destrBall;
    public UIButton button;
    public List<GameObject> window;
    public GameObject ball;

    private bool ballInside;

    /// <summary>
    /// Starts at -1, so the first button press selects window[0]; a BallGreen trigger entry before
    /// any press would index -1.
    /// </summary>
    private int curentCountBall=-1;

    // Use this for initialization
    void Start () {
        GameController.Instance.LevelController.MissionComplete = false;
        button.onClickButton += button_onClickButton;
	}

    void button_onClickButton(GameObject sender)
    {
        if (ballInside)
        {
            animationComponent.Play("CrashMachine_002");
            ballInside = false;
            destrBall.isBallEnter = false;
            curentCountBall++;
            GameController.Instance.LevelController.freddy.Jump(true);
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (destrBall.isBallEnter && !ballInside && destrBall.ballEnterType == Ball.Type.Green) {
            Debug.Log("GreenBall Enter");
            animationComponent.Play("CrashMachine_001");
            ballInside = true;
            // The report is consumed here, so a later load needs a new report from destrBall.
            destrBall.isBallEnter = false;

		}
	}

   

    void OnTriggerEnter(Collider collider)
    {

        if (collider.gameObject.name.Equals("BallGreen"))
        {
            Debug.Log("OnTriggerEnter");
            window[curentCountBall].GetComponent<SpriteRenderer>().enabled = true;
            if (GameController.Instance.UserDataManager.SoundEffects)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }
            
            GameController.Instance.LevelController.freddy.Jump(false);

        }

    }

    void OnTriggerExit(Collider collider)
    {

        if (collider.gameObject.name.Equals("BallGreen"))
        {
            // Only the last window is checked, so the mission ends when the ball leaves after the
            // final window has been lit.
            if (window[window.Count - 1].GetComponent<SpriteRenderer>().enabled)
            {
                if (GameController.Instance.UserDataManager.SoundEffects)
                {
                    this.gameObject.GetComponent<AudioSource>().Play();
                }
                GameController.Instance.LevelController.MissionComplete = true;
                GameController.Instance.LevelController.ChangeState(LevelController.State.Summary);
            }
         

        }

    }
}
