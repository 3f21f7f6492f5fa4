/*
 * Moves an enemy projectile left at 1.56 units per second and destroys it as soon as a short
 * vertical line cast through its centre hits anything on the map mask that MainScene shares.
 * DestroyWhenOut polls every 3.6 s and removes the projectile once it lies far enough left of the
 * camera.
 */
using System.Collections;

using UnityEngine;



public class BulletEnemy_Controller : MonoBehaviour

{

	Transform transform_Cache;

	private float pos_BulletEnemyOutX;

	

	void Awake()

	{

		transform_Cache = this.gameObject.transform;

	}

	

	void Start ()

	{

		StartCoroutine(EncryptManager.getInstance().decode("Kw0cNxU/Fj8HJgkfGhw="));

	}

	

	 

	void Update ()

	{

		transform_Cache.Translate(Vector3.left * 1.56f * Time.deltaTime);

		

		// The segment runs from 0.028 above to 0.028 below the centre, so only map geometry that
		// crosses this 0.056-unit span counts as a hit.
		RaycastHit2D _hit =  Physics2D.Linecast (new Vector2 (transform.position.x, transform.position.y + 0.028f), 
		                                         new Vector2 (transform.position.x,  transform.position.y - 0.028f),
		                     					 MainScene.Instance.mask_DefaultMap);
		if (_hit &&  _hit.collider != null) {
			Destroy(gameObject);
		} 
	

		Debug.DrawLine (new Vector2 (transform.position.x, transform.position.y + 0.028f), 
		                new Vector2(transform.position.x,  transform.position.y - 0.028f),
		                Color.green);

	}

	
	IEnumerator DestroyWhenOut()
	{
		while(true)
		{
			yield return new WaitForSeconds(3.6f);

			
			// With a left marker at 0 and a camera at 2, the cut-off is 0 + 2 - 4.38 = -2.38, so
			// the projectile goes once its local x is at or below -2.38.
			pos_BulletEnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + 
				MainScene.Instance.cameraObj.localPosition.x - 4.38F;
			
			if(pos_BulletEnemyOutX >= transform.localPosition.x)
			{
				Destroy(this.gameObject);
				break;
			}
		}
	}

}
