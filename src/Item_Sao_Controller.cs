/*
 * A hopping item. After rising 0.2 units it moves under CharacterController2D, and every frame it
 * is grounded it gets a fixed upward speed, so it bounces continually. A short vertical linecast
 * just ahead of it flips direction on hitting groundMaskBrick. Awake starts two coroutines by
 * name. A periodic check destroys the item once it is behind and below a bound taken from the
 * camera.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class Item_Sao_Controller : MonoBehaviour {


	public float gravity = -36f;
	public float runSpeed = 8.8f;
	public float groundDamping = 20f;
	public float inAirDamping = 5f;
	[HideInInspector]
	private float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
	
	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;
	private bool startRun;
	
	
	
	private float posY_StartRun;
	private float revertBrick = -0.21f;

	public LayerMask groundMaskBrick;

	void Awake () {
		// The vertical bound is fixed at spawn. Only the horizontal bound is recomputed later.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		posY_StartRun = this.transform.localPosition.y + 0.2f;
		
		_controller = GetComponent<CharacterController2D>();
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		// The target speed is 0.22 * 8.8 = 1.936 units/s. The sign gives the direction.
		normalizedHorizontalSpeed = 0.22f;
		
		StartCoroutine (EncryptManager.getInstance().decode("Kw0cNxU/Fj8HJgkfGhw="));
		StartCoroutine (EncryptManager.getInstance().decode("IQkCHCo/GQ06Mw=="));
	}
	
	void start(){
		
	}
	
	
	void onControllerCollider( RaycastHit2D hit ){
		if( hit.normal.y == 1f ) {
			return;
		}
	}
	
	
	void onTriggerEnterEvent( Collider2D col ){
	}
	
	
	void onTriggerExitEvent( Collider2D col ){
	}
	
	void OnTriggerEnter2D(Collider2D col){
	}
	

	
	// Update is called once per frame
	void Update () {
		
		if (startRun) {
			ItemStartRun();
		}

		// The probe runs from 0.21 below to 0.211 above the centre, 0.21 ahead in the walk
		// direction. Negating revertBrick on each turn keeps it ahead.
		RaycastHit2D hitBrick = Physics2D.Linecast(new Vector3(this.transform.position.x - revertBrick ,this.transform.position.y - 0.21f), new Vector3(this.transform.position.x - revertBrick, this.transform.position.y + 0.211f), groundMaskBrick);
		Debug.DrawLine(new Vector3(this.transform.position.x - revertBrick ,this.transform.position.y - 0.21f), new Vector3(this.transform.position.x - revertBrick, this.transform.position.y + 0.211f), Color.blue);
		
		// This also runs while the item is still rising, before startRun.
		if(hitBrick.collider != null){
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
			this.transform.localScale = new Vector3 (-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
			
			revertBrick *= -1;
		}
	}
	
	/// <summary>
	/// Every 3.6 s the bound is the left marker x plus the camera x minus 3.98. The item is
	/// destroyed only when it is both left of that bound and at or below the vertical bound fixed
	/// at spawn.
	/// </summary>
	IEnumerator DestroyWhenOut() {
		while (true) {
			yield return new WaitForSeconds(3.6f);
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.98f;
			if (postCamera_EnemyOutX >= this.transform.localPosition.x) {
				if(postCamera_EnemyOutY >= this.transform.localPosition.y){
					Destroy(this.gameObject);
					break;
				}
			}
		}
	}
	
	void ItemStartRun(){
		if( _controller.isGrounded ) {
			// This uses v = sqrt(2gh) with gravity -36. sqrt(1.2 * 36) = sqrt(43.2) ≈ 6.57, which
			// reaches a hop height of 43.2 / 72 = 0.6 units.
			_velocity.y = Mathf.Sqrt( 1.2f * -gravity );
		}
		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// At 60 fps the lerp closes about 0.33 of the gap per frame on the ground, or 0.08 in the
		// air.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );

		
		// apply gravity before moving
		_velocity.y += gravity * Time.deltaTime;
		
		_controller.move( _velocity * Time.deltaTime );
		
		// Reading velocity back lets landing or wall contact cancel motion before the next
		// grounded check.
		_velocity = _controller.velocity;
	}
	
	/// <summary>
	/// The 0.2 climb at 0.001 per step takes 200 steps before walking starts.
	/// </summary>
	IEnumerator Nam_MoveUp() {
		float posAdd = 0.001f;
		
		while (true) {
			yield return new WaitForSeconds(0.005f);
			
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + posAdd, 0);
			if (this.transform.localPosition.y >= posY_StartRun) {
				startRun = true;
				break;
			}
		}
	}

}
