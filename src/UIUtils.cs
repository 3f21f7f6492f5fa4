using UnityEngine;

/// <summary>
/// Helpers for objects made from prefabs in Resources.
/// </summary>
public class UIUtils {

	/// <summary>
	/// Instantiates the prefab at path, sets it active or not, keeps it across scene loads if asked
	/// and hands back its component T.
	/// </summary>
	public static void LoadPrefab<T>(ref T component, string path, bool setActive, bool dontDestroyOnLoad) where T : MonoBehaviour {
		GameObject obj = Object.Instantiate(Resources.Load(path)) as GameObject;
		obj.SetActive(setActive);
		if (dontDestroyOnLoad) {
			Object.DontDestroyOnLoad(obj);
		}
		component = obj.GetComponent<T>();
	}
}
