/*
 * Moves a projectile along one of three lanes and damages zombies it touches. SetBullet stores
 * damage and weapon type, then CorrectPosLine places it at the lane start and tweens it right,
 * destroying it when the tween completes.
 */
using UnityEngine;


public class Bullet : MonoBehaviour {
	
	private float attackDamge;
	private int typeWeapon;
	private int speed = 10; 
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	public void SetBullet(int _line, float _attackDamage, int _typeWeapon)
	{
		attackDamge = _attackDamage;
		typeWeapon = _typeWeapon;
		// typeWeapon must already be set here, because CorrectPosLine picks the tween end from it.
		CorrectPosLine(_line);
	}
	public void CorrectPosLine(int line)
	{
		if(line == 0){
			gameObject.transform.position= new Vector3(-200, 120, 800);
			
		}else if(line == 1){
			gameObject.transform.position= new Vector3(-200, -10, 800);			
		}else{
			// Any line other than 0 or 1 falls to the bottom lane.
			gameObject.transform.position= new Vector3(-200, -140, 800);
		}
		if(typeWeapon < 4){
			iTween.MoveTo(gameObject, iTween.Hash("x", 480f, "time", 0.75f,  "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenFinished"));
		}else{
			iTween.MoveTo(gameObject, iTween.Hash("x", 350f, "time", 0.75f,  "easetype", iTween.EaseType.linear, "oncomplete", "MoveTweenFinished"));
		}
	}

	
	public void MoveTweenFinished()
	{
		Destroy(gameObject);
	}
	
	void OnTriggerEnter2D(Collider2D coll)
    {
		if(coll.gameObject.GetComponent<Zombie>() == null){
			return;
		}
		coll.gameObject.GetComponent<Zombie>().SetBeAttack(attackDamge, typeWeapon);
		// Types below 4 vanish on the first hit; higher types pass through until the tween ends.
		if(typeWeapon < 4){
			Destroy(gameObject);
		}
	}
}
