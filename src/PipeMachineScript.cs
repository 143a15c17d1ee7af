using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns balls from a pipe on a timer, optionally sliding the pipe back and forth between two x
/// borders. InitBallList must run before StartMachine, which picks the first ball. After that, the
/// owner calls LocalUpdate each frame. Every drop creates the chosen ball, reports it to the level
/// controller, then picks and announces the next one.
/// </summary>
public class PipeMachineScript : MonoBehaviour {
	public GameObject ballExplosionAnimation;

	private enum State{
		Start,
		Running,
	};

	[System.Serializable]
	public class BallScoreItem
	{
		public Ball.Type BallType;
		public int Score;
	}

	/*
	* Is the pipe static or animated?
	*/
	public bool isStaticPipeMachine = true;
	//Script celle activate animation of ball
	public bool showAnimation = true;

	/// <summary>
	/// These are the x positions at which a moving machine reverses direction.
	/// </summary>
	public float pipeMachineBorderLeft = -50;
	public float pipeMachineBorderRight = 50;

	public float elapsedTimeDrop = 0;
	private float elapsedTimeMachine = 0;

	private int direction = -1;
	public float stepTransform = 1;
	public float timeDropBall = 1.6f;
	public float timeSpeedMachine = 1.0f;

	public List<BallScoreItem> availableBalls;
	public List<Ball> ballsPrefabs;

	private List<Ball> availableBallsPrefabs;
	private List<Ball> availableBonusBallsPrefabs;
	/// <summary>
	/// This is the number of bonus balls the machine may still drop. It is set to zero when no
	/// bonus prefab is configured.
	/// </summary>
	public int bonusCount = 1;

	private Ball nextBallPrefab;

	public bool isStop;


	private State currentState;

	// Use this for initialization
	void Start () {

	}

	public void InitBallList(){
		availableBallsPrefabs = new List<Ball> ();
		availableBonusBallsPrefabs = new List<Ball> ();
		bool hasBonus = false;

		foreach (BallScoreItem b in availableBalls) {
			// Finds the prefab whose type matches the configured entry.
			Ball ball = ballsPrefabs.Find(delegate(Ball prefab) {
				return prefab.ballType == b.BallType;
			});
			// BubleGum, ExplodingBall and BouncyBall entries are never dropped by this machine.
			if (ball.ballType != Ball.Type.BubleGum  && 
				ball.ballType != Ball.Type.ExplodingBall && ball.ballType != Ball.Type.BouncyBall) {
				if (ball.IsBonus ()) {
					hasBonus = true;
					availableBonusBallsPrefabs.Add (ball);
				} else {
					availableBallsPrefabs.Add (ball);
				}
			}
		}
		if (!hasBonus)
			bonusCount = 0;
	}

	public void StartMachine(){

		currentState = State.Running;
		RandomizeNextBall();
	}

	public void LocalUpdate(){

		if (currentState == State.Running && !isStop) {
			elapsedTimeDrop += Time.deltaTime;

			if (!isStaticPipeMachine)
				MoveMachine ();

			if (elapsedTimeDrop >= timeDropBall) {

				CreateBall();
				RandomizeNextBall();

				elapsedTimeDrop = 0;
			}
		}
	}

	private void CreateBall(){
		Ball ball = Instantiate(nextBallPrefab, new Vector3(transform.position.x, transform.position.y + 7, transform.position.z + 1), transform.rotation);

		if (ballExplosionAnimation) {
			ballExplosionAnimation.transform.position = ball.transform.position;
			ball.explosionSprite = ballExplosionAnimation;
		}

		GameController.Instance.LevelController.OnBallCreate(ball);

	}

	private void RandomizeNextBall(){

		// There is about a 10% chance per drop, since the truncated draw is 90 or more only for
		// values from 90 up to 100.
		if (bonusCount > 0 && (int)(Random.Range(0f, 100f)) >= 90) {

			bonusCount--;
			nextBallPrefab = availableBonusBallsPrefabs[Random.Range(0, availableBonusBallsPrefabs.Count)];

		} else {
		// Once levelTime is 10 or less, the remaining bonus count is spent on consecutive drops
		// before normal balls resume.
		if (GameController.Instance.LevelController.levelTime <= 10 && bonusCount > 0){
				bonusCount--;
				nextBallPrefab = availableBonusBallsPrefabs[Random.Range(0, availableBonusBallsPrefabs.Count)];

			}else{
				nextBallPrefab = availableBallsPrefabs[Random.Range(0, availableBallsPrefabs.Count)];
			}
		}

		GameController.Instance.LevelController.OnNextBallChanged(nextBallPrefab);
	}

	/// <summary>
	/// Moves in steps of stepTransform units every timeSpeedMachine seconds rather than sliding
	/// smoothly.
	/// </summary>
	private void MoveMachine(){
		elapsedTimeMachine += Time.deltaTime;

		if (elapsedTimeMachine >= timeSpeedMachine) {
			elapsedTimeMachine = 0;

			transform.Translate(new Vector3(direction * stepTransform, 0, 0));

			BorderCheck ();
		}
	}

	/// <summary>
	/// Direction flips only after the step that reaches or passes a border, so the pipe can
	/// overshoot a border by up to one step.
	/// </summary>
	private void BorderCheck(){
		if (transform.position.x >= pipeMachineBorderRight) {
			direction = -1;
		}

		if (transform.position.x <= pipeMachineBorderLeft) {
			direction = 1;
		}
	}
}
