/*
 * Win popup. On start it hides the next button at level 11, clears the shield, plays the win sound
 * and blocks MainScene clicks; its buttons then load scenes.
 */
using UnityEngine;
using PriraDor;

public class PopupWin : MonoBehaviour {
	public GameObject btn_Next;
	public GameObject lLevelMax;
	public GameObject effectWin;

	// Use this for initialization
	void Start () {
		// Only exactly 11 triggers this; for any other level the next button stays active.
		if (GameContex.curLevel == 11) {
			btn_Next.SetActive (false);
			lLevelMax.SetActive (true);
		}

		GameContex.isShield = false; // tắt shield
		SoundManager.KeoCo ();
		MainScene.Instance.isStopClick = true;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonNext() {
		SoundManager.PlayClickButton ();
		// nextLevel is copied here but not advanced. LoadLevel returns, so the check below still
		// runs: for example, nextLevel 3 makes curLevel 3, which is odd, so an interstitial is
		// shown.
		GameContex.curLevel = GameContex.nextLevel;
		Application.LoadLevel (EncryptManager.getInstance().decode("IgkGLQ=="));
		if (GameContex.curLevel % 2 == 1) {
			ShowAdmob.Instance.ShowBigBanner ();
		}
	}

	/// <summary>
	/// Unlike the pause restart, coins, score and power-up flags are left unchanged.
	/// </summary>
	public void ButtonRestart() {
		SoundManager.PlayClickButton ();
		Application.LoadLevel (EncryptManager.getInstance().decode("IgkGLQ=="));
	}

	public void ButtonHome() {
		SoundManager.PlayClickButton ();
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel (EncryptManager.getInstance().decode("PQ0OJx4="));
	}
}
