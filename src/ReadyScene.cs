/*
 * Pre-level screen that fills its labels from GameContex and may show one queued interstitial. It
 * then loads either the game scene or another scene, from a button or the Escape key.
 */
using UnityEngine;
using PriraDor;

public class ReadyScene : MonoBehaviour {
	public UILabel numLifeCenter;
	public UILabel numLevelCenter;
	public UILabel numLevelTop;
	public UILabel numScoreTop;
	public UILabel numCoinTop;

	private static ReadyScene _instance;
	/// <summary>
	/// Finds the component in the loaded scene on first use and caches it; the result is null if
	/// the scene has none.
	/// </summary>
	public static ReadyScene Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ReadyScene>();
			}

			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		numLifeCenter.text = EncryptManager.getInstance().decode("F0g=") + GameContex.numLifes;
		numLevelCenter.text = EncryptManager.getInstance().decode("XkU=") + GameContex.curLevel;
		numLevelTop.text = EncryptManager.getInstance().decode("XkU=") + GameContex.curLevel;
		ChangeCoin ();
		SetScore (GameContex.numScore);
		// The flag is cleared after showing, so the interstitial appears only once each time other
		// code sets the flag.
		if (GameContex.admodShowReadyScene) {
			ShowAdmob.Instance.ShowBigBanner ();
			GameContex.admodShowReadyScene = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so LoadLevel can be requested on several
		// frames in a row.
		if(Input.GetKey(KeyCode.Escape))
			Application.LoadLevel(EncryptManager.getInstance().decode("JwcCJg=="));
	}

	public void ButtonPlay() {
		PriraDor.SoundManager.PlayClickButton();
		Application.LoadLevel(EncryptManager.getInstance().decode("IgkGLQ=="));
	}

	public void ButtonBack() {
		PriraDor.SoundManager.PlayClickButton();
		Application.LoadLevel(EncryptManager.getInstance().decode("JwcCJg=="));
	}

	public void SetScore(int Score) {
		// Picks one of six decoded prefixes by digit count before appending the number. For
		// example, 42 takes the second branch (under 100) and 123456 takes the last; negative
		// scores take the first.
		if (Score < 10) {
			numScoreTop.text = EncryptManager.getInstance().decode("X1hfc1c=") + Score;
		} else if (Score < 100) {
			numScoreTop.text = EncryptManager.getInstance().decode("X1hfcw==")  + Score;
		} else if (Score < 1000) {
			numScoreTop.text = EncryptManager.getInstance().decode("X1hf")  + Score;
		} else if (Score < 10000) {
			numScoreTop.text = EncryptManager.getInstance().decode("X1g=")  + Score;
		} else if (Score < 100000) {
			numScoreTop.text = EncryptManager.getInstance().decode("Xw==")  + Score;
		} else {	
			numScoreTop.text = EncryptManager.getInstance().decode(string.Empty)  + Score;
		}
	}

	public void ChangeCoin() {
		// Coin counts below 10 get a different prefix from counts of 10 and above.
		if (GameContex.numCoin < 10) {
			numCoinTop.text = EncryptManager.getInstance().decode("F0hf")  + GameContex.numCoin;
		} else {
			numCoinTop.text = EncryptManager.getInstance().decode("F0g=") + GameContex.numCoin;
		}
	}
}
