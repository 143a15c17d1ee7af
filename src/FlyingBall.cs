/*
 * Moves a parent object upward each physics step until it is tapped or climbs to y = 585. A tap
 * spawns a random ball prefab chosen from the colors the level's pipes accept, then destroys the
 * parent. Reaching the height spawns an explosion instead and destroys the parent. Start must
 * build the ball list before the first tap is handled.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingBall : MonoBehaviour 
{
	public float amountToMove;

	public  GameObject ballBlue;
	public  GameObject ballGreen;
	public  GameObject ballRed;
	public  GameObject ballYellow;
	public  GameObject ballOrange;
	public  GameObject ballLiliac;

	public GameObject explosion;

	List<GameObject> balls;
	List<GameObject> availablePipes;
	List<Ball.Type> availableBalls;

	public GameObject parent;

	bool isTapped;

	GameObject randomBall;

	void OnMouseDown()
	{
		isTapped = true;
	}

	void Start () {

		isTapped = false;

		availablePipes = GameController.Instance.LevelController.availablePipes;
		availableBalls = new List<Ball.Type> ();
		balls = new List<GameObject> ();

		foreach (GameObject p in availablePipes) {
			foreach(Ball.Type b in p.GetComponent<PointsColliderScript>().acceptBalls)
			{
				availableBalls.Add(b);
			}

		}
		// A type accepted by several pipes is added once per pipe, so that color is picked more
		// often.
		foreach (Ball.Type b in availableBalls) {

			if (b == Ball.Type.Blue)
				balls.Add (ballBlue);
			if (b == Ball.Type.Green)
				balls.Add (ballGreen);
			if (b == Ball.Type.Red)
				balls.Add (ballRed);
			if (b == Ball.Type.Yellow)
				balls.Add (ballYellow);
			if (b == Ball.Type.Orange)
				balls.Add (ballOrange);
			if (b == Ball.Type.Violet)
				balls.Add (ballLiliac);
		}
	}
	
	void FixedUpdate () {
		if (!isTapped) {
			parent.transform.Translate (Vector3.up * amountToMove);
		}
		if (isTapped) {
			randomBall = balls[Random.Range(0, balls.Count)];
			// The ball spawns offset by 50 on z from this object.
			Instantiate(randomBall, gameObject.transform.position + new Vector3(0, 0, 50), gameObject.transform.rotation);
			Destroy(parent);
			// The flag is reset so one tap spawns only one ball, even before the deferred Destroy
			// takes effect.
			isTapped = false;
		}
		if (transform.position.y >= 585) {
			Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);
			Destroy(parent);
		}

	}
}
