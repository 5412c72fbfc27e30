/// <summary>
/// Defence and earning levels count from 1 to MAX_LEVEL. The box health is read by the 0-based defence level, the
/// kill-pay factor by the earning level; GetPrice is the gold that buys a level.
/// </summary>
public class ConfigUpgrade {
	
	public const int MAX_LEVEL = 5;
	
	static int[] boxLives = { 10, 20, 35, 55, 80 };
	
	static float[] coinKoefs = { 1f, 1.2f, 1.5f, 2f, 2.5f };
	
	static int[] prices = { 0, 1000, 2500, 5000, 10000 };
	
	public static int GetBoxLive(int level) {
		return boxLives[level];
	}
	
	public static float GetCoinKoef(int level) {
		return coinKoefs[level - 1];
	}
	
	public static int GetPrice(int level) {
		return prices[level - 1];
	}
}
