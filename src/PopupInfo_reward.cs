/*
 * Reward popup for an opened box. Show activates the icon for the box type and builds one item for
 * each ItemData, with a type icon and an "x" count, spread evenly on a circle of radius 200.
 * Fragment items use their pet's image. Hide also deletes the items. OK hides the popup and runs
 * the callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo_reward : Popup
{
	public Transform itemRoot;

	public GameObject prefRewardInfoItem;

	public Transform boxTypeTrans;

	private callFun m_clickYes;

	private static PopupInfo_reward _instance;

	public static PopupInfo_reward Instance
	{
		get
		{
			return PopupInfo_reward._instance;
		}
	}

	private void Start()
	{
		PopupInfo_reward._instance = this;
	}

	public void Show(TypeManager.BoxType boxType, List<ItemData> itemDatas, callFun clickYes = null)
	{
		this.m_clickYes = clickYes;
		this.itemRoot.DeleteAllChild();
		// The box child is chosen by the enum's numeric value, so box type 2 selects the child
		// named "2".
		this.boxTypeTrans.SetOneChildActive(((int)boxType).ToString(), true);
		// count is a divisor below. An empty list never enters the loop, so no division happens.
		int count = itemDatas.Count;
		int index = 0;
		foreach (ItemData data in itemDatas)
		{
			GameObject item = UnityEngine.Object.Instantiate(this.prefRewardInfoItem, this.itemRoot) as GameObject;
			item.transform.localScale = Vector3.one;
			// All type icons are turned off so that only the one named by the item type's number
			// stays visible.
			item.transform.FindChild("root/Type").transform.SetAllChildInactive();
			Transform typeIcon = item.transform.FindChild("root/Type").transform.SetChildActive(((int)data.itemType).ToString(), true);
			if (data.itemType == TypeManager.ItemType.Item_Fragment)
			{
				// The pet is matched on id equal to the entry's typeId, and its image path is
				// loaded from Resources.
				PetData petData = CsvDataManager.petDatas.Find((PetData o) => o.id == data.typeId);
				typeIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>(petData.uiImageFilePath);
			}
			item.transform.FindChild("root/txtCount").GetComponent<Text>().text = "x" + data.itemAmount.ToString();
			// Evenly spaced angle 2π·index/count, starting at the top. With 4 items they sit at
			// 0°, 90°, 180° and 270°.
			item.transform.localPosition = new Vector3(200f * Mathf.Sin(Mathf.PI * 2f / count * index), 200f * Mathf.Cos(Mathf.PI * 2f / count * index), 0f);
			// Items are named by their position in the list.
			item.name = index.ToString();
			index++;
		}
		// The popup opens only after every item is in place.
		this.Show();
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
		this.itemRoot.DeleteAllChild();
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		this.Hide();
		if (this.m_clickYes != null)
		{
			this.m_clickYes();
			this.m_clickYes = null;
		}
	}
}
