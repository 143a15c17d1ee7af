using UnityEngine; 
using System.Collections; 
  
  /// <summary>
  /// Explodes 0.1 s after touching StonesGrass or after 4 bounces.
  /// </summary>
  public class ExplodingBall : MonoBehaviour {
	
	//взрывчатый шар
	public GameObject explosion; 
	 

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "StonesGrass")
		{
			StartCoroutine(Wait());
		}
	}

	//событие столкновения 
	void OnTriggerEnter(Collider other) {
		//destroy detector wall
		if(other.gameObject.tag == "StonesGrass")
		{
			StartCoroutine(Wait());
		}
	}

	void Update()
	{
		
		// Once reached, one Wait starts and Update turns itself off.
		if (gameObject.GetComponent<Ball>().bouncinessCount >= 4) {
			StartCoroutine(Wait());
			enabled = false;
		}
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.1f);
		Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation);
		gameObject.GetComponent<Ball>().DestroyBall();
	}

} 
