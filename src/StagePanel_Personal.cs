/*
 * Builds the single-player floor list. Unless customFlag is set, Init resets the current floor to
 * the player's single-player record and its highest unlocked stage. It then rebuilds one FloorItem
 * per single-player floor under itemRoot and dispatches a group-button event with the current
 * floor id.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StagePanel_Personal : MonoBehaviour
{
	public GameObject floorItemPrefab;
	public Transform itemRoot;
	public void Init(bool customFlag = false){
		gameObject.SetActive (true);
		if (!customFlag) {
			GameUI.SetCurFloorData (DataManager.GetFloorRecordByType (TypeManager.FloorType.Floor_Single));
			// Clamped so mapID never exceeds the number of stage rows.
			GameUI.mapID = Mathf.Min (GameUI.unlockedStage [GameUI.curFloorData.id], CsvDataManager.stageDatas.Count);
		}
		List<FloorData> floorList = CsvDataManager.floorDatasByType [TypeManager.FloorType.Floor_Single];
		itemRoot.DeleteAllChild ();
		foreach (FloorData floorData in floorList) {
			GameObject g = Instantiate (floorItemPrefab, itemRoot);
			g.transform.localScale = Vector3.one;
			g.name = floorData.id.ToString();
			FloorItem fi = g.GetComponent<FloorItem>();
			fi.Init (floorData);
		}
		// Sent only after every item is created and initialised.
		Evt<int,int>.Dispatch("EVT_GROUP_BUTTONS",Utils.GROUP_BUTTON_FLOOR_SELECT,GameUI.curFloorData.id );
	}
}
