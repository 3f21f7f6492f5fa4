/*
 * Controls an enemy whose movement and death vary with typeEnemy. It stays still until the
 * camera's right edge comes near. After that, Update moves it through CharacterController2D every
 * frame. When it turns at a ledge or brick, it flips speed, sprite scale and probe offsets
 * together. Death runs through EnemyDie or EnemyDie_TriggerHead, which set enemyDie, add a score,
 * play a clip and start further coroutines. Enemy2 instead switches between a stopped state and a
 * fast moving state that kills other enemies it touches. Most coroutines are started by decoded
 * string names, which StopCoroutine(string) requires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;



public class EnemyController : MonoBehaviour

{

	#region Variable
	[HideInInspector]

	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;

	private tk2dSpriteAnimator _animator;

	private RaycastHit2D _lastControllerColliderHit;

	private Vector3 _velocity;
	
	public TypeEnemy typeEnemy;

	
	/// <summary>
	/// When set, Update also turns the enemy around if the ground probe ahead of it finds nothing.
	/// </summary>
	public bool enemyCanDoiHuong;

	
	/// <summary>
	/// Set here with a margin of 0.58, but Update recomputes it with 1.88 before reading it.
	/// </summary>
	private float postCamera_StartRun;

	
	private float postCamera_EnemyOutX;

	
	private float postCamera_EnemyOutY;
	
	
	/// <summary>
	/// Turns true once, when the camera's right edge plus 1.88 reaches the enemy's x;
	/// Enemy4_StartShoot also requires it.
	/// </summary>
	private bool startRun;

	
	/// <summary>
	/// Blocks all movement in Update; Enemy2Die also reads it to tell the moving state from the
	/// stopped one.
	/// </summary>
	public bool enemyDie;
	
	public float numScoreEnemyDie;

	
	/// <summary>
	/// True only while an Enemy2 is in its fast moving state; in that state OnTriggerEnter2D kills
	/// any enemy it touches.
	/// </summary>
	private bool enemyRuaRunning;
	
	
	private bool enemyRuaIsVer2;
	

	/// <summary>
	/// Exclusive upper bound of the integer Random.Range in EnemyStartRun, so it must exceed 2 to
	/// give a valid range.
	/// </summary>
	public int posEnemy3FlyMax;

	public float posEnemy4Max;

	public float posEnemy4Min;
	
	/// <summary>
	/// posEnemyShootMin and posEnemyShootMax bound the local y band in which Enemy4_StartShoot
	/// fires.
	/// </summary>
	public float posEnemyShootMin;

	public float posEnemyShootMax;

	
	public LayerMask groundMask;

	private BoxCollider2D box2d;

	
	public LayerMask groundMaskBrick;

	
	public float gravity = -25F;

	public float runSpeed = 6.8F;

	public float groundDamping = 20f;

	public float inAirDamping = 5f;

	
	/// <summary>
	/// Gate for Enemy2Die: cleared on each accepted call and ignored until it is set true again;
	/// EnemyRuaReady sets it after 0.18 s.
	/// </summary>
	public bool enemyRuaReady = true;

	
	private bool enemy4Up = true;

	
	/// <summary>
	/// These multiply the collider width to place the ground probe (revert) and the brick probe
	/// (revertBrick) ahead of the enemy. Both start positive to match the leftward starting speed,
	/// so the probes sit on the left. Each turn negates them.
	/// </summary>
	float revert = 0.38f;

	float revertBrick = 0.56f;
	
	#endregion

	

	#region Sys

	void Awake()

	{	

		box2d = GetComponent<BoxCollider2D>();

	
		postCamera_StartRun = MainScene.Instance.postRightCamera.localPosition.x + 
			                  MainScene.Instance.cameraObj.localPosition.x + 0.58f;	


		_animator = GetComponent<tk2dSpriteAnimator>();

		_controller = GetComponent<CharacterController2D>();

	
		_controller.onControllerCollidedEvent += onControllerCollider;

		_controller.onTriggerEnterEvent += onTriggerEnterEvent;

		_controller.onTriggerExitEvent += onTriggerExitEvent;

	
		// -0.12 times runSpeed 6.8 gives a walking target of -0.816 units per second, to the left.
		normalizedHorizontalSpeed = -0.12F;


		StartCoroutine (EncryptManager.getInstance ().decode ("Kw0cNxU/Fj8HJgkfGhw="));


		// Only Enemy4 starts extra coroutines here, each by its decoded name.
		if (typeEnemy == TypeEnemy.Enemy4) {

			StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMCUANQIFHw=="));

			StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMDsbIhUkPAAALBM="));

		}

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
		if(col.CompareTag(EncryptManager.getInstance().decode("LRoGIAw="))) {
			// OnTriggerExit2D clears this reference only if it still points to this enemy, so it
			// does not erase an enemy that registered on the brick later.
			col.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick = this.gameObject;
		}else if(col.CompareTag(EncryptManager.getInstance().decode("KgYKLh4=")) || 
			     col.CompareTag(EncryptManager.getInstance().decode("KgYKLh5i"))) {
		
			// Only an Enemy2 in its fast moving state kills the enemies it touches.
			if(typeEnemy == TypeEnemy.Enemy2 && enemyRuaRunning) {

				PriraDor.SoundManager.EnemyDie();				
				col.GetComponent<EnemyController>().EnemyDie_TriggerHead();

			}
			
		}
	}

	 
	void OnTriggerExit2D(Collider2D col)
	{
        if (col.CompareTag(EncryptManager.getInstance().decode("LRoGIAw=")) && col.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick == this.gameObject)
        {
		    col.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick = null;
        }
	}
	

	
	
	
	void Update ()
	{
		if (!enemyDie) {
			// Before the start, no movement, not even gravity, is applied.
			if(!startRun)
			{
				postCamera_StartRun = MainScene.Instance.postRightCamera.localPosition.x + 
                                      MainScene.Instance.cameraObj.localPosition.x + 1.88f;
				if(postCamera_StartRun >= transform.localPosition.x)
				{
					EnemyStartRun();
	                startRun = true;
				}

			}else{
			EnemyStartRun();
				if(enemyCanDoiHuong) {
					
					// Casts 0.28 straight down from a point width * revert ahead; a miss means no
					// ground there, so the enemy turns around.
					RaycastHit2D _hit =  Physics2D.Linecast (
	                                          new Vector3 (transform.position.x - box2d.size.x * revert, transform.position.y), 
	                                          new Vector3 (transform.position.x - box2d.size.x * revert,   transform.position.y - 0.28f),
	                                          groundMask);
				
					if(_hit.collider == null)
					{
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
		                this.transform.localScale = new Vector3(-this.transform.localScale.x, 
		                                                        this.transform.localScale.y, 
		                                                        this.transform.localScale.z);					
		                // Negating both offsets moves the probes to the new front side, matching
		                // the flipped speed and scale.
		                revertBrick *= -1f;
						revert *= -1f;
					}
				}
				
				
				// Casts from 0.28 below to 0.1 above, width * revertBrick ahead; with a width of
				// 0.5 the probes sit 0.19 ahead for ground and 0.28 ahead for bricks.
				RaycastHit2D _hitBrick =  Physics2D.Linecast (
				                                      new Vector3 (transform.position.x - box2d.size.x * revertBrick, 
					                                               transform.position.y - 0.28f), 
				                                      new Vector3 (transform.position.x - box2d.size.x * revertBrick,   
					                                               transform.position.y + 0.1f),
				                                      groundMaskBrick);
				if(_hitBrick.collider != null)
				{
					normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
					this.transform.localScale = new Vector3(-this.transform.localScale.x, 
					                                        this.transform.localScale.y, 
					                                        this.transform.localScale.z);					
					
					revertBrick *= -1f;
					revert *= -1f;

				}

			}
		}

	}



	IEnumerator DestroyWhenOut()

	{

		while(true)

		{

			yield return new WaitForSeconds(3.6f);

			
			
			// Only marks the enemy dead, which stops Update from moving it. The object is not
			// destroyed here. It happens once the enemy is left of the left marker plus camera
			// minus 4.38, or at or below their combined height.
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + 
                                   MainScene.Instance.cameraObj.localPosition.x - 4.38F;
						
			postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + 
                                   MainScene.Instance.cameraObj.localPosition.y;

			if(postCamera_EnemyOutX >= transform.localPosition.x || 
			   postCamera_EnemyOutY >= transform.localPosition.y)

			{

				enemyDie = true;
				break;

			}

		}

	}

	#endregion



	#region Private Method

	/// <summary>
	/// Enemy4 matches neither branch, so only its own coroutines move it.
	/// </summary>
	void EnemyStartRun()

	{

		if (typeEnemy == TypeEnemy.Enemy3) {

			

				// we can only jump whilst grounded
				
			if (_controller.isGrounded) {

				// Integer Random.Range returns 2 to posEnemy3FlyMax - 1.
				int enemy3MoveUp = UnityEngine.Random.Range(2, posEnemy3FlyMax);

				// For n = 3 this is sqrt(75) ≈ 8.66, which peaks 75 / 50 = 1.5 units above the
				// ground under gravity -25.
				_velocity.y = Mathf.Sqrt(enemy3MoveUp * 1f * -gravity);
					
			}
				
				
				// apply gravity before moving
			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
				
			_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, 
				                         Time.deltaTime * smoothedMovementFactor);

			_velocity.y += gravity * Time.deltaTime;

				

			_controller.move( _velocity * Time.deltaTime );

				// grab our current _velocity to use as a base for all calculations
			_velocity = _controller.velocity;
			

		}else if(typeEnemy == TypeEnemy.Enemy1 || typeEnemy == TypeEnemy.Enemy2)

		{

			if( _controller.isGrounded)

			{

				// Zeroing the vertical speed on the ground lets gravity restart from rest each
				// frame instead of building up.
				_velocity.y = 0;

			}
			

			// apply gravity before moving
			var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			
			_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, 
			                         Time.deltaTime * smoothedMovementFactor );

			_velocity.y += gravity*Time.deltaTime;
			

			_controller.move( _velocity * Time.deltaTime);
			
			// grab our current _velocity to use as a base for all calculations
			_velocity = _controller.velocity;
			

		}

	}

	#endregion



	#region Enemy_Shell

	IEnumerator EnemyStartDestroy()

	{

		yield return new WaitForSeconds (1.1f);

		Destroy (gameObject);

	}



	#region Enemy_All_Die

	/// <summary>
	/// Scores by type (100, 200, 300 or 300), removes the character controller and gives the body
	/// to Rigidbody2D so it falls and spins under physics, then starts a coroutine by its decoded
	/// name.
	/// </summary>
	public void EnemyDie_TriggerHead()

	{

		enemyDie = true;

		

		PriraDor.SoundManager.EnemyFly_Die ();



		if (typeEnemy == TypeEnemy.Enemy1) {

			MainScene.Instance.InstanceTextScore(100, transform.position);

		}else if (typeEnemy == TypeEnemy.Enemy2) {

			MainScene.Instance.InstanceTextScore(200, transform.position);

		}else if (typeEnemy == TypeEnemy.Enemy3) {

			MainScene.Instance.InstanceTextScore(300, transform.position);

			_animator.Play (EncryptManager.getInstance ().decode ("KgYKLh5jMCwGJg=="));

		}else if(typeEnemy == TypeEnemy.Enemy4) {

			MainScene.Instance.InstanceTextScore(300, transform.position);

			_animator.Play (EncryptManager.getInstance ().decode ("KgYKLh5kMCwGJg=="));

		}
		
		// disable the character controller and the collider            
		_controller.platformMask = int.MinValue;

		transform.GetChild (0).gameObject.SetActive (false);
		
		GetComponent<BoxCollider2D>().enabled = false;

		GetComponent<tk2dSprite>().SortingOrder = 5;

		Destroy (_controller);

		GetComponent<Rigidbody2D> ().isKinematic = false;

		GetComponent<Rigidbody2D> ().gravityScale = 1;

		// This force is applied in the next physics step, while the velocity set just after
		// replaces the current velocity at once, so both shape the fall.
		GetComponent<Rigidbody2D> ().AddForce (new Vector2 (15f, 26f));

		GetComponent<Rigidbody2D> ().velocity = new Vector2 (0f, 1f);

		// Negative torque spins the body clockwise.
		GetComponent<Rigidbody2D> ().AddTorque (-126f);

		
		StartCoroutine (EncryptManager.getInstance ().decode ("KgYKLh4DGwkdNyM1HBwdLB4="));


	}



	/// <summary>
	/// enemy2Left is used only by Enemy2: true sends the restarted enemy toward -x, false toward
	/// +x.
	/// </summary>
	public void EnemyDie(bool enemy2Left)

	{

		if (typeEnemy == TypeEnemy.Enemy1)

		{

			Enemy1Die();

		}else if(typeEnemy == TypeEnemy.Enemy2)

		{

			Enemy2Die(enemy2Left);

		}else if(typeEnemy == TypeEnemy.Enemy3)

		{

			Enemy3Die();

		}else if(typeEnemy == TypeEnemy.Enemy4)

		{

			Enemy4Die();

		}

	}



	/// <summary>
	/// Disables the collider and the first child so no more contact occurs, then scores 100 and
	/// plays the death clip before starting a coroutine by its decoded name.
	/// </summary>
	public void Enemy1Die()

	{

		PriraDor.SoundManager.EnemyDie ();



		GetComponent<BoxCollider2D> ().enabled = false;

		transform.GetChild (0).gameObject.SetActive (false);

		enemyDie = true;

		MainScene.Instance.InstanceTextScore(100, transform.position);

		_animator.Play (EncryptManager.getInstance ().decode ("CgYKLh5hMAUOM1YPCwEK"));

		StartCoroutine (EncryptManager.getInstance ().decode ("KgYKLh4DGwkdNyM1HBwdLB4="));

	}



	public void Enemy3Die()

	{

		PriraDor.SoundManager.EnemyFly_Die ();



		GetComponent<BoxCollider2D> ().enabled = false;

		transform.GetChild (0).gameObject.SetActive (false);

		enemyDie = true;

		MainScene.Instance.InstanceTextScore(300, transform.position);

		_animator.Play (EncryptManager.getInstance ().decode ("KgYKLh5jMCwGJg=="));

		StartCoroutine (EncryptManager.getInstance ().decode ("KgYKLh4DGwkdNyM1HBwdLB4="));

	}

	#endregion



	#region Enemy_2



	/// <summary>
	/// Alternates an Enemy2 between two states on each accepted call. From moving it stops: it
	/// resizes the child collider and sets enemyDie so Update stops moving it. From stopped it
	/// restarts fast, sets enemyRuaRunning, and faces the side that enemy2Left gives.
	/// </summary>
	public void Enemy2Die(bool enemy2Left)

	{

		PriraDor.SoundManager.EnemyDie ();


		_animator.Play (EncryptManager.getInstance ().decode ("CgYKLh5iMAUOM1YPCwEK"));



		if (enemyRuaReady) {

			enemyRuaReady = false;
			
			if (!enemyDie)
			{
				
				transform.GetChild (0).GetComponent<BoxCollider2D>().offset = new Vector2 (0f, -0.1f);
				
				transform.GetChild (0).GetComponent<BoxCollider2D>().size = new Vector2 (0.51f, 0.48f);
				                                                                 
				enemyDie = true;
		
				enemyRuaRunning = false;
			
				enemyRuaIsVer2 = true;

			}else
			{			
				StartCoroutine (EncryptManager.getInstance ().decode ("LAAOLQA1LQcXAAg8AwELJhU="));
				
				enemyDie = false;
				
			
				enemyRuaRunning = true;

				// 32 times 0.12 gives a target of 3.84 units per second, against 0.816 while
				// walking.
				runSpeed = 32;
								
				if(enemy2Left) {
					
					// The enemy flips only when it faces the wrong way, keeping speed sign, scale
					// and probe offsets consistent.
					if(normalizedHorizontalSpeed > 0) {
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
					 	this.transform.localScale = new Vector3(-this.transform.localScale.x, 
					                                       this.transform.localScale.y, 
					                                       this.transform.localScale.z);		
						revertBrick *= -1f;
						revert *= -1f;
					}
				}else{
					
					if(normalizedHorizontalSpeed < 0)
					{
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
						this.transform.localScale = new Vector3(-this.transform.localScale.x, 
	                                       this.transform.localScale.y, 
	                                       this.transform.localScale.z);		
                        revertBrick *= -1f;
						revert *= -1f;
					}
				}

			}

			StartCoroutine (EncryptManager.getInstance ().decode ("KgYKLh4CGgk9JgY0Fg=="));

		}

	}

	

	IEnumerator EnemyRuaReady()

	{
		
		yield return new WaitForSeconds (0.18f);
		
		enemyRuaReady = true;
		
	}



	/// <summary>
	/// After 0.31 s, reshapes the child collider into a thin 0.4 by 0.1 strip raised to 0.128.
	/// </summary>
	IEnumerator ChangeBoxCollider()

	{		

		yield return new WaitForSeconds (0.31f);
		
		transform.GetChild (0).GetComponent<BoxCollider2D>().offset = new Vector2 (0f, 0.128f);
		
		transform.GetChild (0).GetComponent<BoxCollider2D>().size = new Vector2 (0.4f, 0.1f);

	}

	#endregion



	#region Enemy_4
	
	/// <summary>
	/// Rises 0.012 per step, with at most one step per frame because of the wait, so about 0.72
	/// units per second at 60 fps. At posEnemy4Max it starts a coroutine by its decoded name and
	/// exits.
	/// </summary>
	IEnumerator Enemy4_MoveUp()

	{
		
		float posAdd = 0.012F;
		
		enemy4Up = true;

		
		while (true) {
			
			yield return new WaitForSeconds (0.008F);
			
			transform.localPosition = new Vector3(transform.localPosition.x, 
			                   transform.localPosition.y + posAdd, 0f);
			
			
			if(transform.localPosition.y >= posEnemy4Max)
			{
				StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMCUANQIUAB8B"));
				break; 
			}
		}
		
	}

	
	
	IEnumerator Enemy4_MoveDown()

	{
		
		// Sets enemy4Up false before the first step, so a shot fired during the descent sees the
		// new value.
		enemy4Up = false;
		
		float posAdd = 0.012F;
		
		
		while (true) {
			
			yield return new WaitForSeconds (0.008F);
			
			
			transform.localPosition = new Vector3(transform.localPosition.x, 
			                   transform.localPosition.y - posAdd, 0f);
			
		
			
			if(transform.localPosition.y <= posEnemy4Min)
			{
				StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMCUANQIFHw=="));
				break; 
			}
		}
		
	}

	
	
	public void Enemy4Die()

	{
		
		GetComponent<BoxCollider2D> ().enabled = false;

		// StopCoroutine(string) stops only coroutines started with the same string, which is how
		// this class starts them.
		StopCoroutine (EncryptManager.getInstance ().decode ("KgYKLh5kMCUANQIFHw=="));

		StopCoroutine (EncryptManager.getInstance ().decode ("KgYKLh5kMCUANQIUAB8B"));

		transform.GetChild (0).gameObject.SetActive (false);
		
		enemyDie = true;
		
		PriraDor.SoundManager.EnemyFly_Die ();

		MainScene.Instance.InstanceTextScore (300, transform.position);

		_animator.Play (EncryptManager.getInstance ().decode ("KgYKLh5kMCwGJg=="));
		
		StartCoroutine (EncryptManager.getInstance ().decode ("KgYKLh4DGwkdNyM1HBwdLB4="));

	}

	
	
	/// <summary>
	/// Every 2.2 s fires only while within the shoot height band, after the enemy has started
	/// running, and while it is alive.
	/// </summary>
	IEnumerator Enemy4_StartShoot()
	{
		while (true) {
			yield return new WaitForSeconds (2.2f);
			
			if(transform.localPosition.y >= posEnemyShootMin)
			{
				if(transform.localPosition.y <= posEnemyShootMax)
				{
					if(startRun && !enemyDie)
					{
						// The first coroutine and the clip come from the same decoded string.
						StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMDsHLAgk"));
						_animator.Play(EncryptManager.getInstance().decode("KgYKLh5kMDsHLAgk"));
						StartCoroutine(EncryptManager.getInstance().decode("KgYKLh5kMCkBKgoxGwEALSE8Fg=="));
					}
				}
			}
		}
	}

	

	IEnumerator Enemy4_Shoot()

	{

		// enemyDie is checked again after the delay, so an enemy killed in the meantime does not
		// fire.
		yield return new WaitForSeconds (0.26f);

		if (enemyDie) yield break;


		PriraDor.SoundManager.EnemyShoot ();

		

		// The bullet has no parent while its localPosition is set, so that value is a world
		// position; assigning parent afterwards keeps the world position.
		GameObject bullet_ins = (GameObject)Instantiate (MainScene.Instance.bulletEnemy4, Vector3.zero, 
		                                                 Quaternion.identity);

		Transform bullet_ins_trans = bullet_ins.transform;

		if (enemy4Up) {

			bullet_ins_trans.localPosition = new Vector3 (transform.localPosition.x - 0.6f, 
			                                              transform.localPosition.y - 0.18f, 0f);

		} else {

			bullet_ins_trans.localPosition = new Vector3 (transform.localPosition.x - 0.6f, 
			                                              transform.localPosition.y - 0.18f, 0f);

		}

		bullet_ins_trans.parent = MainScene.Instance.Ins_Obj_Parent.transform;

	}

	

	IEnumerator Enemy4_AnimationFly()

	{

		yield return new WaitForSeconds (0.526f);

		// The same death check guards the clip change after 0.526 s.
		if (enemyDie) yield break;
		_animator.Play (EncryptManager.getInstance ().decode ("KgYKLh5kMC4DOg=="));

	}

	#endregion

	#endregion
}
