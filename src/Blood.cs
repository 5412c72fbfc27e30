using UnityEngine;

/// <summary>
/// The splash of a hit; it goes once its half-second splash has played.
/// </summary>
public class Blood : MonoBehaviour {
	
	void Start() {
		Invoke("SplashFinished", 0.5f);
	}
	
	void SplashFinished() {
		Destroy(gameObject);
	}
}
