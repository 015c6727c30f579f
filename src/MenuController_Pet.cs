/*
 * Runs the pet selection screen. Init builds one PetItem per row of CsvDataManager.petDatas, fills
 * the grid of all pet parameters, clears the grid's selection, and then chooses which pet the
 * detail panel shows. ShowCurPetInfo redraws that panel from m_curPetData. The button handlers
 * (equip to a slot, buy, upgrade, toggle a parameter) change GameUI, DataManager or PlayerPrefs
 * state and then redraw the affected panels. Calling the static ShowLastPet before Init asks Init
 * to show the previously displayed pet again; Init and OnDisable both clear that request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController_Pet : MenuAbstract {
	public GameObject prefPetItem;
	public Transform petItemsRoot;
	public UnityEngine.UI.Image imgPetslot0;
	public UnityEngine.UI.Image imgPetslot1;
	public UnityEngine.UI.Image imgCurPet;
	public UnityEngine.UI.Text txtCurPetName;
	public UnityEngine.UI.Text txtCurPetLv;
	public GameObject txtCurPetUnlock;
	public UnityEngine.UI.Text txtCurPetWeapon;
	public UnityEngine.UI.Text txtCurPetFragmentCount;
	public UnityEngine.UI.Image imgCurPetFragment;
	public UnityEngine.UI.Image imgCurPetFragmentBar;
	public UnityEngine.UI.Slider sliderCurPetFragment;
	public List<Transform> curPetParamTrans;
	public GameObject btn_buyPet;
	public UnityEngine.UI.Text txtCurPetCostCoins;
	public GameObject btn_upgradePet;
	public Transform allPetParamsRoot;
	public Color paramInactiveColor;
	public Color paramSelectedColor;
	public Color paramUnselectedColor;
	public PetItem curPetItem;
	public GameObject uiRoot;
	/// <summary>
	/// Type ids the player has toggled on in the all-parameters grid; this same list instance is
	/// sent with every EVT_PET_PARAM_INVOKE dispatch.
	/// </summary>
	List<int> paramsSelected= new List<int>();  
	private PetData m_curPetData;
	private static bool m_showLastPetdata;

	static private PetData m_lastPetdata= null;
	private static MenuController_Pet _instance;
	/// <summary>
	/// Falls back to GetComponent on GameUI.objUI when Awake has not set _instance yet; the result
	/// can still be null, which is only logged.
	/// </summary>
	public static MenuController_Pet Instance{
		get{
			if (_instance == null) {
				Debug.Log ("MenuController_Pet._instance未初始化--GameUI.objUI.name="+GameUI.objUI.name);
				_instance = GameUI.objUI.GetComponent<MenuController_Pet> ();
			}
			if (_instance == null) {
				Debug.Log ("还未生成pet界面--");
			}
			return _instance;
		}
	}

	public override void Awake(){
		base.Awake ();
		_instance = this;
	}
	public override void Start () {
		base.Start ();
		Init();
	}
	public override void InitTopBar(){
		base.InitTopBar ();
	}
	void OnEnable()
	{
	}
	void OnDisable()
	{
		m_showLastPetdata = false;
	}
	public void Init(){
		ShowUI ();
		InitPetItem();
		ShowAllParamsInfo();
		ShowAllParamsUnselected();
		// Selection order: the remembered pet if ShowLastPet was requested, else the slot 0 pet if
		// unlocked, else the slot 1 pet if unlocked, else the first CSV row. A negative slot id
		// means the slot is empty. For example, myPetID {-1, 3} with pet 3 unlocked shows pet 3.
		if(m_showLastPetdata && m_lastPetdata != null){
			SetCurPetData(m_lastPetdata);
		}else if (GameUI.myPetID [0] >= 0 && GameUI.unlockedPet [GameUI.myPetID [0]]) {
			SetCurPetData (CsvDataManager.petDatas.Find (o => o.id == GameUI.myPetID [0]));
		}else if (GameUI.myPetID [1] >= 0 && GameUI.unlockedPet [GameUI.myPetID [1]]) {
			SetCurPetData (CsvDataManager.petDatas.Find (o => o.id == GameUI.myPetID [1]));
		} else {
			SetCurPetData (CsvDataManager.petDatas [0]);
		}
		// Must come after the pet is chosen, because it reads m_curPetData.id to highlight that
		// pet's button.
		Evt<int, int>.Dispatch( "EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_PET_SELECT, m_curPetData.id );
		// Clearing the flag here makes the restore request apply to this one Init only.
		m_showLastPetdata = false;
	}
	public void ShowUI(){
		uiRoot.SetActive (true);
		InitTopBar ();
	}
	public void HideUI(){
		uiRoot.SetActive (false);
		TopBarController.Instance.Hide ();
	}
	public static void ShowLastPet(){
		m_showLastPetdata = true;
	}
	public void SetCurPetData(PetData petData){
		// m_lastPetdata keeps the pet shown last, for ShowLastPet to bring back.
		m_lastPetdata = petData;
		m_curPetData = petData;
		ShowCurPetInfo (m_curPetData);
	}
	public void InitPetItem(){
		// The list is rebuilt from scratch. Both slot images are hidden first, so a slot whose id
		// matches no CSV row stays hidden.
		petItemsRoot.DeleteAllChild ();
		imgPetslot0.gameObject.SetActive (false);
		imgPetslot1.gameObject.SetActive (false);
		foreach (PetData data in CsvDataManager.petDatas) {
			GameObject go = GameObject.Instantiate (prefPetItem,petItemsRoot) as GameObject;
			go.transform.localScale = Vector3.one;
			PetItem item = go.GetComponent<PetItem> ();
			item.Init (data);
			if (data.id == GameUI.myPetID [0]) {
				imgPetslot0.sprite = Resources.Load<Sprite> (data.uiImageFilePath);
				imgPetslot0.gameObject.SetActive (true);
			}
			if (data.id == GameUI.myPetID [1]) {
				imgPetslot1.sprite = Resources.Load<Sprite> (data.uiImageFilePath);
				imgPetslot1.gameObject.SetActive (true);
			}
		}
	}
	public void Show(){
		
	}
	public void ShowCurPetInfo(PetData petData){
		Sprite spritePet = Resources.Load<Sprite>(petData.uiImageFilePath);
		// The large image shows the player's current character, loaded as "uichar" plus the mapped
		// character name; the pet's own sprite goes to the fragment icon instead.
		Sprite spriteChar = Resources.Load<Sprite> ("uichar" + GameUI.getCharMapName (GameUI.myCharID));
		imgCurPet.sprite = spriteChar;
		imgCurPetFragment.sprite = spritePet;
		txtCurPetName.text = petData.nameDisplay;
		txtCurPetWeapon.text = string.Format(Utils.GetStringFromLanguage("Format_pet_weaponDesc"), petData.weaponDisplay);
		Color activeColor = Color.white;
		if ( GameUI.unlockedPet[petData.id] ){
			txtCurPetUnlock.SetActive(false);
			txtCurPetLv.text = string.Format(Utils.GetStringFromLanguage("Format_lv"), DataManager.pet_Levels[petData.id]);
			btn_buyPet.SetActive(false);
			btn_upgradePet.SetActive(true);
			// This second SetActive decides the final state: the upgrade button shows only while
			// the level is below Utils.pet_Max_Level.
			btn_upgradePet.SetActive(DataManager.pet_Levels[petData.id] < Utils.pet_Max_Level);
		}else{
			activeColor = paramInactiveColor;
			txtCurPetUnlock.SetActive(true);
			txtCurPetLv.text = string.Empty;
			txtCurPetCostCoins.text = petData.costCoins.ToString();
			// Pets with a costCoins of zero or less get no buy button here.
			btn_buyPet.SetActive(petData.costCoins > 0);
			btn_upgradePet.SetActive(false);
		}
		int fragmentNum = DataManager.pet_Fragments[petData.id];
		// Mathf.Max keeps the divisor at 1 or more, so the slider division below cannot divide by
		// zero. For example, 5 fragments with a reported need of 0 shows "5/1".
		int upgradeFragmentsNum = Mathf.Max(1, Utils.GetPetUpgradeFragmentsNum(petData.id));
		txtCurPetFragmentCount.text = string.Format("{0}/{1}", fragmentNum.ToString(), upgradeFragmentsNum.ToString());
		txtCurPetFragmentCount.color = activeColor;
		imgCurPetFragment.color = activeColor;
		txtCurPetFragmentCount.gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = GameUI.unlockedPet[petData.id];
		imgCurPetFragmentBar.color = activeColor;
		sliderCurPetFragment.value = (float)fragmentNum / (float)upgradeFragmentsNum;
		// Each of the Utils.pet_Max_SkillNum skill rows needs a matching entry in
		// curPetParamTrans. A skill whose final parameter is 0 is drawn inactive and shows its
		// unlock level instead of a value.
		for(int iP = 0; iP < Utils.pet_Max_SkillNum; iP++){
			string skillDescLanguageKey = CsvDataManager.typeDatas_petParam.Find(o => o.typeId == petData.GetSkillType(iP)).nameLanguageKey;
			string skillDesc = Utils.GetStringFromLanguage(skillDescLanguageKey);
			string skillParam = string.Empty;
			bool active = false;
			if(petData.GetSkillParamFinal(iP) == 0){
				skillParam = string.Format(Utils.GetStringFromLanguage("Format_unlockLv"), petData.GetSkillUnlockLevel(iP));
				active = false;
			}else{
				skillParam =  "+" + PetData.SkillParamFinalDisplayStr(petData.GetSkillType(iP), petData.GetSkillParamFinalDisplay(iP));
				active = true;
			}
				SetSkillParam(curPetParamTrans[iP],skillDesc,skillParam, active);
		}
	}
	/**
	 * 显示副武器强化界面
	 */ 
	public void ShowAllParamsInfo(){
		// Type id 0 is skipped. Every other type writes its global value from
		// DataManager.pet_Params_display into the child of allPetParamsRoot named after the type
		// id, so that child must exist.
		foreach(TypeData data in CsvDataManager.typeDatas_petParam){
			if(data.typeId != 0){
				string skillDescLanguageKey = data.nameLanguageKey;
				string skillDesc = Utils.GetStringFromLanguage(skillDescLanguageKey);
				string skillParam =  "+" + PetData.SkillParamFinalDisplayStr(data.typeId, DataManager.pet_Params_display[data.typeId]);
				Transform trans = allPetParamsRoot.FindChild(data.typeId + "");
				SetSkillParam(trans,skillDesc,skillParam);
				UnityEngine.UI.Button btn = trans.gameObject.GetComponent<UnityEngine.UI.Button>();
				if (!btn) {
					btn = trans.gameObject.AddComponent<UnityEngine.UI.Button> ();
				}
				// This method runs again after each buy and upgrade. Without clearing the
				// listeners first, one click would toggle the parameter several times.
				btn.onClick.RemoveAllListeners();
				btn.onClick.AddListener (() => {
					Invoke_ParamSelect(data.typeId);
				});
			}
		}
	}
	public void ShowAllParamsUnselected(){
		// Resets every selIcon to the unselected colour and broadcasts the now empty list.
		paramsSelected.Clear();
		int iRootCount = allPetParamsRoot.childCount;
		for(int i = 0 ; i < iRootCount; i++){
			Transform trans = allPetParamsRoot.GetChild (i).transform;
			Image imgsel = trans.FindChild("selIcon").GetComponent<Image> ();
			imgsel.color = paramUnselectedColor;
		}
		Evt<List<int>>.Dispatch ("EVT_PET_PARAM_INVOKE", paramsSelected);
	}

	/// <summary>
	/// Each root needs ParamDesc and ParamValue children, each with a Text and an Outline
	/// component. Inactive rows get paramInactiveColor and no outline.
	/// </summary>
	public void SetSkillParam(Transform skillParamRoot, string skillDesc, string skillParam, bool active = true){
		skillParamRoot.FindChild("ParamDesc").GetComponent<UnityEngine.UI.Text>().text = skillDesc;
		skillParamRoot.FindChild("ParamValue").GetComponent<UnityEngine.UI.Text>().text = skillParam;
		Color color = active ? Color.white : paramInactiveColor;
		skillParamRoot.FindChild("ParamDesc").GetComponent<UnityEngine.UI.Text>().color = color;
		skillParamRoot.FindChild("ParamValue").GetComponent<UnityEngine.UI.Text>().color = color;
		skillParamRoot.FindChild("ParamDesc").GetComponent<UnityEngine.UI.Outline>().enabled = active;
		skillParamRoot.FindChild("ParamValue").GetComponent<UnityEngine.UI.Outline>().enabled = active;
	}

	#region Buttons
	public void Invoke_Back(){
		Common.PlayForcedSound ("click");
		GameUI.setState( GameUI.ST_CHARSELECT );
	}
	public void Invoke_PetSlot0(){
		Common.PlayForcedSound ("pickuppet");
		// Only an unlocked pet can be equipped. The choice is written to PlayerPrefs and saved at
		// once, so it survives a restart.
		if (GameUI.unlockedPet[m_curPetData.id]) {
			GameUI.myPetID [0] = m_curPetData.id;
			PlayerPrefs.SetInt ("myPetID0", GameUI.myPetID [0]);
			PlayerPrefs.Save ();
			imgPetslot0.sprite = Resources.Load<Sprite> (m_curPetData.uiImageFilePath);
			imgPetslot0.gameObject.SetActive (true);
		}
	}
	public void Invoke_PetSlot1(){
		Common.PlayForcedSound ("pickuppet");
		// Same as slot 0, but for slot 1 and the myPetID1 key.
		if (GameUI.unlockedPet[m_curPetData.id]) {
			GameUI.myPetID [1] = m_curPetData.id;
			PlayerPrefs.SetInt ("myPetID1", GameUI.myPetID [1]);
			PlayerPrefs.Save ();
			imgPetslot1.sprite = Resources.Load<Sprite> (m_curPetData.uiImageFilePath);
			imgPetslot1.gameObject.SetActive (true);
		}
	}
	public void Invoke_buyPet(){
		Common.PlayForcedSound ("click");
		int petID = m_curPetData.id;
		// Event 14 is sent only for a locked pet, and before the coin check, so it fires whether
		// or not the player can pay.
		if(GameUI.unlockedPet[petID] == false){
			EventCollection.EventSend_PetUnlock(14,petID);
		}
		// If the player can afford the pet, the confirm popup calls BuyPetSuccess. Otherwise the
		// popup's confirm button opens either PopupQQ (when hidePurchase is set) or shop page 3,
		// with ST_PETSELECT as the shop's back target.
		if (GameUI.myCoin >= GameUI.getPetPrice (petID)) {
			string promptStr = Utils.GetStringFromLanguage("Unlock") + " " + GameUI.getPetName(petID) + "?";
			PopupConfirm.Instance.Show(promptStr, GameUI.getPetPrice(petID),GameUI.getPetPngName(petID),1.3f,BuyPetSuccess,null,"是","否");
		} else {
			string txtContent_title = Utils.GetStringFromLanguage("Oops  not enough coins");
			string txtContent = Utils.GetStringFromLanguage("Please Sir  consider looking through the coin store to help support Lanrazo Games");
			PopupConfirm.Instance.Show(txtContent_title,txtContent,"coin",1f,
				()=>{
					if(GameUI.Ins.hidePurchase){
						PopupQQ.Instance.Show();
					}else{
						GameUI.storePage = 3;
						UICanvases.shopBackUI = GameUI.ST_PETSELECT;
						GameUI.setState(GameUI.ST_SHOP);
					}
				},null,"是","否",true);
		}
	}
	/// <summary>
	/// Runs only from the confirm popup. The price is read again here, before PetPurchase changes
	/// the pet's state, and then both panels are redrawn.
	/// </summary>
	public void BuyPetSuccess(){
		EventCollection.EventSend_PetUnlock(15,m_curPetData.id);
		DataManager.UpdateCoins( -GameUI.getPetPrice(m_curPetData.id) );
		DataManager.PetPurchase(m_curPetData.id);
		ShowCurPetInfo(m_curPetData);
		ShowAllParamsInfo ();
	}
	public void Invoke_upgradePet(){
		Common.PlayForcedSound ("click");
		// Fragments are spent before the level rises. For example, 12 fragments with 10 required
		// leaves 2 fragments and raises the level by 1. Too few fragments only shows a toast.
		if(DataManager.pet_Fragments[m_curPetData.id] >= Utils.GetPetUpgradeFragmentsNum(m_curPetData.id)){
			DataManager.PetUpdateFragments(m_curPetData.id, -Utils.GetPetUpgradeFragmentsNum(m_curPetData.id));
			DataManager.PetUpgrade(m_curPetData.id, 1);
			ShowCurPetInfo(m_curPetData);
			ShowAllParamsInfo();
			EventCollection.EventSend_Pet(31,m_curPetData.id);
		}else{
			PopupToast.Instance.Show(Utils.GetStringFromLanguage("Desc_warn_fragmentsNoEnough"), false, 80);
		}
	}
	public void Invoke_ParamSelect(int paramType){
		Common.PlayForcedSound ("click");
		// Toggles the type in paramsSelected and recolours its selIcon to match.
		if (paramsSelected.Contains (paramType)) {
			paramsSelected.Remove (paramType);
			Image imgsel = allPetParamsRoot.FindChild(paramType + "").FindChild("selIcon").GetComponent<Image> ();
			imgsel.color = paramUnselectedColor;
		} else {
			paramsSelected.Add (paramType);
			Image imgsel = allPetParamsRoot.FindChild(paramType + "").FindChild("selIcon").GetComponent<Image> ();
			imgsel.color = paramSelectedColor;
		}
		Evt<List<int>>.Dispatch ("EVT_PET_PARAM_INVOKE", paramsSelected);
		// When the last parameter is deselected, the pet's group button is highlighted again.
		if (paramsSelected.Count <= 0) {
			Evt<int, int>.Dispatch( "EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_PET_SELECT, m_curPetData.id );
		}
	}
	public void Invoke_AddFragment(){
		Common.PlayForcedSound ("click");
		// Collects every stage whose fragmentPetIds contains the current pet, so the popup can
		// list where fragments drop.
		List<StageData> stageDatas = CsvDataManager.stageDatas.FindAll(o => o.fragmentPetIds.Contains(m_curPetData.id));
		PopupGetFragment.Instance.Show(stageDatas);
	}

	#endregion

	/// <summary>
	/// Returns true only if every pet is unlocked and at max level. An empty pet table also returns
	/// true.
	/// </summary>
	public static bool AllPetMaxLevel(){
		foreach(PetData petData in CsvDataManager.petDatas){
			if(GameUI.unlockedPet[petData.id] == false)
				return false;
			if(DataManager.pet_Levels[petData.id] < Utils.pet_Max_Level)
				return false;
		}
		return true;
	}
	/// <summary>
	/// Returns true as soon as one unlocked pet below max level has at least the fragments its
	/// upgrade needs. Locked and maxed pets are skipped.
	/// </summary>
	public static bool HavePetCanUpgrade(){
		foreach(PetData petData in CsvDataManager.petDatas){
			if(GameUI.unlockedPet[petData.id] == false)
				continue;
			if(DataManager.pet_Levels[petData.id] >= Utils.pet_Max_Level)
				continue;
			if(DataManager.pet_Fragments[petData.id] >= Utils.GetPetUpgradeFragmentsNum(petData.id)){
				return true;
			}
		}
		return false;
	}

}
