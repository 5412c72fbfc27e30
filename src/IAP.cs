using UnityEngine;

/// <summary>
/// Coin purchases: a paid coin pack adds its gold and refreshes the shop's shown tab.
/// </summary>
public class IAP : MonoBehaviour {
	
	public const int COIN_PACK = 5000;
	
	public static IAP Instance;
	
	void Awake() {
		Instance = this;
	}
	
	public void TouchByCoin() {
		Billing.Purchase("coin_pack", PurchaseFinished);
	}
	
	void PurchaseFinished(bool paid) {
		if (paid) {
			Config.SetGold(Config.GetGold() + COIN_PACK);
			
			ShopPopup.Instance.UpdateBuyCoinGem();
		}
	}
}
