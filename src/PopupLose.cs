using UnityEngine;

/// <summary>
/// Empty component; the lose popup has no behaviour of its own here.
/// </summary>
public class PopupLose : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
