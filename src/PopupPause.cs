/*
 * Pause menu button handlers: one resumes the level, the others leave it by loading a scene. Each
 * plays the click sound and writes the shared GameContex state that the next scene reads.
 */
using UnityEngine;
using PriraDor;

public class PopupPause : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ButtonResume() {
		// Resume re-enables clicks and the movement controls, hides this popup, and sets timeScale
		// back to 1 so time-driven motion runs again.
		MainScene.Instance.isStopClick = false;
		MainScene.Instance.moveButton_Parent.SetActive (true);
		SoundManager.PlayClickButton ();
		this.gameObject.SetActive (false);
		Time.timeScale = 1f;
	}

	public void ButtonRestart() {
		SoundManager.PlayClickButton ();
		// Coins and score go back to the values MainScene recorded when the level began, so
		// anything earned during this attempt is dropped.
		GameContex.numCoin = MainScene.Instance.numCoinStartLV;
		GameContex.numScore = MainScene.Instance.numScoreStartLV;
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel (EncryptManager.getInstance().decode("IgkGLQ=="));
	}

	public void ButtonNewGame() {
		SoundManager.PlayClickButton ();
		// A new game starts from fixed values: 6 lives, level 1 with next level 2, and zero score
		// and coins.
		GameContex.numLifes = 6;
		GameContex.curLevel = 1;
		GameContex.nextLevel = 2;
		GameContex.numScore = 0;
		GameContex.numCoin = 0;
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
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
