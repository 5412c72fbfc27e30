using UnityEngine;

public class EndGamePopup : MonoBehaviour {

	public tk2dTextMesh txtMaxDay;
	// Use this for initialization
	void Start () 
	{
	
	}
	public void SetDay(int day)
	{
		txtMaxDay.text = string.Empty + day;		
	}
	// Update is called once per frame
	void Update () 
	{		
	}
	public void TouchMenu()
	{
		// The popup hides itself before the play screen switches to the menu. Retry does the same.
		gameObject.SetActive(false);
		ZPLayScreen.Instance.GoToMenu();
	}
	public void TouchReSet()
	{
		gameObject.SetActive(false);
		ZPLayScreen.Instance.ResetGame();
	}
}
