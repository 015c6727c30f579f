/*
 * Drives one stage-select button. Init colours it as locked or unlocked by comparing its stage
 * with the unlocked stage for the current floor. Every item listens on EVT_GROUP_BUTTONS, so a
 * click that dispatches one stageId makes the matching item take its selected colour and focus
 * while the others revert.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageItem : MonoBehaviour
{
	public Color defaultSprite_lock;
	public Color defaultSprite_unlock;
	public Color selectedSprite_lock;
	public Color selectedSprite_unlock;

	public Image imgBg;
	public Text txtStageNum;

	StageData m_stageData;

	Color defaultSprite;
	Color selectedSprite;

	void OnEnable()
	{
		Evt<int, int>.Register("EVT_GROUP_BUTTONS", GroupButton);
	}

	void OnDisable()
	{
		Evt<int, int>.Unregister("EVT_GROUP_BUTTONS", GroupButton);
	}

	public void Init(StageData stagedata, int showScale = 1, int stageCount = 0)
	{
		m_stageData = stagedata;
		// The label adds an offset: stageId 3 with showScale 1 and stageCount 10 shows "13".
		txtStageNum.text = (m_stageData.stageId + showScale * stageCount) + "";

		if (stagedata.stageId <= GameUI.unlockedStage[GameUI.curFloorData.id])
		{
			defaultSprite = defaultSprite_unlock;
			selectedSprite = selectedSprite_unlock;
		}
		else
		{
			defaultSprite = defaultSprite_lock;
			selectedSprite = selectedSprite_lock;
		}

		imgBg.color = defaultSprite;
	}

	public void GroupButton(int groupId, int itemId)
	{
		// Events for other button groups are ignored.
		if (groupId != Utils.GROUP_BUTTON_STAGE_SELECT)
			return;

		if (m_stageData.stageId == itemId)
		{
			imgBg.color = selectedSprite;
			GameUI.selectedButton = base.gameObject.GetComponentInChildren<Button>();
			GameUI.focusSelectedButton();
		}
		else
		{
			imgBg.color = defaultSprite;
		}
	}

	#region BUTTON EVENTS
	public void Invoke_Stage()
	{
		Common.PlayForcedSound("click");
		// 改变相机位置
		GameUI.targetUICamPos = (m_stageData.stageId - 1) * 26f;
		GameUI.uiMorphSpeed = 0.01f;

		GameUI.mapID = m_stageData.stageId;
		// This broadcast also reaches this item, which applies its own selected colour and focus.
		Evt<int, int>.Dispatch("EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_STAGE_SELECT, m_stageData.stageId);

		MenuController_Stage.Instance.ShowStageInfo(GameUI.mapID);
	}
	#endregion
}
