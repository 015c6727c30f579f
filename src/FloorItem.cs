using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floor button of the single-player stage screen, in button group 3. A floor is open when it
/// has unlocked stages or is the first floor.
/// </summary>
public class FloorItem : MonoBehaviour
{
	public Text txtFloorName;
	public GameObject objLock;
	public GameObject objSelected;

	FloorData m_floorData;
	bool m_unlocked;

	void OnEnable()
	{
		Evt<int, int>.Register("EVT_GROUP_BUTTONS", GroupButton);
	}

	void OnDisable()
	{
		Evt<int, int>.Unregister("EVT_GROUP_BUTTONS", GroupButton);
	}

	public void Init(FloorData floorData)
	{
		m_floorData = floorData;
		txtFloorName.text = floorData.FloorName;
		m_unlocked = GameUI.unlockedStage[floorData.id] > 0 || floorData == DataManager.GetMinFloorByType(floorData.FloorType);
		objLock.SetActive(!m_unlocked);
		objSelected.SetActive(false);
	}

	public void GroupButton(int groupId, int itemId)
	{
		if (groupId != Utils.GROUP_BUTTON_FLOOR_SELECT)
			return;
		objSelected.SetActive(m_floorData.id == itemId);
	}

	#region BUTTON EVENTS
	public void Invoke_Floor()
	{
		Common.PlayForcedSound("click");
		if (!m_unlocked)
		{
			PopupToast.Instance.Show("未解锁", false, 80);
			return;
		}
		GameUI.SetCurFloorData(m_floorData);
		GameUI.mapID = Mathf.Min(GameUI.unlockedStage[m_floorData.id], CsvDataManager.stageDatas.Count);
		Evt<int, int>.Dispatch("EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_FLOOR_SELECT, m_floorData.id);
		// Dispatched after GameUI is updated, so the stage list reads the new floor and mapID.
		Evt<FloorData, int>.Dispatch("EVT_STAGE_UPDATE", GameUI.curFloorData, GameUI.mapID);
	}
	#endregion
}
