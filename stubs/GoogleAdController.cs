// Stand-in for the ad service's controller: it takes the game's interstitial requests and only prints them.
using UnityEngine;

public class GoogleAdController : MonoBehaviour {
	public static GoogleAdController Instance;

	void Awake() {
		Instance = this;
	}

	public void showIntertitial() {
		Debug.Log("Ad: interstitial requested");
	}
}
