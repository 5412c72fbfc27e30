using UnityEngine;

/// <summary>
/// Shows the gold a kill pays, floats up for a second and removes itself.
/// </summary>
public class AddCoin : MonoBehaviour {
	
	public tk2dTextMesh txtCoin;
	
	public void SetInitCoin(int coins) {
		txtCoin.text = "+" + coins;
		
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 60f, "time", 1f, "oncomplete", "MoveFinished"));
	}
	
	void MoveFinished() {
		Destroy(gameObject);
	}
}
