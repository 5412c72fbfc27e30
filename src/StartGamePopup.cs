/*
 * Intro popup that shows Config.currLevel and shrinks the day object from scale 1 to 0 (1 s delay,
 * 2 s ease-in-back). It then destroys itself and calls ZPLayScreen.StartGame, which begins play.
 */
using UnityEngine;

public class StartGamePopup : MonoBehaviour {

	public tk2dTextMesh txtDay;
	
	public GameObject dayObject;
	
	void Start () {
	
		txtDay.text = "" + Config.currLevel;
		
		TweenPopupEnd();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void TweenPopupEnd()
	{
		iTween.ValueTo(gameObject, iTween.Hash( "from", 1f, "to", 0f, "delay", 1f, "time", 2f, "onupdate", "TweenPopupUpdate", "oncomplete", "TweenPopupEndFinshed", "easetype", iTween.EaseType.easeInBack ));
	}
	
	public void TweenPopupUpdate(float value)
	{
		dayObject.transform.localScale = new Vector3(value, value,-1);
	}

	public void TweenPopupEndFinshed() {
		Destroy(gameObject);
		
		ZPLayScreen.Instance.StartGame();
	}
}
