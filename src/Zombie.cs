/*
 * Enemy that walks left along its lane, attacks when it touches a wall box or the hero weapon,
 * takes hits, and on death drops a reward and reports to ZPLayScreen. The field type holds the
 * move, attack or dead state. Animation-complete callbacks drive the repeated attacks and the
 * final destruction. setZombie must run after spawning so that health and lane are set.
 */
using UnityEngine;
using System.Collections;

public class Zombie : MonoBehaviour {
	
	const int TYPE_MOVE = 0;
	
	const int TYPE_ATTACK = 1;
	
	const int TYPE_DEAD = 2;
	
	public int live;
	
	public float speed;
	
	public int attackDamage;
	
	public int deadPrice;
	
	int lineNum;
	
	public float currentHealth;
	
	int type ;
	
	bool isDead ;
	
	public tk2dSpriteAnimator animatorZombie;
	
	public GameObject healthObject;
	
	public tk2dClippedSprite precentHeatlh ;
	
	int typeWeapon;
	
	bool isAttackHero;
	
	
	public void setZombie(int _lineNum) {
		lineNum = _lineNum;
		
		currentHealth = live;
		
		SetHeath();
		
		SetMove();
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
		// Moves only during status 2; at speed 2 that is 60 units per second to the left.
		if (Config.gameStatus == 2 && type == TYPE_MOVE) {
			Vector3 currPos = gameObject.transform.position;
			
			gameObject.transform.position = new Vector3(currPos.x - speed * 30 * Time.deltaTime,currPos.y, currPos.z);
		}
		
	}
	
	public void SetAttack()
	{
		if (Config.GetSound())
		{
			audio.Play();
		}
		
		type = TYPE_ATTACK;
		animatorZombie.Play("attack");
		
		animatorZombie.AnimationCompleted = AttackCompleteDelegate;
	}
	
	
	/// <summary>
	/// Damages the hero when the touched collider was the hero weapon; otherwise damages the wall
	/// box of this zombie's lane.
	/// </summary>
	public void AttackCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip animationClip)    {  // just a function to get called 
		if (isAttackHero)
		{
			ZPLayScreen.Instance.SetHeroBeAttack(attackDamage);
		} else {
			ZPLayScreen.Instance.SetZombieAttackWall(lineNum, attackDamage);
		}
		
		// Replaying SetAttack loops the attack until SetMove or SetDead changes type.
		if(type == TYPE_ATTACK)
		{
			SetAttack();
		}
	}
	
	public void SetMove()
	{
		type = TYPE_MOVE;
		
		animatorZombie.Play("move");
	}
	
	public void SetDead()
	{
		type = TYPE_DEAD;
		
		animatorZombie.Play("dead");
		
		animatorZombie.AnimationCompleted = DeadCompleteDelegate;
		
		healthObject.gameObject.SetActive(false);
		
		StartCoroutine(CreateBloodPool());
	}
	
	IEnumerator CreateBloodPool()
	{
		yield return new WaitForSeconds(0.2f);
		
		BloodPool bloodPool = Instantiate(Resources.Load("BloodPool", typeof(BloodPool))) as BloodPool;
		
		Vector3 pos = gameObject.transform.position;
		bloodPool.transform.position = new Vector3(pos.x + 160, pos.y + 70, pos.z + 10);
		// Parented to the zombie's parent, so the pool stays after the zombie is destroyed.
		bloodPool.transform.parent = gameObject.transform.parent;
	}
	
	public void DeadCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip animationClip)    {  // just a function to get called 
		
		Destroy(gameObject);
	}
	
	public void SetBeAttack(float _beAttackDamage, int _typeWeapon)
	{
		typeWeapon = _typeWeapon;
		
		// Weapon type 2 knocks the zombie back 50 units to the right.
		if (typeWeapon == 2)
		{
			Vector3 currPos = gameObject.transform.position;
			
			gameObject.transform.position = new Vector3(currPos.x + 50,currPos.y, currPos.z);
		}
		
		Blood blood = Instantiate(Resources.Load("Blood", typeof(Blood))) as Blood;
		
		Vector3 pos = gameObject.transform.position;
		
		blood.transform.position = new Vector3(pos.x + 120,pos.y + 120, pos.z - 2);
		blood.transform.parent = gameObject.transform.parent;
		
		// isDead keeps a second lethal hit from paying a reward twice.
		if (currentHealth - _beAttackDamage <= 0 && !isDead) {
			isDead = true;
			SetDead();
			
			// Random.Range(1,5) yields 1 to 4, so about one kill in four adds to the zombie count
			// with a gem effect; the rest pay coins.
			if (Random.Range(1,5) == 1)
			{
				
				Config.SetZombie(Config.GetZombie() + 1);
				
				AddGem addGem = Instantiate(Resources.Load("AddGem", typeof(AddGem))) as AddGem;
				
				Vector3 posGem = gameObject.transform.position;
				addGem.transform.position = new Vector3(posGem.x + 120,posGem.y + 120, posGem.z - 4);
				addGem.transform.parent = gameObject.transform.parent;
				
				addGem.SetInitGem();
			} else {
				AddCoin addCoin = Instantiate(Resources.Load("AddCoin", typeof(AddCoin))) as AddCoin;
				
				Vector3 posCoin = gameObject.transform.position;
				
				addCoin.transform.position = new Vector3(posCoin.x + 120,posCoin.y + 120, posCoin.z - 4);
				addCoin.transform.parent = gameObject.transform.parent;
				
				// Coins are deadPrice times the earning-upgrade factor, truncated: 10 times 1.5
				// gives 15.
				int currentCoin = (int) (deadPrice * ConfigUpgrade.GetCoinKoef(Config.GetUpgradeEarning()));
				
				Config.SetGold(Config.GetGold() + currentCoin);
				
				Debug.Log("GOLED:" + Config.GetGold());
				
				addCoin.SetInitCoin(currentCoin);
			}
			
			ZPLayScreen.Instance.SetZombieDead();
			
		} else
		{
			currentHealth -= _beAttackDamage;
			SetHeath();
		}
	}
	
	void SetHeath()
	{
		// Clips the bar width to the remaining fraction: 30 of 60 live gives 0.5.
		precentHeatlh.ClipRect = new Rect(0,0,currentHealth / live, 1);
	}
	
	void OnTriggerEnter2D(Collider2D coll) {
		// Only boxes and the hero weapon start an attack; other colliders are ignored.
		if (coll.gameObject.GetComponent<Box>() == null && coll.gameObject.GetComponent<HeroWeapon>() == null)
		{
			return;
		}
		
		if (type != TYPE_DEAD)
		{
			if (coll.gameObject.GetComponent<HeroWeapon>() != null)
			{
				isAttackHero = true;
			} else {
				isAttackHero = false;
			}
			
			SetAttack();
		}
	}
	
	void OnTriggerExit2D(Collider2D coll) {
		
		// Only leaving a box returns the zombie to walking.
		if (coll.gameObject.GetComponent<Box>() == null)
		{
			return;
		}
		
		if (type != TYPE_DEAD) {
			SetMove();
		}
	}
	
}
