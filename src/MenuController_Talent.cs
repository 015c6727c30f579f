/*
 * Runs the talent screen: a grid of talents grouped by the player level that unlocks them, and a
 * detail panel for one selected talent. Init builds one row per distinct unlock level, in
 * ascending order, from DataManager.talentdatas_CurLevel, then shows the selected talent. ShowInfo
 * redraws the panel and also runs whenever EVT_TALENT_PARAM_UPDATE fires while the panel is
 * enabled. Invoke_Upgrade spends talent points on the next level, and Invoke_ResetTalent spends
 * coins to refund every spent point and drop all talents to level 0. Neither button handler calls
 * ShowInfo itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuController_Talent : MenuAbstract
{
	public Text txtCurTalentCount;
	public Image imgCurTalentIcon;
	public Text txtCurTalentName;
	public Transform levelRoot;
	public Transform curLevelRoot;

	public GameObject paramValNumRoot;
	public Text txtParamValCur;
	public Text txtParamValNext;
	public Text txtParamValMax;
	public Text txtParamValDesc;

	public Text txtTalentDesc;
	public Text txtUpgradeTalentCost;
	public Transform upgradeRoot;
	
	public Transform talentGridRoot;
	public GameObject talentListItemPrefab;

	public Text txtReset;
	public GameObject btnReset;

	/// <summary>
	/// Persists across Init calls and is only seeded when null, so rebuilding the grid keeps the
	/// current selection.
	/// </summary>
	public TalentData curTalentData;
	/// <summary>
	/// Holds the entry for the next level, or null at max. ShowInfo sets it and Invoke_Upgrade
	/// reads it, so upgrading relies on ShowInfo having run for the current talent.
	/// </summary>
	TalentData nextTalentData;


	private static MenuController_Talent _instance;
	public static MenuController_Talent Instance
	{
		get
		{
			if ( _instance == null )
			{
				Debug.Log("MenuController_Talent._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
				_instance = GameUI.objUI.GetComponent<MenuController_Talent>();
			}
				
			if ( _instance == null )
			{
				Debug.Log("还未生成talent界面--");
			}
				
			return _instance;
		}		
	}
	
	public override void Awake()
	{
		base.Awake();
		
		_instance = this;
	}

	public override void Start()
	{
		base.Start();

		Init();
	}

	public override void InitTopBar()
	{		
		base.InitTopBar();
	}
	
	void OnEnable()
	{
		// The listener is paired with OnDisable so that only an enabled panel redraws on talent
		// updates.
		Evt<TalentData>.Register("EVT_TALENT_PARAM_UPDATE", ShowInfo);		
	}
	
	void OnDisable()
	{
		Evt<TalentData>.Unregister("EVT_TALENT_PARAM_UPDATE", ShowInfo);		
	}

	public void Init()
	{
		talentGridRoot.DeleteAllChild();

		List<int> unLockPlayerLevels = new List<int>();
		Dictionary<int, List<TalentData>> dic_unLockPlayerLevels = new Dictionary<int,List<TalentData>>();
		// Builds a list of distinct unlock levels and a map from each level to its talents, in a
		// single pass.
		foreach(var item in DataManager.talentdatas_CurLevel.Values)
		{
			if(!unLockPlayerLevels.Contains(item.unLockPlayerLevel))
				unLockPlayerLevels.Add(item.unLockPlayerLevel);

			List<TalentData> list = null;
			if(!dic_unLockPlayerLevels.TryGetValue(item.unLockPlayerLevel, out list))
			{
				list = new List<TalentData>();
				dic_unLockPlayerLevels[item.unLockPlayerLevel] = list;
			}

			// Seeds the selection with the first entry in dictionary enumeration order, which need
			// not be the lowest unlock level.
			if (curTalentData == null)
				curTalentData = item;

			list.Add(item);
			dic_unLockPlayerLevels[item.unLockPlayerLevel] = list;
		}

		// Sorts the unlock levels so rows appear in ascending order; for example, levels 5, 1, 3
		// become 1, 3, 5.
		unLockPlayerLevels.Sort();

		foreach(var item in unLockPlayerLevels)
		{
			GameObject ob = GameObject.Instantiate(talentListItemPrefab, talentGridRoot) as GameObject;
			ob.transform.localScale = Vector3.one;
			TalentLevelLsitItem talentLevelLsitItem = ob.GetComponent<TalentLevelLsitItem>();
			talentLevelLsitItem.Init(item, dic_unLockPlayerLevels[item]);
		}

		ShowInfo(curTalentData);
	}

	public void ShowInfo(TalentData talentData)
	{
		curTalentData = talentData;

		// A talent is unlocked at or above its required level. For example, a requirement of 10
		// with player level 9 counts as locked.
		bool isUnlocked = curTalentData.unLockPlayerLevel <= GameUI.playerLevel;

		txtCurTalentCount.text = DataManager.myTalent.ToString();
		btnReset.SetActive(DataManager.myTalentTotalCost > 0);
		txtReset.text = Utils.TALENT_RESET_COST.ToString();

		// Picks the icon variant: "_black" when locked, "_gray" when unlocked but still at level
		// 0, and the plain path otherwise.
		string path = talentData.uiImgFilePath;
		if (!isUnlocked)
		{
			path += "_black";
		}
		else if (talentData.talentLevel <= 0)
		{
			path += "_gray";
		}
		imgCurTalentIcon.sprite = Resources.Load<Sprite>(path);

		levelRoot.SetAllChildInactive();
		// Activates the pip set named after the talent's max level, then the child of its "level"
		// node named after the current level. For example, max 5 at level 2 activates "5" and then
		// "2".
		curLevelRoot = levelRoot.SetChildActive(DataManager.talent_maxLevels[talentData.talentID].ToString(), true);
		curLevelRoot.FindChild("level").SetAllChildInactive();
		curLevelRoot.FindChild("level").SetChildActive(talentData.talentLevel.ToString(), true);
		txtCurTalentName.text = Utils.GetStringFromLanguage(talentData.nameLanguageKey);

		// Find returns null when no row has level + 1, which the panel then treats as max level.
		if(talentData.talentLevel < DataManager.talent_maxLevels[talentData.talentID])
			nextTalentData = CsvDataManager.talentDatas.Find(o => o.talentID == talentData.talentID && o.talentLevel == talentData.talentLevel + 1);
		else
			nextTalentData = null;

		// Talents with more than one parameter show fixed text instead of numbers.
		// Single-parameter talents show the current value plus either the next value or the max
		// marker.
		if (talentData.talenParams.Count > 1)
		{
			paramValNumRoot.SetActive(false);
			txtParamValDesc.gameObject.SetActive(true);
			txtParamValDesc.text = "全面强化你的战机";
		}
		else
		{
			paramValNumRoot.SetActive(true);
			txtParamValDesc.gameObject.SetActive(false);
			txtParamValCur.text = FormatTalentParamVal(talentData.talenParams[0].paramValue, talentData.paramValuePercentFormat);
			if (nextTalentData != null)
			{
				txtParamValNext.gameObject.SetActive(true);
				txtParamValMax.gameObject.SetActive(false);
				// The next value is formatted with the current talent's percent flag.
				txtParamValNext.text = FormatTalentParamVal(nextTalentData.talenParams[0].paramValue, talentData.paramValuePercentFormat);
			}
			else
			{
				txtParamValNext.gameObject.SetActive(false);
				txtParamValMax.gameObject.SetActive(true);
			}
		}
		
		txtTalentDesc.text = Utils.GetStringFromLanguage(talentData.descLanguageKey);

		// The upgrade area shows exactly one of three children: "Lock", "Upgrade" with the next
		// level's cost, or "UpgradeMax".
		if (!isUnlocked)
		{
			upgradeRoot.SetAllChildInactive();
			upgradeRoot.SetChildActive("Lock", true);
		}		
		else if (nextTalentData != null)
		{
			upgradeRoot.SetAllChildInactive();
			upgradeRoot.SetChildActive("Upgrade", true);
			txtUpgradeTalentCost.text = nextTalentData.costTalent.ToString();
		}
		else
		{
			upgradeRoot.SetAllChildInactive();
			upgradeRoot.SetChildActive("UpgradeMax", true);
		}
	}	

	/// <summary>
	/// Formats the value with Utils.PercentFormat when percentFormat is true, and with plain float
	/// ToString otherwise.
	/// </summary>
	static string FormatTalentParamVal(float paramValue, bool percentFormat)
	{
		if (percentFormat)
		{
			return Utils.PercentFormat(paramValue);
		}
		else
		{
			return paramValue.ToString();
		}
	}
	
	#region BUTTON EVENTS
	public void Invoke_Back()
	{
		Common.PlayForcedSound("click");
		GameUI.setState(GameUI.ST_CHARSELECT);
	}

	public void Invoke_Upgrade()
	{
		Common.PlayForcedSound("click");
		
		// The checks run in this order: unlock level, then points already assigned, then
		// affordability. The first failing check decides which toast appears.
		if (curTalentData.unLockPlayerLevel > GameUI.playerLevel)
		{
			PopupToast.Instance.Show("未解锁", false, 80);
		}
		else if (curTalentData.requireTalentAssigned > DataManager.myTalentTotalCost)
		{
			// Compares requireTalentAssigned with the total points spent across all talents,
			// myTalentTotalCost.
			PopupToast.Instance.Show(string.Format("需要已在其他天赋上分配{0}/{1}点数", DataManager.myTalentTotalCost, curTalentData.requireTalentAssigned), true, 100);
		}
		else if (nextTalentData != null && nextTalentData.costTalent <= DataManager.myTalent)
		{
			// Deducts the points and adds them to the running total, which drives the reset button
			// and later requireTalentAssigned checks, then raises the level by one.
			DataManager.UpdateMyTalent(-nextTalentData.costTalent);
			DataManager.myTalentTotalCost += nextTalentData.costTalent;
			DataManager.TalentParamUpgrade(curTalentData.talentID, 1);
			
			EventCollection.EventSend_Talent(GameAnalytics.EventName.talent, curTalentData.talentID);
		}
		else
		{
			// This branch also covers max level, because nextTalentData is null there.
			PopupToast.Instance.Show(Utils.GetStringFromLanguage("Desc_warn_talentsNoEnough"), false, 80);
		}
	}

	public void Invoke_ResetTalent()
	{
		Common.PlayForcedSound("click");
		
		// When coins run short, confirming either opens PopupQQ (when purchases are hidden) or
		// opens store page 3 with the talent screen set as the back target.
		if (GameUI.myCoin < Utils.TALENT_RESET_COST)
		{
			string titleStr = Utils.GetStringFromLanguage("Oops  not enough coins");
			string contentStr = Utils.GetStringFromLanguage("Please Sir  consider looking through the coin store to help support Lanrazo Games");
			PopupConfirm.Instance.Show(titleStr, contentStr, "coin", 1f, () =>
			                           {
										   if (GameUI.Ins.hidePurchase)
											   PopupQQ.Instance.Show();
										   else
										   {
											   GameUI.storePage = 3;
											   UICanvases.shopBackUI = GameUI.ST_TALENTSELECT;
											   GameUI.setState(GameUI.ST_SHOP);
										   }
			});
		}
		else
		{
			// The analytics count is sent before the coins are deducted.
			EventCollection.EventSend_Count(GameAnalytics.EventName.talentReset);
			DataManager.UpdateCoins(-Utils.TALENT_RESET_COST);

			List<TalentData> temp = CsvDataManager.talentDatas.FindAll(o => o.talentID == curTalentData.talentID && o.talentLevel <= curTalentData.talentLevel);
			// 计算当前等级这个天赋总共消耗的天赋值
			int costTalent = 0;
			foreach (TalentData item in temp)
			{
				costTalent += item.costTalent;
			}
			// 重新注入所有消耗的天赋值
			DataManager.UpdateMyTalent(DataManager.myTalentTotalCost);
			DataManager.myTalentTotalCost = 0;

			// 重置天赋值
			List<int> keys = new List<int>();
			// Copies the ids first, so Values is not being enumerated while TalentParamUpgrade
			// runs.
			foreach (var item in DataManager.talentdatas_CurLevel.Values)
			{
				keys.Add(item.talentID);
			}
			for (int i = 0; i < keys.Count; ++i)
			{
				int curLevel = DataManager.talentdatas_CurLevel[keys[i]].talentLevel;
				// Passing minus the current level returns each talent to 0; for example, level 4
				// is upgraded by -4.
				DataManager.TalentParamUpgrade(keys[i], -curLevel);
			}
		}
	}
	#endregion 
}
