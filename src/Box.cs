using UnityEngine;

/// <summary>
/// The box guarding a lane. Its health comes from the defence level; at zero it is destroyed, so the zombies that
/// hit it walk on.
/// </summary>
public class Box : MonoBehaviour {
	
	public int live;
	
	public void SetBox(int level, int lane) {
		live = ConfigUpgrade.GetBoxLive(level);
		gameObject.name = "box" + lane;
	}
	
	public void SetBeAttack(int _attackDamage) {
		live -= _attackDamage;
		if (live <= 0) {
			Destroy(gameObject);
		}
	}
}
