/// <summary>
/// Damage and reload seconds of weapons 1 to 4, indexed from 0.
/// </summary>
public class ConfigWeapon {
	
	static float[] damages = { 1f, 2f, 1.5f, 4f };
	
	static float[] reloadSpeeds = { 0.4f, 0.6f, 0.8f, 1.2f };
	
	public static float GetDamage(int index) {
		return damages[index];
	}
	
	public static float GetReloadSpeed(int index) {
		return reloadSpeeds[index];
	}
}
