using UnityEngine;

public class PauseGamePopup : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Menu only hides this popup; reset and replay destroy it before calling the play screen.
	/// </summary>
	public void TouchMenu()
	{
		this.gameObject.SetActive(false);
		ZPLayScreen.Instance.GoToMenu();
	}
	
	public void TouchReset()
	{
		Destroy(this.gameObject);
		ZPLayScreen.Instance.ResetGame();
	}
	
	public void TouchRePlay()
	{
		Destroy(this.gameObject);
		ZPLayScreen.Instance.RePlayGame();
	}
	
}
