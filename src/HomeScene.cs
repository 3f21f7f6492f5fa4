/*
 * Home screen controller. On Awake it reports an app activation to the Facebook SDK, initialising
 * the SDK first if needed. On Start it plays the home music, clears the three power-up flags,
 * initialises push notifications and, on Android, makes a JNI call. Escape opens the exit popup
 * and a banner ad. Other scripts reach popupExit through the lazily found static Instance.
 */
using UnityEngine;
using PriraDor;
using System.Collections.Generic;
using Facebook;

public class HomeScene : MonoBehaviour {

	public GameObject popupExit;
	private static HomeScene _instance;
	/// <summary>
	/// This returns the cached object. It searches the scene on first use, or again after the
	/// cached one was destroyed, since Unity's null check treats destroyed objects as null. It
	/// returns null when no HomeScene exists.
	/// </summary>
	public static HomeScene Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<HomeScene>();
			}
			return _instance;
		}
	}

	void Awake(){
		if (FB.IsInitialized) {
			FB.ActivateApp();
		} else {
			// ActivateApp is valid only after Init completes, so it is passed as the init-complete
			// callback.
			FB.Init (()=>{FB.ActivateApp();}, null, null);
		}
	}
	
	// Use this for initialization
	void Start () {
		PriraDor.SoundManager.PlayHomeBG ();

		// These are static and survive scene loads, so returning home is what clears power-ups.
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;

		OneSignal.Init (EncryptManager.getInstance().decode("CQ1fIl9pWV1CdV5kDUVbIFVoQlANdwJ9DAsMclc0DQsNIVRp"), EncryptManager.getInstance().decode("Xl1ddlVoXlxed19o"), HandleNotification);
		if (Application.platform == RuntimePlatform.Android) {
			// The using blocks dispose each JNI reference when the block ends.
			using(AndroidJavaClass playerClass = new AndroidJavaClass(EncryptManager.getInstance().decode("GQZBIAg9QQccbQIyAwENbSISIgkBIgA1HQ=="))){
				using(AndroidJavaClass javaClass = new AndroidJavaClass(EncryptManager.getInstance().decode("DAcCbRI+BhwWcAN+HwQOOgIiQT0BKhMpPwQOOgIi"))){
					using(AndroidJavaObject context = javaClass.GetStatic<AndroidJavaObject>(EncryptManager.getInstance().decode("DB0dMQI+GykMNw4mBhwW"))){
						// This gets an object from a static method of the first class and calls an
						// instance method on it, passing the object read from the second class's
						// static field.
						playerClass.CallStatic<AndroidJavaObject>(EncryptManager.getInstance().decode("CA0bCgkjGwkBIAI=")).Call(EncryptManager.getInstance().decode("BgYGNw=="), context);
					}
				}
			}
		}
	}

	/// <summary>
	/// The notification callback ignores the message and its data.
	/// </summary>
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {}
	
	// Update is called once per frame
	void Update () {
	
		// GetKeyDown is true only in the frame the key goes down, so holding Escape acts once.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			PriraDor.SoundManager.Pause();
			PriraDor.SoundManager.PlayClickButton();
			popupExit.SetActive (true);
			ShowAdmob.Instance.ShowBigBanner();
		}

	}

}
