/*
 * Shows one pet in a list: its sprite, lock state and level, plus a marker when it is selected.
 * While enabled, it listens for pet-obtained and upgrade events to refresh, group-button events to
 * move the selection marker, and skill-filter lists that dim pets lacking the requested skills.
 * Init must run before any event arrives, because every handler reads petData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PetItem : MonoBehaviour {

	public Text txtLv;
	public GameObject objSelect;
	public GameObject objLock;
	public Image imgPet;
	public Image imgBg;
	public Color lockColor;
	public Color bgLockColor;
	public Color bgUnlockColor;
	public PetData petData;
	private bool m_paramSelected;
	void OnEnable ()
	{
		// Every item hears every broadcast, so each handler filters by pet id or group id itself.
		EvtBase<EvtDelegate<List<int>>>.Register("EVT_PET_PARAM_INVOKE",new EvtDelegate<List<int>>(SetItemSelect));

		EvtBase<EvtDelegate<int>>.Register("EVT_PET_GET",new EvtDelegate<int>(UpdateUI));
		EvtBase<EvtDelegate<int>>.Register("EVT_PET_UPGRADE",new EvtDelegate<int>(UpdateUI));
		EvtBase<EvtDelegate<int,int>>.Register("EVT_GROUP_BUTTONS",new EvtDelegate<int,int>(GroupButton));


	}

	void OnDisable ()
	{
		EvtBase<EvtDelegate<List<int>>>.Unregister("EVT_PET_PARAM_INVOKE",new EvtDelegate<List<int>>(SetItemSelect));

		EvtBase<EvtDelegate<int>>.Unregister("EVT_PET_UPGRADE",new EvtDelegate<int>(UpdateUI));
		EvtBase<EvtDelegate<int>>.Unregister("EVT_PET_GET",new EvtDelegate<int>(UpdateUI));
		EvtBase<EvtDelegate<int,int>>.Unregister ("EVT_GROUP_BUTTONS",new EvtDelegate<int, int>(GroupButton));
	}

	public void Init(PetData petdata){

		// Starts as matching the filter, so a first click skips ShowAllParamsUnselected.
		m_paramSelected = true;

		petData = petdata;
		imgPet.overrideSprite = Resources.Load<Sprite>(petData.uiImageFilePath);
		UpdateUI (petdata.id);
		objSelect.SetActive (false);

	}


	public void UpdateUI(int petId){
		// The event carries a pet id, and only the item showing that pet reacts.
		if (petId == petData.id) {
			if (GameUI.unlockedPet [petData.id]) {
				imgPet.color = Color.white;
				imgBg.color = bgUnlockColor;
				objLock.SetActive (false);
				txtLv.gameObject.SetActive (true);
				txtLv.text = string.Format( Utils.GetStringFromLanguage("Format_lv"), DataManager.pet_Levels [petData.id]);
			} else {
				imgPet.color = lockColor;
				imgBg.color = bgLockColor;
				objLock.SetActive (true);
				txtLv.gameObject.SetActive (false);
			}
		}

	}
	/// <summary>
	/// Radio-style selection: every pet item gets the same dispatch, and only the one whose pet id
	/// matches shows its marker and takes UI focus.
	/// </summary>
	public void GroupButton(int groupId,int itemId){
		if (groupId != Utils.GROUP_BUTTON_PET_SELECT) {
			return;
		}
		if (petData.id == itemId) {
			objSelect.SetActive (true);
			GameUI.selectedButton = gameObject.GetComponentInChildren<Button>();
			GameUI.focusSelectedButton ();
		} else {
			objSelect.SetActive (false);
		}
	}
	public void Invoke_Click(){
		Common.PlayForcedSound ("click");
		// Clicking a pet that failed the active skill filter first clears the filter display.
		if (!m_paramSelected) {
			MenuController_Pet.Instance.ShowAllParamsUnselected ();
		}
		MenuController_Pet.Instance.SetCurPetData (petData);
		Evt<int,int>.Dispatch ("EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_PET_SELECT,petData.id);
	}

	/// <summary>
	/// Works on a copy so the caller's list stays intact. Each skill slot whose type is still in
	/// the copy and whose final parameter is positive removes one entry, and the pet matches only
	/// if nothing is left. For example, a filter of [2, 5] and a pet with only skill 2 leaves [5],
	/// so the pet is dimmed. An empty filter always matches.
	/// </summary>
	public void SetItemSelect(List<int> paramSelected){

		List<int> paramTemp = new List<int> ();
		for (int i = 0; i < paramSelected.Count; i++) {
			paramTemp.Add (paramSelected [i]);
		}
		for (int i = 0; i < Utils.pet_Max_SkillNum; i++) {
			if (paramTemp.Contains (petData.GetSkillType (i))  &&  petData.GetSkillParamFinal (i) > 0) {
				paramTemp.Remove (petData.GetSkillType (i));
			}
		}
		m_paramSelected = paramTemp.Count <= 0;
		// A locked pet never shows the marker, whatever the filter result.
		if (!GameUI.unlockedPet [petData.id]) {
			objSelect.SetActive (false);
			return;
		}
		if (m_paramSelected) {
			imgPet.color = Color.white ;
			// The marker appears only under a non-empty filter. Each matching unlocked item then
			// calls SetCurPetData, so the last item to handle the event becomes the current pet.
			objSelect.SetActive (m_paramSelected && paramSelected.Count > 0);
			imgBg.color = bgUnlockColor;
			if (paramSelected.Count > 0) {
				MenuController_Pet.Instance.SetCurPetData(petData);
			}
		} else {
			imgPet.color = lockColor;
			objSelect.SetActive (false);
			imgBg.color = bgLockColor;
		}
	}
}
