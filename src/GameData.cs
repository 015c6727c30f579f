/*
 * Holds serializable data for a purchasable product and the items it grants, with Clone methods
 * that copy each record. ProductInfo.Clone copies its own fields and then clones every InfoType in
 * its list, so the copy's item list and entries can be edited without changing the source.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InfoType{
	public enum ItemType{
		Item_coin = 0,
		Item_continue = 1,
		Item_heart = 2,
		Item_powup = 3,
		Item_clear = 4,
		Item_respawn = 5,
		Item_char = 6,
		Item_onekeyUpgrade = 7,
		Item_energy = 8,
		Item_energyNoCost = 9,
		Item_charTrial = 10,
		Item_taskRefreshTimeReduce = 11,
		Item_None = 12
	}
	[SerializeField] public ItemType itemType;
	[SerializeField] public int typeId;				// item id
	[SerializeField] public int itemAmount;         // item amount
	
	/// <summary>
	/// Every copied field is an enum or int, so the returned copy shares no state with this
	/// instance.
	/// </summary>
	public InfoType Clone()
	{
		InfoType result = new InfoType();
		
		result.itemType = itemType;
		result.typeId = typeId;
		result.itemAmount = itemAmount;
	
		return result;
	}
}

[System.Serializable]
public class ProductInfo{

	[SerializeField] public TypeManager.PurchaseType purchaseType;
	[SerializeField] public string productName = string.Empty;
	[SerializeField] public string stringName = string.Empty;
	[SerializeField] public string stringDesc = string.Empty;
	[SerializeField] public float price;
	[SerializeField] public bool consumable;
	[SerializeField] public List<InfoType> productTypes = new List<InfoType>();
	[SerializeField] public Sprite imgIcon;


	public ProductInfo Clone()
	{
		ProductInfo result = new ProductInfo();
		
		result.purchaseType = purchaseType;
		result.productName = productName;
		result.stringName = stringName;
		result.stringDesc = stringDesc;
		result.price = price;
		result.consumable = consumable;
		// The Sprite is assigned by reference, so the original and the copy point to the same icon
		// object.
		result.imgIcon = imgIcon;

		// The new result already starts with an empty list from its field initializer, and each
		// entry is cloned rather than shared.
		foreach (InfoType type in productTypes) {
			result.productTypes.Add(type.Clone());
		}
		
		return result;
	}
}
