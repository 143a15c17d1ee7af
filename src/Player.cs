/*
 * Draws a line segment sprite while the mouse button is held. Pressing places it at the cursor
 * with its collider off. Dragging stretches it to the cursor distance and rotates it toward the
 * cursor. Release switches its frame and turns the collider on.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public OTSprite segment;
	private bool isPressed = false;
	private Vector2 firstPosition;
	// Use this for initialization
	void Start () {
		// Replaces the assigned reference with a scene instance, so the changes below apply to the
		// copy.
		segment = Instantiate (segment);
		segment.pivot = OTObject.Pivot.Left;
		segment.frameIndex = 1;
		DisableSegment ();
	}
	
	// Update is called once per frame
	void Update () {
		TouchController ();
	}

	//контроллер касаний
	void TouchController(){
		if (Input.GetMouseButtonDown (0)) {
			segment.visible = true;
			segment.frameIndex = 1;
			segment.position = OT.view.mouseWorldPosition;
			isPressed = true;
			firstPosition = OT.view.mouseWorldPosition;
			segment.GetComponent<Collider>().enabled = false;
		}

		if (isPressed) {
			segment.size = new Vector2 (Mathf.Abs((firstPosition - OT.view.mouseWorldPosition).magnitude),segment.size.y);
			// Rotation waits until the segment is 10 units long, so a tiny drag does not swing the
			// angle.
			if (segment.size.x >= 10)
			segment.rotation = RotateAngle (firstPosition, OT.view.mouseWorldPosition);
		}

		if (Input.GetMouseButtonUp (0) && isPressed) {
			isPressed = false;
			segment.frameIndex = 0;
			segment.GetComponent<Collider>().enabled = true;
		}
	}
	//получение угла наклона
	public float RotateAngle(Vector2 Point1, Vector2 Point2){
		
		float length = Mathf.Abs((firstPosition - OT.view.mouseWorldPosition).magnitude);
		float angle = 0;


		// Picks the quadrant from the offset directions, so the angle spans 0 to 2π. For example,
		// an equal drag down and to the right gives 2π − π/4, or 315 degrees.
		if (Point1.x < Point2.x) {
			if (Point1.y < Point2.y) {
				angle = Mathf.Asin ((Point2.y - Point1.y) / length);

			} else {
				angle = Mathf.PI * 2 - Mathf.Asin ((Point1.y - Point2.y) / length);
			}
		} else {
			if (Point1.y < Point2.y) {
				angle = Mathf.PI - Mathf.Asin ((Point2.y - Point1.y) / length);
			} else {
				angle = Mathf.PI + Mathf.Asin ((Point1.y - Point2.y) / length);
			}
		}
		return angle * Mathf.Rad2Deg;
	}
	//отключаем коллайдер
	void DisableSegment(){
		segment.visible = false;
		segment.GetComponent<Collider>().enabled = false;
	}
}
