using UnityEngine;

/// <summary>
/// Spins the shield around Z at a fixed rate in degrees per second, the same in either direction.
/// </summary>
public class ShieldRotate : MonoBehaviour {
	public TypeRotate typeRotate;
	Transform trans_Cache;

	int speed;

	// Use this for initialization
	void Start () {
		// The transform is cached once so Update avoids a property lookup every frame.
		trans_Cache = transform;
		if (typeRotate == TypeRotate.Left) {
			speed = -86;
		} else {
			speed = 86;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime keeps the rotation rate independent of frame rate.
		trans_Cache.Rotate (0, 0, speed * Time.deltaTime);
	}
}
