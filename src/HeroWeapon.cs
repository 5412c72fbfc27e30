/*
 * Plays the hero's sprite clips by name, and SetAttack also plays the attached audio when Config
 * reports sound on.
 */
using UnityEngine;

public class HeroWeapon : MonoBehaviour 
{
	private tk2dSpriteAnimator animatorHero;
	
	// Use this for initialization
	void Start () 
	{
		// Set only in Start, so the Set methods must not run before it.
		animatorHero = gameObject.GetComponent<tk2dSpriteAnimator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	public void SetAttack()
	{
		animatorHero.Play("attack");
		if(Config.GetSound()){			
			audio.Play();
		}	
	}
	public void SetMove()
	{
		animatorHero.Play("move");
	}
	public void SetStay()
	{
		animatorHero.Play("stay");
	}
	public void SetBeAttack(int _attackDamage)
	{
	}
}
