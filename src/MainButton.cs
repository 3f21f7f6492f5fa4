/*
 * Gameplay button handlers. Reset plays the click sound and loads a scene. Pause stops the sound
 * and, unless play is already stopped, shows the pause popup, hides the controls and freezes time.
 */
using UnityEngine;

public class MainButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void Btn_Reset(tk2dButton button_){
		PriraDor.SoundManager.PlayClickButton ();
		Application.LoadLevel (EncryptManager.getInstance().decode("IgkGLQ=="));
	}

	public void ButtonPause(){
		// The sound pauses even when isStopClick is already set.
		PriraDor.SoundManager.Pause ();
		if (!MainScene.Instance.isStopClick) {
			MainScene.Instance.popupPause.SetActive (true);
			MainScene.Instance.moveButton_Parent.SetActive (false);
			MainScene.Instance.isStopClick = true;
			Time.timeScale = 0;
		}
	}

}
