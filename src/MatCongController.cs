/*
 * A trigger zone that, while a collider with the checked tag is inside, links itself to that
 * PlayerController as matCongTrigger and shows the down button. Start sets isNgang or isDoc from
 * typeMatCong.
 */
using UnityEngine;

public class MatCongController : MonoBehaviour {

	public TypeMatCong typeMatCong;
	public int numLevelNext;
	public bool isNgang;
	public bool isDoc;

	// Use this for initialization
	void Start () {
		if (typeMatCong == TypeMatCong.Ngang) {
			isNgang = true;
		} else if (typeMatCong == TypeMatCong.Doc) {
			isDoc = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag (EncryptManager.getInstance().decode("PwQOOgIi"))) {
			col.GetComponent<PlayerController>().matCongTrigger = this.gameObject;
			MainScene.Instance.btn_PlayerDown.gameObject.SetActive(true);
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if (col.CompareTag (EncryptManager.getInstance().decode("PwQOOgIi"))) {
			// The reference is cleared and the button hidden on any exit, even if the player has
			// already entered another zone.
			col.GetComponent<PlayerController>().matCongTrigger = null;
			MainScene.Instance.btn_PlayerDown.gameObject.SetActive(false);
		}
	}
}
