using System.Collections.Generic;

/// <summary>
/// One wave for each day from 1 to 15: the zombie types in spawn order, the seconds between batches and the batch
/// size (the max is excluded). Later days bring more zombies, tougher types and shorter intervals.
/// </summary>
public class ConfigWave {
	
	public List<int> zombiesTypes = new List<int>();
	
	public float minInterval;
	
	public float maxInterval;
	
	public int minZombiesPerInterval;
	
	public int maxZombiesPerInterval;
	
	public static List<ConfigWave> listWaves = CreateWaves();
	
	static List<ConfigWave> CreateWaves() {
		List<ConfigWave> waves = new List<ConfigWave>();
		for (int day = 1; day <= 15; day++) {
			ConfigWave wave = new ConfigWave();
			// Type 2 comes from day 4 as every second zombie, type 3 from day 8 as every fourth.
			for (int i = 0; i < 4 + day * 2; i++) {
				if (day >= 8 && i % 4 == 3) {
					wave.zombiesTypes.Add(3);
				} else if (day >= 4 && i % 2 == 1) {
					wave.zombiesTypes.Add(2);
				} else {
					wave.zombiesTypes.Add(1);
				}
			}
			wave.minInterval = 6f - day * 0.3f;
			wave.maxInterval = 9f - day * 0.4f;
			wave.minZombiesPerInterval = 1;
			wave.maxZombiesPerInterval = day < 4 ? 2 : (day < 8 ? 3 : 4);
			waves.Add(wave);
		}
		return waves;
	}
}
