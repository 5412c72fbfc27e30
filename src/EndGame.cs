using UnityEngine;

public class EndGame : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void OnTriggerEnter2D(Collider2D coll)
    {
		// Any other collider crossing the end line is ignored.
		if(coll.gameObject.GetComponent<Zombie>() == null){
			return;
		}
		Debug.Log("EndGame");
		ZPLayScreen.Instance.EndGame();
		
	}
}
