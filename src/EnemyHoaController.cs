/*
 * Moves an object between its starting height and 1.011 above it, 0.008 per step, switching phases
 * through coroutines started by decoded names. Start rolls a random value and starts the first
 * rise only when the roll is 1 or less. EnemyHoa_Die, which BulletPlayer_Controller calls on a
 * hit, scores 300 and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class EnemyHoaController : MonoBehaviour {
	
	bool isRun;
	
	
	float posDown;
	
	float posUp;
	
	void Start () {

		posDown = transform.localPosition.y;

		posUp = posDown + 1.011f;

		// Integer Random.Range(1, 16) gives 1 to 15, so startRoll runs from 0.1 to 1.5 and 10 of
		// the 15 outcomes pass the check below.
		float startRoll = UnityEngine.Random.Range (1, 16) / 10f;
		
		// Gives a delay of 0.1 to 3.5 s before the first rise.
		float timeEnemyUp = UnityEngine.Random.Range (1, 36) / 10f;

		if(startRoll <= 1) {

			StartCoroutine(Start_MoveUp_First(timeEnemyUp));

		}

	}

	
	void Update () {
	
	
	}


	IEnumerator Start_MoveUp_First(float time)
	{
		yield return new WaitForSeconds (time);

		StartCoroutine(EncryptManager.getInstance().decode("KgYKLh4PIgcZJjIg"));
		 
	}
	
	
	IEnumerator Start_MoveUp()
	{
		yield return new WaitForSeconds (2.68f);
		
		StartCoroutine(EncryptManager.getInstance().decode("KgYKLh4PIgcZJjIg"));
		
	}
	
	
	

	
	

	
	IEnumerator Enemy_MoveUp()
	{
		
		
		float posAdd = 0.008F;
		
		while (true) {
			
			yield return new WaitForSeconds (0.01F);
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, 
			                                      transform.localPosition.y + posAdd, 0f);
			
			
			// Stops on reaching posUp and hands off through a coroutine started by its decoded
			// name.
			if(transform.localPosition.y >= posUp)
			{
				StartCoroutine(EncryptManager.getInstance().decode("PBwOMRMPIgcZJiM/GAY="));
				break; 
			}
		}
		
	}

	

	
	IEnumerator Start_MoveDown()
	{
		yield return new WaitForSeconds (2F);
		
		StartCoroutine(EncryptManager.getInstance().decode("KgYKLh4PIgcZJiM/GAY="));
		
	}
	
	
	

	
	
	IEnumerator Enemy_MoveDown()
	{
		
		
		float posAdd = 0.008F;
		
		
		while (true) {
			
			yield return new WaitForSeconds (0.01F);
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, 
			                                      transform.localPosition.y - posAdd, 0f);
			
			
			// Stops once back at the starting height and hands off the same way.
			if(transform.localPosition.y <= posDown)
			{
				StartCoroutine(EncryptManager.getInstance().decode("PBwOMRMPIgcZJjIg"));
				break; 
			}
		}
		
	}

	

	
	public void EnemyHoa_Die()
	{
		MainScene.Instance.InstanceTextScore(300, transform.position);
		
		Destroy (this.gameObject);
	}

	
	
	
}
