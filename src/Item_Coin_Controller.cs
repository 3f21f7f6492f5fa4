/*
 * Animates a pickup effect that rises, sinks, then destroys itself: a coin sprite or a score text,
 * chosen by typeItem. Start records the peak height for each kind and starts a coroutine by name.
 * Each move coroutine starts another by name. ChangeOrderLayer raises the sorting order to 5 after
 * 0.06 s.
 */
using UnityEngine;
using System.Collections;

public class Item_Coin_Controller : MonoBehaviour {

	public TypeItem typeItem;
	private float posY_CoinMax;
	private float posY_ScoreTextMax;
	private Transform gameObj_trans;

	// Use this for initialization
	void Start () {
		gameObj_trans = this.gameObject.transform;
		// The peaks are relative to the spawn height: 1.6 units up for a coin and 1.2 for a text.
		posY_CoinMax = gameObj_trans.localPosition.y + 1.6f;
		posY_ScoreTextMax = gameObj_trans.localPosition.y + 1.2f;

		if (typeItem == TypeItem.coin) {
			StartCoroutine (EncryptManager.getInstance().decode("LAcGLS4+HCUANQI="));
		} else if (typeItem == TypeItem.text) {
				StartCoroutine(EncryptManager.getInstance().decode("Ow0XNzQzABoKCgkjIgcZJg=="));
		}
	}
	
	/// <summary>
	/// This steps up by 0.038 until it reaches the peak, then down by 0.010. A text spawned at y=0
	/// peaks near 1.2 and is destroyed at or below 1.144.
	/// </summary>
	IEnumerator TextScoreInsMove() {
		float posAdd = 0.038f;
		StartCoroutine (EncryptManager.getInstance().decode("LAAOLQA1IBoLJhUcDhEKMQ=="));

		while (true) {
			yield return new WaitForSeconds(0.010f);
			gameObj_trans.localPosition = new Vector3(gameObj_trans.localPosition.x, gameObj_trans.localPosition.y + posAdd, 0);
			if (gameObj_trans.localPosition.y >= posY_ScoreTextMax) {
				posAdd = -0.010f;
			}
			// The posAdd < 0 test stops this from firing on the way up, because the start point is
			// already below the threshold.
			if (gameObj_trans.localPosition.y <= posY_ScoreTextMax -0.056f && posAdd < 0 ) {
				Destroy(this.gameObject);
				break;
			}
		}
	}

	IEnumerator CoinInsMove() {
		float posAdd = 0.080f;
		StartCoroutine (EncryptManager.getInstance().decode("LAAOLQA1IBoLJhUcDhEKMQ=="));
		
		while (true) {
			yield return new WaitForSeconds(0.010f);
			gameObj_trans.localPosition = new Vector3(gameObj_trans.localPosition.x, gameObj_trans.localPosition.y + posAdd, 0);
			if (gameObj_trans.localPosition.y >= posY_CoinMax) {
				posAdd = -0.068f;
			}
			// The coin is removed once it falls 0.66 below its peak, about 0.94 above where it
			// spawned.
			if (gameObj_trans.localPosition.y <= posY_CoinMax -0.66f && posAdd < 0) {
				Destroy(this.gameObject);
				break;
			}
		}
	}

	IEnumerator ChangeOrderLayer() {
		yield return new WaitForSeconds(0.060f);

		if (typeItem == TypeItem.coin) {
			// Any other typeItem leaves the sorting order unchanged.
			this.gameObject.GetComponent<tk2dSprite>().SortingOrder = 5;
		} else if (typeItem == TypeItem.text) {
			this.gameObject.GetComponent<tk2dTextMesh>().SortingOrder = 5;
		}
	}

}
