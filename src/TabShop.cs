/*
 * Buy tab that sells weapon slots 2, 3 and 4 for 3000, 10000 and 30000 gold. A purchase raises
 * Config's max weapon, deducts the gold, refreshes the display and plays the upgrade sound;
 * without enough gold it opens the coin purchase instead. Asking for a higher weapon while a lower
 * one is still missing falls through to buying the lower one first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabShop : MonoBehaviour {
	
	public AudioClip upgrade;
	
	public tk2dTextMesh txtGold;
	
	public List<GameObject> listObjectBuys;
	
	// Use this for initialization
	void Start () {
		InitShop();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void TouchBuyTypeWeapon2()
	{
		// Check đủ gem/coin hay chưa
		if (Config.GetGold() >= 3000)
		{
			Config.SetMaxWeapon(2);
			
			Config.SetGold(Config.GetGold() - 3000);
		
			InitShop();
			
			SetUpgardeSuccess();
		} else {
			// Buy gold/gem
			BuyGold();
			
		}
	}
	
	/// <summary>
	/// With max weapon 1 this buys weapon 2 instead; only at max weapon 2 does weapon 3 cost 10000.
	/// </summary>
	public void TouchBuyTypeWeapon3()
	{
		if (Config.GetMaxWeapon() == 1)
		{
			TouchBuyTypeWeapon2();
		} else if (Config.GetMaxWeapon() == 2)
		{
			if (Config.GetGold() >= 10000)
			{
				Config.SetMaxWeapon(3);
			
				Config.SetGold(Config.GetGold() - 10000);
		
				InitShop();
				
				SetUpgardeSuccess();
				} else {
				// Buy gold/gem
				BuyGold();			
			}
		}
	}
	
	public void TouchBuyTypeWeapon4()
	{
		// Check đủ gem/coin hay chưa
		if (Config.GetMaxWeapon() <= 2)
		{
			TouchBuyTypeWeapon3();
		} else if (Config.GetMaxWeapon() == 3) {
			if (Config.GetGold() >= 30000)
			{
				Config.SetMaxWeapon(4);
			
				Config.SetGold(Config.GetGold() - 30000);
		
				InitShop();
				
				SetUpgardeSuccess();
				} else {
				// Buy gold/gem
				BuyGold();			
			}
		} 
	}
	
	public void SetUpgardeSuccess()
	{
		if (Config.GetSound())
		{
			audio.PlayOneShot(upgrade);
		}
		
	}
	
	public void InitShop()
	{
		int maxWeapon = Config.GetMaxWeapon();
		
		// Hides the entries already owned: max weapon 3 hides indexes 0 and 1, leaving only the
		// weapon 4 entry.
		for (int i = 0; i < maxWeapon-1; i++)
		{
			listObjectBuys[i].gameObject.SetActive(false);
		}
		
		txtGold.text = "" + Config.GetGold();
	}

	void BuyGold()
	{
		IAP.Instance.TouchByCoin();
	}
}
