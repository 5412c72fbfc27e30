using UnityEngine;

/// <summary>
/// Shows the gem a kill pays, floats up for a second and removes itself.
/// </summary>
public class AddGem : MonoBehaviour {
	
	public tk2dSprite spriteGem;
	
	public void SetInitGem() {
		spriteGem.SetSprite("gem");
		
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + 60f, "time", 1f, "oncomplete", "MoveFinished"));
	}
	
	void MoveFinished() {
		Destroy(gameObject);
	}
}
