/*
 * Tests that play the game by feeding text commands to Program.Execute ("tap <object> <method>",
 * "wait <seconds>", "tab <index>"), then check the scene through GameObject.Find, Engine.Objects,
 * PlayerPrefs, Config and the lines the game prints to the console. The constructor gives each
 * test its own temporary PlayerPrefs file and console writer, seeds UnityEngine.Random and resets
 * static values, so counts of printed lines such as "Sound: shot1" cover only that test. Parallel
 * runs are turned off for the assembly because the tests share static state: Config,
 * Time.timeScale, Billing, ConfigWave and the console. Helpers spawn zombies at a chosen x, step
 * the hero lane by lane and count exact output lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays from a fresh PlayerPrefs store on the play screen that the start composes, driven by its typed
// commands.
public class GameTests : IDisposable {
	/// <summary>
	/// Takes everything written to Console after the constructor; Lines and the CorrectLineZombie
	/// count read it.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// The lane MoveHero assumes the hero is in; it is never read back from the scene, so it stays
	/// right only if every lane change goes through MoveHero. Lanes are 0 to 2, top to bottom, and
	/// the hero starts in lane 1.
	/// </summary>
	int heroLane = 1;

	public GameTests() {
		// GetTempFileName creates a new empty file, so keys like gold, maxDay and zombie start
		// unset in every test.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Console.SetOut(output);
		UnityEngine.Random.InitState(7);
		// Undo static changes that other tests leave behind: the pause close sets timeScale to 2,
		// the shop test sets answerPaid, and the day test sets currLevel to 15.
		Time.timeScale = 1;
		Billing.answerPaid = false;
		Config.currLevel = 1;
	}

	/// <summary>
	/// xUnit calls Dispose after each test, which removes that test's PlayerPrefs file.
	/// </summary>
	public void Dispose() { File.Delete(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")); }

	static void Do(params string[] commands) {
		foreach (string command in commands) Program.Execute(command);
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	static List<Zombie> Zombies() { return Engine.Objects.Select(o => o.GetComponent<Zombie>()).Where(z => z != null).ToList(); }

	/// <summary>
	/// Whole lines only, after trailing whitespace such as '\r' is trimmed, so "EndGame" does not
	/// match "PlayScreen EndGame" (both are counted apart further down).
	/// </summary>
	int Lines(string line) { return output.ToString().Split('\n').Count(l => l.TrimEnd() == line); }

	/// <summary>
	/// The zombie keeps its lane's y and gets only a new x; Zombies().Last() is taken as the one
	/// just created.
	/// </summary>
	static Zombie Spawn(int type, int lane, float x) {
		ZPLayScreen.Instance.CreateZombie(type, lane);
		Zombie zombie = Zombies().Last();
		zombie.transform.position = new Vector3(x, zombie.transform.position.y, 0);
		return zombie;
	}

	/// <summary>
	/// A down tap raises the lane index and an up tap lowers it. Each tap gets 0.6 s before the
	/// next; from lane 1 to lane 0 that is one up tap.
	/// </summary>
	void MoveHero(int lane) {
		for (; heroLane < lane; heroLane++) Do("tap ZPlayScreen TouchMoveDown", "wait 0.6");
		for (; heroLane > lane; heroLane--) Do("tap ZPlayScreen TouchMoveUp", "wait 0.6");
	}

	/// <summary>
	/// 3.5 s gets past the start popup, which the first test shows gone with gameStatus 2 by 3.3 s.
	/// </summary>
	static void Play() {
		Program.Open();
		Do("wait 3.5");
	}

	[Fact]
	public void StartingADaySetsUpTheScreenThenSpawnsTheWholeWave() {
		PlayerPrefs.SetInt("gold", 1234);
		Program.Open();
		Do("wait 0.1");
		Assert.Equal(1, Lines("Sound: musicGame"));
		Assert.Equal(-90, GameObject.Find("heroWeapon1").transform.position.y);
		Assert.All(new[] { "box0", "box1", "box2" }, b => Assert.Equal(10, GameObject.Find(b).GetComponent<Box>().live));
		// Gold comes from PlayerPrefs, gems start at 0, day 1 has 6 zombies to kill and the day
		// label reads 1.
		Assert.Equal(new[] { "1234", "0", "6", "1" }, new[] { Text("txtCoin"), Text("txtZombie"), Text("txtCountZombieLevel"), Text("txtDay") });
		Assert.Equal("95", GameObject.Find("spriteWeapon").GetComponent<tk2dSprite>().spriteName);
		Assert.Null(GameObject.Find("buttonNext"));
		Assert.Equal(1, Config.gameStatus);
		Do("wait 3.2");
		Assert.Null(GameObject.Find("StartGamePopup"));
		Assert.Equal(2, Config.gameStatus);
		Assert.Single(Zombies());
		Do("wait 50");
		// Each spawn prints a line starting with CorrectLineZombie, and within 50 s the whole wave
		// of 6 has come.
		Assert.Equal(6, output.ToString().Split('\n').Count(l => l.StartsWith("CorrectLineZombie")));
	}

	[Fact]
	public void TheHeroMovesOnlyWhilePlayingAndStaysWithinTheLanes() {
		Program.Open();
		// During status 1 the start popup is still up, and the tap leaves the hero where it was.
		Do("wait 0.1", "tap ZPlayScreen TouchMoveUp", "wait 0.6");
		Assert.Equal(-90, GameObject.Find("heroWeapon1").transform.position.y);
		// The second up tap and the third down tap change nothing, which shows the hero is held to
		// the top and bottom lanes.
		Do("wait 3", "tap ZPlayScreen TouchMoveUp", "wait 0.6", "tap ZPlayScreen TouchMoveUp", "wait 0.6");
		Assert.Equal(20, GameObject.Find("heroWeapon1").transform.position.y);
		Do("tap ZPlayScreen TouchMoveDown", "wait 0.6", "tap ZPlayScreen TouchMoveDown", "wait 0.6", "tap ZPlayScreen TouchMoveDown", "wait 0.6");
		Assert.Equal(-210, GameObject.Find("heroWeapon1").transform.position.y);
		Assert.Equal("stay", GameObject.Find("heroWeapon1").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	[Fact]
	public void AShotHitsOnlyZombiesInItsLaneAndTheCoverShowsTheReload() {
		Play();
		// Same x, different lanes, so only the lane decides which zombie is hit.
		Zombie inLane = Spawn(1, 1, 200), other = Spawn(1, 0, 200);
		Do("tap ZPlayScreen TouchAttack");
		Assert.Equal("attack", GameObject.Find("heroWeapon1").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.Equal(1, Lines("Sound: shot1"));
		Do("wait 0.2");
		// 0.2 s after the shot the reload cover is partly clipped, and by 0.7 s it is gone.
		Assert.InRange(GameObject.Find("coverAttack").GetComponent<tk2dClippedSprite>().ClipRect.height, 0.1f, 0.9f);
		Do("wait 0.5");
		Assert.Null(GameObject.Find("coverAttack"));
		// One shot takes a third of a type 1 zombie's health bar.
		Assert.Equal(2f / 3, inLane.precentHeatlh.ClipRect.width, 3);
		Assert.Equal(1, other.precentHeatlh.ClipRect.width);
	}

	[Fact]
	public void WeaponTwoKnocksTheZombieBack() {
		PlayerPrefs.SetInt("currWeapon", 2);
		Play();
		Zombie zombie = Spawn(3, 1, 100);
		Do("tap ZPlayScreen TouchAttack", "wait 0.4");
		// Knockback moves the zombie from 100 to between 130 and 150 within 0.4 s.
		Assert.InRange(zombie.transform.position.x, 130, 150);
	}

	[Fact]
	public void WeaponThreeFiresABurstOfThreeEachTap() {
		PlayerPrefs.SetInt("currWeapon", 3);
		Play();
		Do("tap ZPlayScreen TouchAttack", "wait 0.4");
		// The burst plays one shot sound but puts three bullets in flight.
		Assert.Equal(1, Lines("Sound: shot3"));
		Assert.Equal(3, Engine.Objects.Count(o => o.name == "bullet"));
		Do("wait 1", "tap ZPlayScreen TouchAttack", "wait 0.4");
		// Still three after the second tap, so the first burst's bullets are gone by then.
		Assert.Equal(3, Engine.Objects.Count(o => o.name == "bullet"));
	}

	[Fact]
	public void WeaponFourPassesThroughEveryZombieInItsShorterRange() {
		PlayerPrefs.SetInt("currWeapon", 4);
		Play();
		Zombie near = Spawn(3, 1, 0), far = Spawn(3, 1, 200), beyond = Spawn(3, 1, 400);
		Do("tap ZPlayScreen TouchAttack", "wait 1");
		// Zombies at 0 and 200 each lose 4/12 of their bar from one shot; the one at 400 is out of
		// range.
		Assert.Equal(new[] { 8f / 12, 8f / 12, 1 }, new[] { near, far, beyond }.Select(z => z.precentHeatlh.ClipRect.width));
	}

	[Fact]
	public void AKillPaysAGemOrGoldAndTheZombieGoesLeavingBlood() {
		Play();
		Spawn(1, 1, 200);
		// Three shots, each taking a third of a type 1 zombie's health, kill it.
		Do("tap ZPlayScreen TouchAttack", "wait 0.3", "tap ZPlayScreen TouchAttack", "wait 0.3", "tap ZPlayScreen TouchAttack", "wait 0.8");
		Assert.Equal("5", Text("txtCountZombieLevel"));
		Assert.NotNull(GameObject.Find("Blood"));
		Assert.NotNull(GameObject.Find("BloodPool"));
		// The seeded draw decides between a gem and gold, and the test checks whichever branch
		// happened.
		bool gem = PlayerPrefs.GetInt("zombie", 0) == 1;
		Assert.Equal(gem ? "0" : "50", Text("txtCoin"));
		Assert.Equal(gem ? "1" : "0", Text("txtZombie"));
		Assert.Equal(gem ? "gem" : "+50", gem ? GameObject.Find("AddGem").GetComponent<AddGem>().spriteGem.spriteName : GameObject.Find("AddCoin").GetComponent<AddCoin>().txtCoin.text);
		Do("wait 1");
		// The dead zombie is gone by now, and only the wave's first zombie remains.
		Assert.Single(Zombies());
		Assert.Null(GameObject.Find("AddCoin") ?? GameObject.Find("AddGem"));
	}

	[Fact]
	public void EveryKillPaysOneGemOrThePriceTimesTheEarningFactorOnce() {
		// At earning level 3 a gold kill pays 75, against the 50 of the previous test.
		PlayerPrefs.SetInt("upgradeEarning", 3);
		Play();
		for (int i = 0; i < 8; i++) {
			Zombie zombie = Spawn(1, 0, 300);
			// Two SetBeAttack calls with these arguments kill a type 1 zombie without any shots
			// being fired.
			zombie.SetBeAttack(5, 1);
			zombie.SetBeAttack(5, 1);
		}
		int gems = PlayerPrefs.GetInt("zombie", 0);
		// With the fixed seed, eight kills give at least one gem and at least one gold payout.
		Assert.InRange(gems, 1, 7);
		Assert.Equal(75 * (8 - gems), Config.GetGold());
		// The counter starts at 6 and drops once per kill, so eight kills take it to -2.
		Assert.Equal("-2", Text("txtCountZombieLevel"));
	}

	[Fact]
	public void AZombieBreaksItsBoxThenHitsTheHeroUntilTheDayIsLost() {
		Play();
		// At x -100 the zombie stands at lane 1's box and attacks it. The box in lane 0 stays
		// untouched.
		Zombie zombie = Spawn(3, 1, -100);
		Do("wait 2");
		Assert.Equal("attack", zombie.animatorZombie.CurrentClip.name);
		Assert.Equal(10, GameObject.Find("box0").GetComponent<Box>().live);
		Do("wait 3");
		Assert.Null(GameObject.Find("box1"));
		Assert.Equal("move", zombie.animatorZombie.CurrentClip.name);
		// With the box broken, the zombie reaches the hero and keeps hitting until the day is lost
		// (status 3), ending the game through the play screen's path only.
		Do("wait 12");
		Assert.Equal(0, Lines("EndGame"));
		Assert.Equal(1, Lines("PlayScreen EndGame"));
		Assert.Equal(3, Config.gameStatus);
	}

	[Fact]
	public void CrossingTheEndLineLosesTheDayAndItsPopupRetriesOrLeaves() {
		Play();
		// At x -440 the zombie soon crosses the end line.
		Spawn(1, 0, -440);
		Do("wait 0.6");
		// The interstitial is requested while status is still 2, and the lose sound and status 3
		// follow about a second later.
		Assert.Equal(1, Lines("Ad: interstitial requested"));
		Assert.Equal(2, Config.gameStatus);
		Do("wait 1");
		Assert.Equal(1, Lines("Sound: soundLose"));
		Assert.Equal(3, Config.gameStatus);
		Assert.Equal("1", Text("txtMaxDay"));
		// Retry starts day 1 again with no zombies, and a second loss shows the popup again, whose
		// menu button loads ZMainScreen and leaves no objects.
		Do("tap EndGamePopup TouchReSet", "wait 0.1");
		Assert.Equal("1", Text("txtDay"));
		Assert.Empty(Zombies());
		Do("wait 3.5");
		Spawn(1, 2, -440);
		Do("wait 1.6", "tap EndGamePopup TouchMenu");
		Assert.Equal("ZMainScreen", Application.loadedLevelName);
		Assert.Empty(Engine.Objects);
	}

	[Fact]
	public void KillingTheLastZombieWinsTheDay() {
		Play();
		// The loop stops after 150 half-second steps (75 s) if the day is not won by then.
		for (int i = 0; i < 150 && Config.gameStatus == 2; i++) {
			Zombie zombie = Zombies().FirstOrDefault(z => z.animatorZombie.CurrentClip.name != "dead");
			if (zombie != null) {
				// Turns the zombie's y into a lane index: 20 is 0, -110 is 1 and -240 is 2.
				MoveHero(new[] { 20f, -110f, -240f }.ToList().IndexOf(zombie.transform.position.y));
				Do("tap ZPlayScreen TouchAttack");
			}
			Do("wait 0.5");
		}
		// Status 4 is a won day. maxDay moves to 2 and the shop opens.
		Assert.Equal(4, Config.gameStatus);
		Assert.Equal(1, Lines("Sound: soundWin"));
		Assert.Equal(1, Lines("Ad: interstitial requested"));
		Assert.Equal(2, PlayerPrefs.GetInt("maxDay", 1));
		Assert.NotNull(GameObject.Find("ShopPopup"));
	}

	[Fact]
	public void SwitchingWeaponsWalksTheOwnedOnesAndKeepsTheLane() {
		PlayerPrefs.SetInt("maxWeapon", 3);
		Play();
		Assert.Null(GameObject.Find("buttonPrev"));
		// Moving to lane 0 first shows that weapon 3 is placed in that lane (y 10).
		MoveHero(0);
		Do("tap ZPlayScreen TouchNextWeapon", "tap ZPlayScreen TouchNextWeapon");
		Assert.Equal(2, Lines("Sound: soundSwtichWeapon"));
		Assert.Equal(3, Config.GetCurrWeapon());
		Assert.Equal("97", GameObject.Find("spriteWeapon").GetComponent<tk2dSprite>().spriteName);
		Assert.Null(GameObject.Find("buttonNext"));
		Assert.Null(GameObject.Find("heroWeapon2"));
		Assert.Equal(10, GameObject.Find("heroWeapon3").transform.position.y);
		// Next on the last owned weapon does nothing, and Prev then goes back to weapon 2, which
		// shows both buttons.
		Do("tap ZPlayScreen TouchNextWeapon", "tap ZPlayScreen TouchPrevWeapon");
		Assert.Equal(2, Config.GetCurrWeapon());
		Assert.NotNull(GameObject.Find("buttonNext"));
		Assert.NotNull(GameObject.Find("buttonPrev"));
	}

	[Fact]
	public void PauseStopsTheZombiesAndItsPopupResumesResetsOrLeaves() {
		Play();
		Zombie zombie = Zombies().Single();
		// A second pause tap while paused neither resumes nor opens a second popup.
		Do("tap ZPlayScreen TouchPauseGame", "tap ZPlayScreen TouchPauseGame");
		float x = zombie.transform.position.x;
		Do("wait 1");
		Assert.Equal(5, Config.gameStatus);
		Assert.Equal(x, zombie.transform.position.x);
		Assert.Single(Engine.Objects, o => o.name == "PauseGamePopup");
		Do("tap PauseGamePopup TouchRePlay", "wait 1");
		Assert.Equal(2, Config.gameStatus);
		// After resuming, the zombie moves again toward smaller x.
		Assert.True(zombie.transform.position.x < x);
		Assert.Null(GameObject.Find("PauseGamePopup"));
		Do("tap ZPlayScreen TouchPauseGame", "tap PauseGamePopup TouchReset");
		Assert.NotNull(GameObject.Find("StartGamePopup"));
		Assert.Empty(Zombies());
		Do("tap ZPlayScreen TouchPauseGame", "tap PauseGamePopup TouchMenu");
		Assert.Empty(Engine.Objects);
	}

	[Fact]
	public void TheShopSellsTheNextMissingWeaponAndAsksBillingForCoinsWhenShort() {
		PlayerPrefs.SetInt("gold", 13000);
		Play();
		ZPLayScreen.Instance.SetWin();
		// Each tap buys the next weapon not yet owned: weapon 2 costs 3000 (13000 to 10000) and
		// weapon 3 costs 10000. A third tap is short of gold and asks Billing for a coin pack.
		Do("wait 0.1", "tap tabShop TouchBuyTypeWeapon4");
		Assert.Equal(2, Config.GetMaxWeapon());
		Assert.Equal("10000", Text("txtGold"));
		Assert.Null(GameObject.Find("buyWeapon2"));
		Assert.NotNull(GameObject.Find("buyWeapon3"));
		Assert.Equal(1, Lines("Sound: upgrade"));
		Do("tap tabShop TouchBuyTypeWeapon4", "tap tabShop TouchBuyTypeWeapon4");
		Assert.Equal(3, Config.GetMaxWeapon());
		Assert.Equal(0, Config.GetGold());
		Assert.Equal(1, Lines("Billing: coin_pack unpaid"));
		Billing.answerPaid = true;
		// With a paid answer, the gold label shows 5000 and the owned weapons stay at 3.
		Do("tap tabShop TouchBuyTypeWeapon4");
		Assert.Equal(3, Config.GetMaxWeapon());
		Assert.Equal("5000", Text("txtGold"));
	}

	[Fact]
	public void TheUpgradeTabBuysLevelsThatStrengthenTheNextDaysBoxes() {
		PlayerPrefs.SetInt("gold", 1500);
		PlayerPrefs.SetInt("upgradeEarning", 5);
		Play();
		ZPLayScreen.Instance.SetWin();
		Do("wait 0.1", "tab 1");
		Assert.Null(GameObject.Find("tabShop"));
		Assert.Equal(new[] { "1500", "1", "5" }, new[] { Text("txtGold"), Text("txtDefense"), Text("txtEarning") });
		// Earning already at 5 does not change or cost gold. Defense 1 to 2 costs 1000, and the
		// next defense level is unaffordable, so Billing is asked.
		Do("tap tabUpgrade TouchUpgradeEarning", "tap tabUpgrade TouchUpgradeDefense");
		Assert.Equal(new[] { "500", "2", "5" }, new[] { Text("txtGold"), Text("txtDefense"), Text("txtEarning") });
		Do("tap tabUpgrade TouchUpgradeDefense");
		Assert.Equal(1, Lines("Billing: coin_pack unpaid"));
		Do("tab 0");
		Assert.Null(GameObject.Find("tabUpgrade"));
		Assert.Equal("500", Text("txtGold"));
		Do("tap ShopPopup TouchOk", "wait 0.1");
		// Defense level 2 gives the next day's boxes 20 lives instead of 10.
		Assert.Equal(20, GameObject.Find("box1").GetComponent<Box>().live);
	}

	[Fact]
	public void TheNextDayStartsWithItsWaveAndStopsAtFifteen() {
		Play();
		ZPLayScreen.Instance.SetWin();
		Do("tap ShopPopup TouchOk", "wait 0.1");
		// Day 2's wave has 8 zombies.
		Assert.Equal(new[] { "2", "8" }, new[] { Text("txtDay"), Text("txtCountZombieLevel") });
		Config.currLevel = 15;
		ZPLayScreen.Instance.SetWin();
		Do("tap ShopPopup TouchOk", "wait 0.1");
		// Winning day 15 keeps the day at 15.
		Assert.Equal("15", Text("txtDay"));
	}

	[Fact]
	public void ThePausePanelSlidesInBehindABlockerAndOutAtDoubleSpeed() {
		Play();
		Do("tap ZPlayScreen TouchPauseGame");
		MoveScreenEffect effect = GameObject.Find("PauseGamePopup").GetComponent<MoveScreenEffect>();
		// The panel starts above at 960, behind a blocker object that has a BoxCollider.
		Assert.Equal(960, GameObject.Find("panel").transform.localPosition.y);
		Assert.NotNull(GameObject.Find("New Game Object").GetComponent<BoxCollider>());
		Do("wait 1.1");
		Assert.Equal(0, GameObject.Find("panel").transform.localPosition.y);
		Assert.Null(GameObject.Find("New Game Object"));
		Assert.True(effect.EndMove);
		GameObject hidden = new GameObject("hidden");
		hidden.SetActive(false);
		// An inactive object in the move list must not let the close finish early.
		effect.ListObjectMoveDown.Add(hidden);
		// A hidden item in the list does not end the close before the panel is out.
		for (int close = 0; close < 2; close++) {
			Do("tap PauseGamePopup DestroyScreen");
			// Closing runs the game at double speed until the panel is out, then returns to normal
			// speed.
			Assert.Equal(2, Time.timeScale);
			Do("wait 0.6");
			Assert.False(effect.onFinish);
			Do("wait 0.1");
			Assert.Equal(960, GameObject.Find("panel").transform.localPosition.y);
			Assert.True(effect.onFinish);
			Assert.Equal(1, Time.timeScale);
			// Shown again, it slides back to its resting spot and closes as the first time.
			effect.gameObject.SetActive(false);
			effect.gameObject.SetActive(true);
			Do("wait 1.1");
			Assert.Equal(0, GameObject.Find("panel").transform.localPosition.y);
		}
	}

	[Fact]
	public void ABatchNeverTakesMoreZombiesThanAreLeft() {
		// The shared static wave list is put back in finally, so later tests still see the usual
		// day 1.
		ConfigWave day1 = ConfigWave.listWaves[0];
		// A wave of two zombies whose batch asks for 3 or 4.
		ConfigWave.listWaves[0] = new ConfigWave { zombiesTypes = { 1, 1 }, minInterval = 1, maxInterval = 1, minZombiesPerInterval = 3, maxZombiesPerInterval = 4 };
		try {
			Play();
			// Two zombies come, in two lanes, no more than the wave holds.
			Assert.Equal(2, Zombies().Select(z => z.transform.position.y).Distinct().Count());
		} finally {
			ConfigWave.listWaves[0] = day1;
		}
	}

	[Fact]
	public void TheHeroFallingEndsTheGameOnce() {
		Play();
		// Three hits of 6 bring the hero down, and only one end of game and one popup follow.
		for (int i = 0; i < 3; i++) ZPLayScreen.Instance.SetHeroBeAttack(6);
		Do("wait 1.1");
		Assert.Equal(1, Lines("PlayScreen EndGame"));
		Assert.Single(Engine.Objects, o => o.name == "EndGamePopup");
	}
}
