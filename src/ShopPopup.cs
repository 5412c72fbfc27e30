/*
 * Shop popup with a buy tab and an upgrade tab, switched through a toggle group; confirming
 * advances to the next day. ChangeTab and UpdateBuyCoinGem both refresh whichever tab is selected,
 * index 0 being the buy tab.
 */
using UnityEngine;

public class ShopPopup : MonoBehaviour {
	
	private static ShopPopup instance;
	
	public TabShop tabShop;
	
	public TabUpgrade tabUpgrade;
	
	public tk2dUIToggleButtonGroup toogleGroup;
	
	public static ShopPopup Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// A later duplicate destroys its own object, so Instance keeps pointing at the first popup.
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
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ChangeTab()
	{
		if (toogleGroup.SelectedIndex == 0)
		{
			tabShop.gameObject.SetActive(true);
			tabShop.InitShop();
			tabUpgrade.gameObject.SetActive(false);
		} else {
			tabShop.gameObject.SetActive(false);
			tabUpgrade.gameObject.SetActive(true);
			tabUpgrade.InitUpgrade();
		}
	}
	
	public void TouchOk()
	{
		Destroy(this.gameObject);
		// The day only advances when a play screen instance exists.
		if (ZPLayScreen.Instance != null)
		{
			ZPLayScreen.Instance.SetNextDay();
		}
	}
	
	public void UpdateBuyCoinGem()
	{
		if (toogleGroup.SelectedIndex == 0)
		{
			tabShop.InitShop();
		}
		else {
			tabUpgrade.InitUpgrade();
		}
	}
	
	
}
