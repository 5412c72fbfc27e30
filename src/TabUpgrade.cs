using UnityEngine;

/// <summary>
/// The shop's second tab: gold buys the next defence or earning level, up to ConfigUpgrade.MAX_LEVEL; without
/// enough gold the coin purchase opens instead.
/// </summary>
public class TabUpgrade : MonoBehaviour {
	
	public AudioClip upgrade;
	
	public tk2dTextMesh txtGold;
	
	public tk2dTextMesh txtDefense;
	
	public tk2dTextMesh txtEarning;
	
	public void InitUpgrade() {
		txtGold.text = "" + Config.GetGold();
		
		txtDefense.text = "" + Config.GetUpgradeDefense();
		
		txtEarning.text = "" + Config.GetUpgradeEarning();
	}
	
	public void TouchUpgradeDefense() {
		int level = Config.GetUpgradeDefense() + 1;
		if (level <= ConfigUpgrade.MAX_LEVEL && Pay(level)) {
			Config.SetUpgradeDefense(level);
			SetUpgradeSuccess();
		}
	}
	
	public void TouchUpgradeEarning() {
		int level = Config.GetUpgradeEarning() + 1;
		if (level <= ConfigUpgrade.MAX_LEVEL && Pay(level)) {
			Config.SetUpgradeEarning(level);
			SetUpgradeSuccess();
		}
	}
	
	bool Pay(int level) {
		if (Config.GetGold() < ConfigUpgrade.GetPrice(level)) {
			IAP.Instance.TouchByCoin();
			return false;
		}
		Config.SetGold(Config.GetGold() - ConfigUpgrade.GetPrice(level));
		return true;
	}
	
	void SetUpgradeSuccess() {
		InitUpgrade();
		
		if (Config.GetSound()) {
			audio.PlayOneShot(upgrade);
		}
	}
}
