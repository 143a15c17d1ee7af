/*
 * Moves a ball entering the trigger to portalExit and turns its velocity onto the exit's right
 * axis while keeping its speed; a ball at speed 10 leaves at 10 along that axis.
 */
using UnityEngine;

public class PipeTeleport : MonoBehaviour {
	public GameObject portalExit;
    public bool isExitOnly;

	void OnTriggerEnter(Collider colider){
		if (colider.gameObject.tag.Equals ("ball")) {
            colider.gameObject.transform.position = portalExit.gameObject.transform.position;
            colider.gameObject.GetComponent<Rigidbody>().velocity = portalExit.transform.right * colider.gameObject.GetComponent<Rigidbody>().velocity.magnitude;
        }
	}
    void Update()
    {
        if (isExitOnly)
        {
            // An exit-only pipe deactivates itself on its first frame, so its own trigger never
            // teleports a ball.
            this.gameObject.SetActive(false);
        }
    }
}
