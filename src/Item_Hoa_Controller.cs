/*
 * Lifts the object 0.35 units above its start position in steps of 0.01 and then stops. Start
 * launches the motion as a coroutine by name.
 */
using UnityEngine;
using System.Collections;

public class Item_Hoa_Controller : MonoBehaviour {

	private float posY_Idle;

	// Use this for initialization
	void Awake () {
		
	}

	void Start(){
		posY_Idle = this.transform.localPosition.y + 0.35f;

		StartCoroutine (EncryptManager.getInstance().decode("IQkCHCo/GQ06Mw=="));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator Nam_MoveUp() {
		float posAdd = 0.01f;
		
		while (true) {
			yield return new WaitForSeconds(0.005f);
			
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + posAdd, 0);
			// The loop stops at the first step at or above the target, so it can overshoot by up
			// to 0.01.
			if (this.transform.localPosition.y >= posY_Idle) {
				break;
			}
		}
	}



}
