/*
 * Settings popup that toggles two PlayerPrefs integer flags, labelled sound and music by the
 * inline comments, and shows each one's state on its button's first child sprite. A stored 1 means
 * off, since SoundManager plays nothing while a flag reads 1. Any other value means on, including
 * 0 when the key was never written. Each toggle writes the flag before calling SoundManager,
 * because SoundManager reads PlayerPrefs directly.
 */
using UnityEngine;
using PriraDor;

public class PopupSetting : MonoBehaviour {
	public GameObject btn_sound;
	public GameObject btn_music;

	// Use this for initialization
	void Start () {
		// Start only sets the sprites from the stored values. An unset key reads 0 and so shows
		// the second sprite.
		if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) == 1) { // sound
			btn_sound.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCMAglAUUAJQE=");
		} else {
			btn_sound.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCMAglAUUALQ==");
		}

		if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg==")) == 1) { // music
			btn_music.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCLhIjBgtCLAE2");
		} else {
			btn_music.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCLhIjBgtCLAk=");
		}
	}

	public void MusicButton() {
		int curValue = PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg=="));
		// A stored 1 becomes 2 and anything else becomes 1, including an unset 0. So the first
		// press after install turns the flag off.
		if (curValue == 1) {
			PlayerPrefs.SetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg=="), 2);
		} else {
			PlayerPrefs.SetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg=="), 1);
		}
		// The click sound checks the sound flag, not the music flag that was just changed.
		SoundManager.PlayClickButton ();
		if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg==")) == 1) { // music
			btn_music.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCLhIjBgtCLAE2");
		} else {
			btn_music.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCLhIjBgtCLAk=");
		}
		// PlayHomeBG starts background music only when neither flag is 1 and stops it otherwise,
		// so it must run after the write above.
		SoundManager.PlayHomeBG();
	}

	public void SoundButton() {
		int curValue = PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg=="));
		if (curValue == 1) {
			PlayerPrefs.SetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg=="), 2);
		} else {
			PlayerPrefs.SetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg=="), 1);
		}
		// This runs after the toggle, so the click is heard only when the new value is not 1, that
		// is, when sound is being turned on.
		SoundManager.PlayClickButton ();
		if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) == 1) { // sound
			btn_sound.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCMAglAUUAJQE=");
		} else {
			btn_sound.transform.GetChild (0).GetComponent<UISprite> ().spriteName = EncryptManager.getInstance().decode("DRxCMAglAUUALQ==");
		}
		SoundManager.PlayHomeBG();
		// Logs curValue, the value read before the toggle.
		Debug.Log (EncryptManager.getInstance().decode("BgYbEAglAQxP") + curValue);
	}

	public void BackButton() {
		SoundManager.PlayClickButton ();
		this.gameObject.SetActive (false);
	}

	public void MoreGameButton() {

	}

	public void ButtonInvFB() {
		SoundManager.PlayClickButton ();
	}
}
