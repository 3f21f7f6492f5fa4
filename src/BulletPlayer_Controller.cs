/*
 * Drives a player projectile that bounces along the ground through a CharacterController2D. Every
 * frame it relaunches upward when grounded, eases toward a fixed rightward speed, and lets the
 * controller resolve the move. Update then casts lines below it and to its sides. A tagged enemy
 * found below is killed through that enemy's own controller, and the bullet goes with it. Any hit
 * on the side mask removes the bullet outright. Trigger contacts with certain tags also remove it,
 * and repeated entries into brick triggers with the same name are counted until the bullet is
 * destroyed.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

using Prime31;



public class BulletPlayer_Controller : MonoBehaviour

{

	[HideInInspector]

	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;

	private RaycastHit2D _lastControllerColliderHit;

	private Vector3 _velocity;

	private float postCamera_EnemyOutX;

	private float postCamera_EnemyOutY;

	

	

	/// <summary>
	/// Searched by the downward probe, whose hits are then filtered by tag; bulletDoiHuong is
	/// searched by the sideways probe, where any hit destroys the bullet.
	/// </summary>
	public LayerMask bulletMask;

	public LayerMask bulletDoiHuong;

	

	

	public float gravity = -36F;

	public float runSpeed = 8.8F;

	public float groundDamping = 20f;

	public float inAirDamping = 5f;

	

	

	/// <summary>
	/// Names of brick triggers entered so far; numTrigger counts re-entries into any already-listed
	/// name, summed across all names.
	/// </summary>
	List<string> listNameBrickTrigger = new List<string>();

	int numTrigger;

	

	private float posY_StartRun;

	


	void Awake()

	{

		// Read only once here, so the height test in DestroyWhenOut compares against the camera
		// height at spawn, not its current height.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;

		
		
		
		// Target height for Nam_MoveUp, 0.2 above the spawn height.
		posY_StartRun = this.transform.localPosition.y + 0.2f;
		

		_controller = GetComponent<CharacterController2D>();

		
		_controller.onControllerCollidedEvent += onControllerCollider;

		_controller.onTriggerEnterEvent += onTriggerEnterEvent;

		_controller.onTriggerExitEvent += onTriggerExitEvent;

		
		// 0.45 times runSpeed 8.8 gives a target horizontal velocity of 3.96 units per second
		// toward +x.
		normalizedHorizontalSpeed = 0.45F;

		StartCoroutine (EncryptManager.getInstance().decode("Kw0cNxU/Fj8HJgkfGhw="));
	}



	void start()

	{

		

	}

	
	void onControllerCollider( RaycastHit2D hit )
	{
		if(hit.normal.y == 1f)
		{
			return;
		}

	}

	

	void onTriggerEnterEvent( Collider2D col )
	{
	

	}

	void onTriggerExitEvent( Collider2D col )
	{

	}

	

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag(EncryptManager.getInstance().decode("KwcGCxI/AQ8wCw40Cjc9Jgo/GQ0=")) ||
		   col.CompareTag(EncryptManager.getInstance().decode("KwcGCxI/AQ8=")) ||
		   col.CompareTag(EncryptManager.getInstance().decode("PQ0CLBE1LR0DLwIk"))) {

			Destroy(this.gameObject);

		}else if(col.CompareTag(EncryptManager.getInstance().decode("LRoGIAw="))) {

			// The scan compares object names only, so distinct bricks that share a name count as
			// one brick.
			bool brickSeen = false;
			for(int i =0 ; i < listNameBrickTrigger.Count; i++) {

				if(listNameBrickTrigger[i] == col.gameObject.name) {
					brickSeen = true;
				}
			}
			if(brickSeen) {
				numTrigger++;
				// The first entry of a name only records it; the first repeat raises numTrigger to
				// 1, and the second repeat raises it to 2, which destroys the bullet.
				if(numTrigger > 1) {
					Destroy(this.gameObject);
				}
			}else {
				listNameBrickTrigger.Add(col.gameObject.name);
			}
		}
	}
	
	

	

	void Update ()

	{

		ItemStartRun();

		
		
		// The downward probe spans from 0.1 above to 0.18 below the centre; both tag checks below
		// read this same hit.
		RaycastHit2D _hit =  Physics2D.Linecast (new Vector2 (transform.position.x, transform.position.y + 0.1f), 
		                                         new Vector2 (transform.position.x,  transform.position.y - 0.18f),
		                                        bulletMask);
		if (_hit &&  _hit.collider != null) {

			if(_hit.transform.gameObject.tag == EncryptManager.getInstance().decode("KgYKLh4=") ||
			   _hit.transform.gameObject.tag == EncryptManager.getInstance().decode("KgYKLh5i")) {
				_hit.transform.GetComponent<EnemyController>().EnemyDie_TriggerHead();
				Destroy(this.gameObject);
			}
		} 

		if (_hit &&  _hit.collider != null) {
			
			if(_hit.transform.gameObject.tag == EncryptManager.getInstance().decode("JwcOAgkEBwEb")) {
				_hit.transform.GetComponent<EnemyHoaController>().EnemyHoa_Die();
				Destroy(this.gameObject);
			}
		} 
		
		
		// The sideways probe reaches 0.151 to each side, at 0.1 below the centre.
		RaycastHit2D _hitLeftAndRight =  Physics2D.Linecast (new Vector2 (transform.position.x - 0.151f, transform.position.y - 0.1f), 
		                                         new Vector2 (transform.position.x + 0.151f,  transform.position.y - 0.1f),
		                                         bulletDoiHuong);
		

		Debug.DrawLine (new Vector2 (transform.position.x - 0.151f, transform.position.y - 0.1f), 
		                new Vector2(transform.position.x + 0.151f,  transform.position.y - 0.1f),
		                Color.yellow);
		

		if (_hitLeftAndRight &&  _hitLeftAndRight.collider != null) {
			Destroy(this.gameObject);
		}
		
	}

	
	
	
	
	IEnumerator DestroyWhenOut()
	{
		while(true)
		{
			yield return new WaitForSeconds(3.6f);
			
			
			// Both tests must pass: x at or left of the left marker plus camera minus 3.98, and y
			// at or below the camera height captured in Awake.
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + 
				MainScene.Instance.cameraObj.localPosition.x - 3.98F;
			
			if(postCamera_EnemyOutX >= transform.localPosition.x)
			{
				if(postCamera_EnemyOutY >= transform.localPosition.y)
				{
					Destroy(this.gameObject);
					break;
				}
			}
		}
	}

	
	
	

	void ItemStartRun()
	{
		
		if( _controller.isGrounded)

		{

			// Gives sqrt(0.398 * 36) ≈ 3.785 up, which under gravity -36 peaks about 0.199 above
			// the ground (3.785² / 72).
			_velocity.y = Mathf.Sqrt( 0.398F * -gravity );

		}

		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping;

		// At 60 fps on the ground the lerp factor is 20/60 ≈ 0.33, so about a third of the gap to
		// 3.96 closes each frame.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );

		_velocity.y += gravity*Time.deltaTime;
		
		
		_controller.move( _velocity * Time.deltaTime);

		
		// Reading the velocity back lets speed lost to collisions inside move carry into the next
		// frame, rather than the requested value.
		_velocity = _controller.velocity;
	}



	IEnumerator Nam_MoveUp()

	{		float posAdd = 0.001f;

		while (true) {

			yield return new WaitForSeconds (0.005f);

			// Rises 0.001 per step; a wait of 0.005 s usually lasts at least one frame, so the
			// rate follows the frame rate until posY_StartRun is reached.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + posAdd, 0f);			

			if(transform.localPosition.y >= posY_StartRun)
			{
				break; 
			}
		}

	}

	


}
