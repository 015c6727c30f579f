/*
 * Lists the stages where a fragment can be obtained. Show clears the list and adds one prefab row
 * for each StageData, filled by its FragmentGetWayItem. OK only hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupGetFragment : Popup
{
	public Transform itemRoot;

	public GameObject itemPrefab;

	private static PopupGetFragment _instance;

	public static PopupGetFragment Instance
	{
		get
		{
			return PopupGetFragment._instance;
		}
	}

	private void Start()
	{
		PopupGetFragment._instance = this;
	}

	public void Show(List<StageData> stageDatas)
	{
		base.Show();
		// Rows from an earlier Show are removed, so repeated opens do not stack them.
		this.itemRoot.DeleteAllChild();
		for (int i = 0; i < stageDatas.Count; i++)
		{
			StageData stageData = stageDatas[i];
			GameObject item = UnityEngine.Object.Instantiate(this.itemPrefab, this.itemRoot) as GameObject;
			// The row keeps the parent's origin and unit scale after being parented.
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			FragmentGetWayItem getWayItem = item.GetComponent<FragmentGetWayItem>();
			getWayItem.Init(stageData);
		}
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		this.Hide();
	}
}
