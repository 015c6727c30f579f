using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One row of the talent screen: the player level that unlocks it and a button per talent, which
/// selects that talent on the screen.
/// </summary>
public class TalentLevelLsitItem : MonoBehaviour
{
	public Text txtUnlockLevel;
	public Transform itemRoot;
	public GameObject talentItemPrefab;

	Dictionary<int, Transform> m_talentItems = new Dictionary<int, Transform>();

	void OnEnable()
	{
		Evt<TalentData>.Register("EVT_TALENT_PARAM_UPDATE", UpdateTalent);
	}

	void OnDisable()
	{
		Evt<TalentData>.Unregister("EVT_TALENT_PARAM_UPDATE", UpdateTalent);
	}

	public void Init(int unLockPlayerLevel, List<TalentData> talentDatas)
	{
		txtUnlockLevel.text = string.Format(Utils.GetStringFromLanguage("Format_lv"), unLockPlayerLevel);
		foreach (TalentData talentData in talentDatas)
		{
			GameObject go = Instantiate(talentItemPrefab, itemRoot);
			go.transform.localScale = Vector3.one;
			go.name = talentData.talentID.ToString();
			int talentId = talentData.talentID;
			go.GetComponent<Button>().onClick.AddListener(() => Invoke_Talent(talentId));
			m_talentItems[talentId] = go.transform;
			UpdateTalent(talentData);
		}
	}

	/// <summary>
	/// Icon as on the talent screen: "_black" below the unlock level, "_gray" at level 0.
	/// </summary>
	public void UpdateTalent(TalentData talentData)
	{
		Transform item;
		if (!m_talentItems.TryGetValue(talentData.talentID, out item))
			return;
		string path = talentData.uiImgFilePath;
		if (talentData.unLockPlayerLevel > GameUI.playerLevel)
		{
			path += "_black";
		}
		else if (talentData.talentLevel <= 0)
		{
			path += "_gray";
		}
		item.GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
		item.FindChild("level").GetComponent<Text>().text = talentData.talentLevel + "/" + DataManager.talent_maxLevels[talentData.talentID];
	}

	#region BUTTON EVENTS
	public void Invoke_Talent(int talentId)
	{
		Common.PlayForcedSound("click");
		MenuController_Talent.Instance.ShowInfo(DataManager.talentdatas_CurLevel[talentId]);
	}
	#endregion
}
