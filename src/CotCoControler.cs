/*
 * Lowers an object. LaCo_MoveDown starts a coroutine by its decoded name, and MoveDown drops the
 * local y by 0.01 per step, keeping x and forcing z to 0, until y is -1.0 or lower.
 */
using UnityEngine;
using System.Collections;

public class CotCoControler : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update ()
	{
		
	}



	public void LaCo_MoveDown()
	{
		StartCoroutine (EncryptManager.getInstance ().decode ("IgcZJiM/GAY="));
	}

	IEnumerator MoveDown()
	{		float posAdd = 0.01f;
		while (true) {		
			yield return new WaitForSeconds (0.005f);
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - posAdd, 0f);		
			
			
			if(transform.localPosition.y <= -1.0)
			{
				break; 
			}
		}
		
		}
}
