/*
 * A walking item. After spawning it rises 0.56 units, then walks under CharacterController2D with
 * gravity. It turns round whenever a short vertical linecast just ahead of it hits
 * groundMaskBrick. While inside a trigger with the checked tag, it registers itself as that
 * Brick_Item_Controller's namOnBrick. Awake starts three coroutines by name. One periodic check
 * destroys the item once it is both behind and below a bound taken from the camera.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class Item_Nam_Controller : MonoBehaviour {

	public float gravity = -25f;
	public float runSpeed = 6f;
	public float groundDamping = 20f;
	public float inAirDamping = 5f;
	[HideInInspector]
	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;

	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;
	private bool startRun;

	private bool readyTriggerHead;

	private float posY_StartRun;
	private float revertBrick = -0.21f;

	public LayerMask groundMaskBrick;

	void Awake () {
		// The vertical bound is fixed at spawn from the camera. Only the horizontal bound is
		// recomputed later.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		posY_StartRun = this.transform.localPosition.y + 0.56f;

		_controller = GetComponent<CharacterController2D>();
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;

		// Only the sign changes after this. It sets the walk direction and flips on each turn.
		normalizedHorizontalSpeed = 0.12f;

		StartCoroutine (EncryptManager.getInstance().decode("Kw0cNxU/Fj8HJgkfGhw="));
		StartCoroutine (EncryptManager.getInstance().decode("IQkCHCo/GQ06Mw=="));
		StartCoroutine (EncryptManager.getInstance().decode("PQ0OJx4EHQEIJAIiJw0OJw=="));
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
		if (col.CompareTag (EncryptManager.getInstance().decode("LRoGIAw="))) {
			// This overwrites any earlier registration, so when two items share a brick the last
			// one to enter wins.
			col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick  = this.gameObject;
		}
	}

	/// <summary>
	/// This reverses direction, mirrors the sprite and moves the probe to the other side, but only
	/// once the item is walking.
	/// </summary>
	public void Change_normalizedHorizontalSpeed(){
		if (startRun) {
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
			this.transform.localScale = new Vector3 (-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);

			revertBrick *= -1;
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if (col.CompareTag (EncryptManager.getInstance().decode("LRoGIAw="))) {
			// The reference is cleared only if this item is still the registered one, so leaving
			// does not unregister an item that entered later.
			if (col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick == this.gameObject) {
				col.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick = null;
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
		if (startRun) {
			ItemStartRun();
		}

		// The probe runs from 0.21 below to 0.211 above the centre, at x minus revertBrick. With
		// revertBrick at -0.21 it sits 0.21 to the right, which is ahead of the rightward start.
		// Each turn negates revertBrick so the probe stays ahead.
		RaycastHit2D hitBrick = Physics2D.Linecast(new Vector3(this.transform.position.x - revertBrick ,this.transform.position.y - 0.21f), new Vector3(this.transform.position.x - revertBrick, this.transform.position.y + 0.211f), groundMaskBrick);
		Debug.DrawLine(new Vector3(this.transform.position.x - revertBrick ,this.transform.position.y - 0.21f), new Vector3(this.transform.position.x - revertBrick, this.transform.position.y + 0.211f), Color.blue);

		// This check runs before startRun too, so a brick hit while rising also flips direction.
		if(hitBrick.collider != null){
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
			this.transform.localScale = new Vector3 (-this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);

			revertBrick *= -1;
		}
	}

	IEnumerator ReadyTriggerHead() {
		yield return new WaitForSeconds(1.16f);
		readyTriggerHead = true;
	}

	/// <summary>
	/// Every 3.6 s this recomputes the bound. For example, a left marker at x -4 and a camera at x
	/// 10 give -4 + 10 - 3.98 = 2.02. An item at x 2 is destroyed only if it is also at or below
	/// the vertical bound.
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

	/// <summary>
	/// On the ground, vertical speed resets so gravity does not build up. After the move, velocity
	/// is read back from the controller so that motion blocked by collisions carries into the next
	/// frame.
	/// </summary>
	void ItemStartRun(){
		if( _controller.isGrounded ) {
			_velocity.y = 0;
		}
		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// The target speed is 0.12 * 6 = 0.72 units/s. At 60 fps the lerp closes about 1/60 * 20 ≈
		// 0.33 of the gap per frame on the ground, or 0.08 in the air.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
		
		// apply gravity before moving
		_velocity.y += gravity * Time.deltaTime;
		
		_controller.move( _velocity * Time.deltaTime );
		
		_velocity = _controller.velocity;
	}

	/// <summary>
	/// This rises 0.001 per step, so the 0.56 climb takes 560 steps. Each wait resumes no sooner
	/// than the next frame. It then hands control to ItemStartRun through startRun.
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
