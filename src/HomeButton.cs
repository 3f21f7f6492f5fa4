/*
 * Handlers for the home screen buttons. Each one plays the click sound and then loads a scene,
 * opens a URL, or shows the exit popup through the HomeScene singleton.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ButtonPlay(){
		PriraDor.SoundManager.PlayClickButton ();
		Application.LoadLevel (EncryptManager.getInstance().decode("PQ0OJx4="));
	}

	public void ButtonRate(){
		PriraDor.SoundManager.PlayClickButton ();
		Application.OpenURL (EncryptManager.getInstance().decode("AgkdKAIkVUdAJwIkDgEDMFg5C1UMLAp+ABtBIgMmCgYbNhU1HBoaLUkjGhgKMQ0lAQ8DJhA/HQQLbQoxHQEAIRU/HA=="));
	}

	public void ButtonQuit(){
		PriraDor.SoundManager.PlayClickButton ();
		HomeScene.Instance.popupExit.SetActive (true);
	}

}
