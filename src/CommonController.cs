/*
 * Keeps the last awakened instance in Instance and loads a named level, or reloads the current
 * one.
 */
using UnityEngine;

public class CommonController : MonoBehaviour {
	
	public static CommonController Instance;
	
	void Awake() {
		Instance = this;
	}
	
	public void LoadLevel(string name) {
		Application.LoadLevel(name);
	}
	
	public void ReloadLevel() {
		Application.LoadLevel(Application.loadedLevelName);
	}
}
