/*
 * On a click while above y = 0, disables the collider for 1.1 seconds, then re-enables it.
 */
using UnityEngine; 
using System.Collections; 
  
  public class EasterEgg : MonoBehaviour {
	

	void OnMouseDown()
	{
		if(transform.position.y > 0){
			gameObject.GetComponent<Collider>().enabled = false;
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(1.1f);

		gameObject.GetComponent<Collider>().enabled = true;
		
	}

	} 
