using UnityEngine;

/// <summary>
/// gameStatus and currLevel (the 1-based day) live for the run; gold, gems, weapons, upgrade levels and the highest
/// unlocked day are stored in PlayerPrefs.
/// </summary>
public class Config {
	
	public static int gameStatus;
	
	public static int currLevel = 1;
	
	public static bool GetSound() {
		return PlayerPrefs.GetInt("sound", 1) == 1;
	}
	
	public static int GetGold() {
		return PlayerPrefs.GetInt("gold", 0);
	}
	
	public static void SetGold(int gold) {
		PlayerPrefs.SetInt("gold", gold);
	}
	
	public static int GetZombie() {
		return PlayerPrefs.GetInt("zombie", 0);
	}
	
	public static void SetZombie(int zombie) {
		PlayerPrefs.SetInt("zombie", zombie);
	}
	
	public static int GetMaxWeapon() {
		return PlayerPrefs.GetInt("maxWeapon", 1);
	}
	
	public static void SetMaxWeapon(int weapon) {
		PlayerPrefs.SetInt("maxWeapon", weapon);
	}
	
	public static int GetCurrWeapon() {
		return PlayerPrefs.GetInt("currWeapon", 1);
	}
	
	public static void SetCurrWeapon(int weapon) {
		PlayerPrefs.SetInt("currWeapon", weapon);
	}
	
	public static int GetUpgradeDefense() {
		return PlayerPrefs.GetInt("upgradeDefense", 1);
	}
	
	public static void SetUpgradeDefense(int level) {
		PlayerPrefs.SetInt("upgradeDefense", level);
	}
	
	public static int GetUpgradeEarning() {
		return PlayerPrefs.GetInt("upgradeEarning", 1);
	}
	
	public static void SetUpgradeEarning(int level) {
		PlayerPrefs.SetInt("upgradeEarning", level);
	}
	
	// The highest unlocked day is never lowered.
	public static void SetMaxDay(int day) {
		if (day > PlayerPrefs.GetInt("maxDay", 1)) {
			PlayerPrefs.SetInt("maxDay", day);
		}
	}
}
