/*
 * A stage entry that opens a story ending. Init picks colours by whether the stage is unlocked on
 * the current floor and gives the item a group id offset by 1000. Group-button events then toggle
 * its highlight. A click either shows a locked notice or sets the map and ending id, fades in the
 * load mask and switches to the end state.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageItem_Story : MonoBehaviour
{
	private const int ITEM_ID_BASE = 1000;
	private StageData m_stageData;
	public Color defaultSprite_lock;
	public Color defaultSprite_unlock;
	public Color selectedSprite_lock;
	public Color selectedSprite_unlock;
	public Image imgBg;
	private int m_itemId;
	private Color defaultSprite;
	private Color selectedSprite;
	public GameObject objRoot;

	void OnEnable ()
	{    
		EvtBase<EvtDelegate<int,int>>.Register("EVT_GROUP_BUTTONS",new EvtDelegate<int, int>(GroupButton));
	}

	void OnDisable ()
	{    
		EvtBase<EvtDelegate<int,int>>.Unregister ("EVT_GROUP_BUTTONS",new EvtDelegate<int, int>(GroupButton));
	}

	public void Init(StageData stagedata){
		m_stageData = stagedata;
		// Unlocked means the stage id is below the floor's unlockedStage value: with a value of
		// 10, stage 9 is unlocked and stage 10 is not.
		if (stagedata.stageId < GameUI.unlockedStage [GameUI.curFloorData.id]) {
			defaultSprite = defaultSprite_unlock;
			selectedSprite = selectedSprite_unlock;
		} else {
			defaultSprite = defaultSprite_lock;
			selectedSprite = selectedSprite_lock;
		}

		imgBg.color = defaultSprite;
		// For example, stage 10 becomes item id 1010, which is the id it dispatches and matches in
		// group-button events.
		m_itemId = ITEM_ID_BASE + stagedata.stageId;
		objRoot.SetActive(!GameUI.isMulti);
	}

	public void GroupButton(int groupId,int itemId){
		if (groupId != Utils.GROUP_BUTTON_STAGE_SELECT) {
			return;
		}
		if (m_itemId == itemId) {
			imgBg.color = selectedSprite;
		} else {
			imgBg.color = defaultSprite;
		}
	}
	public void Invoke_Story()
	{		
		// Stage 10 leads to ending 1, and every other stage leads to ending 2.
		int storyId = m_stageData.stageId == 10 ? 1 : 2;
		// Uses the same lock test as Init.
		if (m_stageData.stageId >= GameUI.unlockedStage[GameUI.curFloorData.id])
		{
			Common.PlayForcedSound("noammo");
			string titleStr = Utils.GetStringFromLanguage("Ending Locked");
			string message = Utils.GetStringFromLanguage("You must beat the final stage to see the ending");
			PopupInfo.Instance.Show(titleStr, message, string.Empty, 1.0f, null, "确定", true);
		}
		else
		{
			GameUI.mapID = m_stageData.stageId;
			Common.PlayForcedSound ("click");
			GameUI.endId = storyId;
			// SetToShow(true) restarts the mask at opacity 0 and fades it in as the state changes.
			GameUI.GetInstance ().menuLoad.SetToShow (true);
			GameUI.setState (GameUI.ST_END);
		}
		// Sent in both branches, so even a locked click moves the highlight to this item.
		Evt<int,int>.Dispatch("EVT_GROUP_BUTTONS",Utils.GROUP_BUTTON_STAGE_SELECT,m_itemId);
	}
}
