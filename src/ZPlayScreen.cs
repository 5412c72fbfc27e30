/*
 * Singleton controller for one day of play. It builds three wall boxes and the hero weapon, loads
 * the day's zombie list and shows the start popup; StartGame then sets Config.gameStatus to 2 and
 * spawns zombies in timed turns. Hero movement and attacks run only in status 2, and zombies call
 * back into this class to damage walls or the hero and to report deaths. A death count reaching
 * zero opens the shop (status 4), lost hero lives open the end popup (status 3), and pause uses
 * status 5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZPLayScreen : MonoBehaviour {
	
	private static ZPLayScreen instance;
	
	public AudioClip soundWin;
	
	public AudioClip soundLose;
	
	public AudioClip soundSwtichWeapon;
	
	int liveHero = 10;
	
	HeroWeapon heroWeapon;
	
	public GameObject heroTransform;
	
	/// <summary>
	/// Y positions of lanes 0, 1 and 2 from top to bottom; lineNum indexes it.
	/// </summary>
	public static float[] linesY = new float[] { 10.0f, -100f, -220f};
	
	/// <summary>
	/// Cleared while a lane move tween runs, so touches during the move are ignored.
	/// </summary>
	public bool isTouchMove;
	
	int lineNum = 1;
	
	int indexHeroWeapon = 1;
	
	int indexBullet3 = 0;
	
	public tk2dClippedSprite coverAttack;
	
	/// <summary>
	/// Static, so it outlives this instance; InitLevel clears it before refilling, and spawning
	/// pops from its front.
	/// </summary>
	static List<int> listLevelZombieTypes = new List<int>(); // Danh sách các zombie type sẽ xuất hiện ở level.
	
	Box box0;
	
	Box box1;
	
	Box box2;
	
	public GameObject boxParent;
	
	bool isGameEnd;
	
	public tk2dSprite spriteWeapon;
	
	public GameObject buttonNext;
	public GameObject buttonPrev;
	
	public tk2dTextMesh txtCoin;
	public tk2dTextMesh txtZombie;
	
	/// <summary>
	/// Zombies left this day; SetZombieDead triggers the win when it reaches zero.
	/// </summary>
	int countZombieLevel ; // Đếm số lượng zombie của level.
	public tk2dTextMesh txtCountZombieLevel ; // count zombiezombie
	
	public static ZPLayScreen Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// A later duplicate destroys its own object, leaving Instance on the first.
	/// </summary>
	void Awake() {
		if (instance != null) {
			Destroy(this.gameObject);
		} else {
			instance = this;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		SoundManager.Instance.PlayMusicGame();
		
		InitHeroWeapon(Config.GetCurrWeapon());
		
		InitGame();
	}
	
	public void InitGame()
	{
		liveHero = 10;
		
		InitBox();
		
		SetBoxType();
		
		Config.gameStatus = 1;
		
		// Sprite names are offset from the weapon number: weapon 2 shows sprite "96".
		spriteWeapon.SetSprite("" + (94 + Config.GetCurrWeapon()));
		
		
		InitButtonWeapon();
		
		UpdateCoinZombie();
		
		InitLevel();
		
		StartInit();
	}
	
	// bắt đầu vào việc sẽ tạo 1 cái mặt đồng hồ popup với số ngày hiện tại
	public void StartInit()
	{
		Instantiate(Resources.Load("StartGamePopup", typeof(StartGamePopup)));
	
	}
	
	// Khởi tạo những số liệu zombie
	public void InitLevel()
	{
		UpdateCoinZombie();
		
		// Days start at 1 and waves at 0, so day 3 reads listWaves[2].
		int currLevel = Config.currLevel - 1;
		
		if (listLevelZombieTypes.Count > 0)
		{
			listLevelZombieTypes.Clear();
		}
		
		listLevelZombieTypes.AddRange(ConfigWave.listWaves[currLevel].zombiesTypes);
		
		countZombieLevel = listLevelZombieTypes.Count;
		
		UpdateCountZombie();
	}
	
	/// <summary>
	/// Each turn spawns up to the wave's random per-interval count, taking types from the front of
	/// the list, then reschedules itself after a random interval; once the list is empty no further
	/// turn is scheduled.
	/// </summary>
	public void CreateZombieTurn()
	{
		// Tạo zombie - num mỗi lần
		
		if (listLevelZombieTypes.Count > 0) {
			int currLevel = Config.currLevel-1;
			// Days past 10 reuse the tenth wave's interval and group-size settings.
			if (currLevel > 9) {
				currLevel = 9;
			}
			float partTime = Random.Range(ConfigWave.listWaves[currLevel].minInterval, ConfigWave.listWaves[currLevel].maxInterval);
			
			// Integer Random.Range excludes its maximum.
			int zombieNum = Random.Range(ConfigWave.listWaves[currLevel].minZombiesPerInterval, ConfigWave.listWaves[currLevel].maxZombiesPerInterval);
			
			int countTime = Mathf.Min(zombieNum, listLevelZombieTypes.Count);
		
			List<int> listLine = new List<int>();
			// Three zombies take all lanes. Two take a random lane plus a neighbour with
			// wraparound: lane 0 with checkLane 0 gives -1, which wraps to 2. Any other count
			// takes one random lane.
			if (countTime == 3) {
				listLine.Add(0);
				listLine.Add(1);
				listLine.Add(2);
				// Tạo 3 zombie vào 3 lane khác nhau.
			} else if (countTime == 2) {
				int firstLane = Random.Range(0, 3);
				int checkLane = Random.Range(0, 2);
				int secondLane = 0;
				
				if (checkLane == 0) {
					secondLane = firstLane - 1;
					if (secondLane == -1) {
						secondLane = 2;
					}
				} else {
					secondLane = firstLane + 1;
					if (secondLane == 3) {
						secondLane = 0;
					}
				}
				listLine.Add(firstLane);
				listLine.Add(secondLane);
			} else {
				// 1 dòng
				int lane = Random.Range(0, 3);
				
				listLine.Add(lane);
			}
			
			for (int i = 0; i < countTime ; i++) {
				int zombieType = listLevelZombieTypes[0];
				
				CreateZombie(zombieType, listLine[i]);
				
				listLevelZombieTypes.RemoveAt(0);
			}
			
			Invoke("CreateZombieTurn", partTime);
			
		}
	}
	
	public void CreateZombie(int _typeZombie, int _indexLine) {
		Zombie zombie = Instantiate(Resources.Load("Zombie" + _typeZombie, typeof(Zombie))) as Zombie;
		
		zombie.setZombie(_indexLine);
		
		CorrectLineZombie(zombie, _indexLine);
		
		// Parenting to heroTransform puts zombies in the same hierarchy as the bullets and the
		// hero weapon.
		zombie.transform.parent = heroTransform.transform;
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitHeroWeapon(int _indexHeroWeapon)
	{
		Debug.Log("_indexHeroWeapon" + _indexHeroWeapon);
		// Replaces any current weapon object, then places the new one on the current lane.
		if (heroWeapon != null)
		{
			Destroy(heroWeapon.gameObject);
		}
		indexHeroWeapon = _indexHeroWeapon;
		heroWeapon = Instantiate(Resources.Load("heroWeapon" + indexHeroWeapon, typeof(HeroWeapon))) as HeroWeapon;
		
		CorrectLineHeroWeapon( lineNum, indexHeroWeapon);
		
		heroWeapon.transform.parent = heroTransform.transform;
		
		isTouchMove = true;
	}
	
	public void TouchMoveUp() {
		if (Config.gameStatus == 2 && isTouchMove && lineNum > 0)
		{
			lineNum -= 1;
			MoveToLine(lineNum);
		}
	}

	public void TouchMoveDown() {
		if (Config.gameStatus == 2 && isTouchMove && lineNum < 2) {
			lineNum += 1;
			MoveToLine(lineNum);
		}
	}
	
	public void MoveToLine(int line) {
		float lineY = linesY[line];
		
		// Weapon 1 sits 10 units higher than the lane, matching CorrectLineHeroWeapon.
		if (indexHeroWeapon == 1)
		{
			lineY += 10;
		}
		
		isTouchMove = false;
		
		heroWeapon.SetMove();
		
		// MoveToLineComplete re-enables touches and returns the weapon to its stay pose.
		iTween.MoveTo (heroWeapon.gameObject, iTween.Hash ("y", lineY, "time", 0.5f, "oncompletetarget", this.gameObject, "oncomplete", "MoveToLineComplete"));
	}
	
	public void MoveToLineComplete() {
		isTouchMove = true;
		
		heroWeapon.SetStay();
	}
	
	public void CorrectLineHeroWeapon(int line, int _indexHeroWeapon)
	{
		float lineY = linesY[line];
		
		
		if (_indexHeroWeapon == 1)
		{
			lineY += 10;
		}
		
		// X and z are fixed; only the lane changes y.
		heroWeapon.transform.position = new Vector3(-360f,lineY,800f);
		
	}
	
		// Attack Wall
	public void SetZombieAttackWall(int _lineNum, int _attackDamge)
	{
		// The hit is skipped when that lane's box field is null.
		if (_lineNum == 0)
		{
			if ( box0 != null)
			{
				box0.SetBeAttack(_attackDamge);
			}
		}
		else if ( _lineNum == 1)
		{
			if ( box1 != null)
			{
				box1.SetBeAttack(_attackDamge);
			}
		}
		else if ( _lineNum == 2)
		{
			if ( box2 != null)
			{
				box2.SetBeAttack(_attackDamge);
			}
		}
	}
	
	public void TouchAttack()
	{
		if (Config.gameStatus == 2)
		{
			heroWeapon.SetAttack();
			
			// Weapon 3 fires a burst through Bullet3Weapon; the other weapons fire one bullet,
			// with damage read from ConfigWeapon's zero-based index.
			if (indexHeroWeapon != 3)
			{
			
				Bullet bullet = Instantiate(Resources.Load("bullet", typeof(Bullet))) as Bullet;
				
				bullet.SetBullet(lineNum, ConfigWeapon.GetDamage(indexHeroWeapon-1), indexHeroWeapon);
				
				bullet.transform.parent = heroTransform.transform;
			
			} else {
				Bullet3Weapon();
			}
			
			StartCountDownTime();
			
		}
	}
	
	/// <summary>
	/// The counter starts at 0: calls 1 to 3 fire a bullet and reschedule 0.1 s later, and call 4
	/// resets it, so each burst is three bullets.
	/// </summary>
	public void Bullet3Weapon()
	{
		indexBullet3 ++;
		if (indexBullet3 == 4)
		{
			indexBullet3 = 0;
		} else {
			Bullet bullet = Instantiate(Resources.Load("bullet", typeof(Bullet))) as Bullet;
			
			bullet.SetBullet(lineNum, ConfigWeapon.GetDamage(indexHeroWeapon-1), indexHeroWeapon);
			
			bullet.transform.parent = heroTransform.transform;
			
			Invoke("Bullet3Weapon",0.1f);
		}
		
	}
		
	public void TouchPauseGame() {
		// The status 5 check prevents a second pause popup while one is open.
		if (Config.gameStatus != 5)
		{
			Config.gameStatus = 5;
			Instantiate(Resources.Load("PauseGamePopup", typeof(PauseGamePopup)));
		}
	}
	
	public void StartCountDownTime()
	{
		coverAttack.gameObject.SetActive(true);
		
		// Clip height goes from 1 to 0 over the weapon's reload time, then the cover hides.
		iTween.ValueTo(coverAttack.gameObject, iTween.Hash("from", 1, "to", 0, "time", ConfigWeapon.GetReloadSpeed(indexHeroWeapon-1),"onupdate", "TweenUpdateCoverAttack", "onupdatetarget",gameObject, "oncompletetarget", gameObject, "oncomplete", "TweenUpdateCoverAttackFinished"));
		
	}
	
	void TweenUpdateCoverAttack(float value)
	{
		coverAttack.ClipRect = new Rect(0,0,1,value);
	}
	
	void TweenUpdateCoverAttackFinished()
	{
		coverAttack.gameObject.SetActive(false);
	}
	
	// Box
	
	
	public void InitBox()
	{
		box0 = Instantiate(Resources.Load("box", typeof(Box))) as Box;
		box0.transform.localPosition = new Vector3(-170f, 110f, 850f );
		box0.transform.parent = boxParent.transform;
		
		box1 = Instantiate(Resources.Load("box", typeof(Box))) as Box;
		box1.transform.localPosition = new Vector3(-160f, -20f, 830f );
		box1.transform.parent = boxParent.transform;
		
		box2 = Instantiate(Resources.Load("box", typeof(Box))) as Box;
		box2.transform.localPosition = new Vector3(-180f, -150f, 810f );
		box2.transform.parent = boxParent.transform;
	}
	
	public void SetBoxType()
	{
		// The defense upgrade level is 1-based, while SetBox receives it minus 1.
		box0.SetBox(Config.GetUpgradeDefense() - 1, 0);
		
		box1.SetBox(Config.GetUpgradeDefense() - 1, 1);
		
		box2.SetBox(Config.GetUpgradeDefense() - 1, 2);
	}
	
	public void CorrectLineZombie(Zombie _zombie, int _lineNum)
	{
		Debug.Log("CorrectLineZombie:::::" + _lineNum);
		// Lane spawn points share x 520 and step down in both y and z.
		if ( _lineNum == 0)
		{
			_zombie.transform.position = new Vector3(520f, 20, 845);
		} else if ( _lineNum == 1)
		{
			_zombie.transform.position = new Vector3(520f,-110, 825);
		} else if ( _lineNum == 2)
		{
			_zombie.transform.position = new Vector3(520f,-240, 805);
		}
	}
	
	public void EndGame()
	{
		Debug.Log("PlayScreen EndGame");
		
		// The interstitial is requested on every call; isGameEnd lets the end sequence start only
		// once.
		GoogleAdController.Instance.showIntertitial();
		
		if (!isGameEnd)
		{
			isGameEnd = true;
			StartCoroutine(EndGameFinished());
		}
	}
	
	
	// Kết thúc game vì dính em zombie !!!
	
	public IEnumerator EndGameFinished()
	{
		// A one-second pause comes before the lose sound and the end popup.
		yield return new WaitForSeconds(1);
		
		if (Config.GetSound())
		{
			audio.PlayOneShot(soundLose);
		}
		Config.gameStatus = 3;
		EndGamePopup endPopup = Instantiate(Resources.Load("EndGamePopup", typeof(EndGamePopup))) as EndGamePopup;
		endPopup.transform.parent = gameObject.transform;
		
		endPopup.SetDay(Config.currLevel);

	}
	
	public void GoToMenu()
	{
		CommonController.Instance.LoadLevel("ZMainScreen");
	}
	
	public void ResetGame()
	{
		CommonController.Instance.ReloadLevel();
	}
	
	public void RePlayGame()
	{
		Config.gameStatus = 2;
	}
	
	public void SetNextDay()
	{
		// lên 15 ngày là đỉnh rồi
		if (Config.currLevel < 15)
		{
		Config.currLevel ++;
			} else {
				Config.currLevel = 15;
			}
		
		CommonController.Instance.ReloadLevel();
	}
	
	// Game bắt đầu
	// 1: tạo zombie và chiến.!
	
	public void StartGame()
	{
		Config.gameStatus = 2;
		
		CreateZombieTurn();
	}
	
	public void InitButtonWeapon()
	{
		// Next shows only below the owned maximum, and Prev only above weapon 1.
		if (Config.GetCurrWeapon() < Config.GetMaxWeapon())
		{
			buttonNext.SetActive(true);
		} else {
			buttonNext.SetActive(false);
		}
		
		if (Config.GetCurrWeapon() > 1)
		{
			buttonPrev.SetActive(true);
		} else {
			buttonPrev.SetActive(false);
		}
	}
	
	public void TouchNextWeapon()
	{
		if (Config.GetCurrWeapon() < Config.GetMaxWeapon())
		{
			if (Config.GetSound())
			{
				audio.PlayOneShot(soundSwtichWeapon);
			}
			
			Config.SetCurrWeapon(Config.GetCurrWeapon() + 1);
			spriteWeapon.SetSprite("" + (94 + Config.GetCurrWeapon()));
			InitButtonWeapon();
			
			InitHeroWeapon(Config.GetCurrWeapon());
		}
	}
	
	public void TouchPrevWeapon()
	{
		
		if (Config.GetCurrWeapon() > 1)
		{
			if (Config.GetSound())
			{
				audio.PlayOneShot(soundSwtichWeapon);
			}
			Config.SetCurrWeapon(Config.GetCurrWeapon() - 1);
			spriteWeapon.SetSprite("" + (94 + Config.GetCurrWeapon()));
			InitButtonWeapon();
			
			InitHeroWeapon(Config.GetCurrWeapon());
		}
	}
	
	public void UpdateCoinZombie()
	{
		txtCoin.text = "" + Config.GetGold();
		
		txtZombie.text = "" + Config.GetZombie();
		
	}
	
	public void UpdateCountZombie()
	{
		txtCountZombieLevel.text = "" + countZombieLevel;
	}
	
	public void SetZombieDead()
	{
		countZombieLevel -- ;
		
		UpdateCoinZombie();
		UpdateCountZombie();
		
		if (countZombieLevel == 0)
		{
			SetWin();
		}
	}
	
	// win
	public void SetWin()
	{
		if (Config.GetSound())
		{
			audio.PlayOneShot(soundWin);
		}
		GoogleAdController.Instance.showIntertitial();
		
		Config.gameStatus = 4;
		
		// Unlocks the following day before the shop opens; the shop's OK button calls SetNextDay.
		Config.SetMaxDay(Config.currLevel+1);
		
		ShopPopup shopPopup = Instantiate(Resources.Load("ShopPopup", typeof(ShopPopup))) as ShopPopup;
		shopPopup.transform.parent = gameObject.transform;
	}
	
	public void SetHeroBeAttack(int _attackDamage) {
		
		// EndGame fires on the hit that takes lives from positive to zero or below. With 10 lives
		// and damage 4, lives go to 6, then 2, then -2, and EndGame runs; later hits only lower
		// lives further.
		if (liveHero - _attackDamage > 0)
		{
			liveHero -= _attackDamage;
		} else {
			if (liveHero > 0)
			{
				EndGame();
			}
			liveHero -= _attackDamage;
		}
	}
}
