/*
 * Runs the multiplayer floor panel. Unless customFlag keeps the current choice, Init loads the
 * player's multiplayer floor record and starts at its highest unlocked stage. UpdatePanel shows
 * the floor name, coin scale and the matching lock toggle. The lock, unlock and floor-select
 * buttons change GameUI state, partly through popups, then bring the panel back in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class StagePanel_Multi : MonoBehaviour
{

	public GameObject objLock;
	public GameObject objUnlock;
	public Text txt_floorSel;
	public Text txt_coinScale;

	public void Init(bool customFlag = false){
		gameObject.SetActive (true);
		if (!customFlag) {
			GameUI.SetCurFloorData (DataManager.GetFloorRecordByType (TypeManager.FloorType.Floor_Multi));
			// Clamped to the stage table size: an unlocked value of 12 with 10 stage rows gives
			// mapID 10.
			GameUI.mapID = Mathf.Min (GameUI.unlockedStage [GameUI.curFloorData.id], CsvDataManager.stageDatas.Count);
		}
		UpdatePanel ();
	}
	 
	public void UpdatePanel(){
		// Both toggles stay hidden on TV. Otherwise the lock button shows while the floor is
		// unlocked, and the unlock button shows while it is locked.
		objLock.SetActive(!GameUI.lockFloorFlag&&!AndroidInfo.instance.TVFlag);
		objUnlock.SetActive(GameUI.lockFloorFlag&&!AndroidInfo.instance.TVFlag);
		float scale = GameUI.curFloorData.coinScale;
		txt_coinScale.text = string.Format (Utils.GetStringFromLanguage("FloorCoinScale"),scale);
		txt_floorSel.text = GameUI.curFloorData.FloorName; 
	}
	public void Invoke_LockFloor(){
		Common.PlayForcedSound ("click");
		// The lock flag is set only when the popup runs this callback.
		PopupFloorPass.Instance.Show(()=>{
			GameUI.lockFloorFlag = true;
			objUnlock.SetActive(GameUI.lockFloorFlag);
			objLock.SetActive(!GameUI.lockFloorFlag);
		});
	}

	public void Invoke_UnlockFloor(){
		Common.PlayForcedSound ("click");
		GameUI.lockFloorFlag = false;
		objUnlock.SetActive(GameUI.lockFloorFlag);
		objLock.SetActive(!GameUI.lockFloorFlag);
	}

	public void Invoke_SelectFloor(){
		Common.PlayForcedSound ("click");
		// The popup gets the record floor and the current floor. A confirmed choice is applied
		// only if it does not exceed the record floor, and then the floor, stage and difficulty
		// are set, the panel refreshes and EVT_STAGE_UPDATE is broadcast.
		PopupFloorSelect.Instance.Show (DataManager.GetFloorRecordByType (TypeManager.FloorType.Floor_Multi).floorId,GameUI.curFloorData.floorId, () => {
			int floorTemp = PopupFloorSelect.Instance.floorNumSel;
			if(floorTemp <= DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).floorId){
				// The floor type follows isMulti, even though the bound above was checked against
				// the multiplayer record.
				TypeManager.FloorType type = GameUI.isMulti ? TypeManager.FloorType.Floor_Multi : TypeManager.FloorType.Floor_Single;
				GameUI.SetCurFloorData (type, floorTemp);
				GameUI.mapID =  Mathf.Min (GameUI.unlockedStage [GameUI.curFloorData.id],CsvDataManager.stageDatas.Count);
				GameUI.difficulty =  GameUI.curFloorData.difficulty;
				UpdatePanel ();
				Evt<FloorData,int>.Dispatch("EVT_STAGE_UPDATE",GameUI.curFloorData,GameUI.mapID );
			}else{
				Debug.Log("floorTemp = "+floorTemp +", GameUI.floorRecord =" +DataManager.GetFloorRecordByType(TypeManager.FloorType.Floor_Multi).floorId);
			}
		});
	}
}
