/*
 * Lobby version of the floor picker, with its own static Instance. It adds an all-floors choice
 * and extends OK. Both paths update the lobby's floor label, set GameUI.floorSelectAll and call
 * connectFloorSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFloorSelect_Lobby : PopupFloorSelect
{
	private static PopupFloorSelect_Lobby _instance;

	public static new PopupFloorSelect_Lobby Instance
	{
		get
		{
			return PopupFloorSelect_Lobby._instance;
		}
	}

	private void Start()
	{
		PopupFloorSelect_Lobby._instance = this;
	}

	public void Invoke_All()
	{
		Common.PlayForcedSound("click");
		MenuController_Lobby.Instance.txt_selectFloor.text = Utils.GetStringFromLanguage("allFloor");
		GameUI.floorSelectAll = true;
		PhotonMenu.getInstance().connectFloorSelect();
		this.Hide();
	}

	/// <summary>
	/// Declared with new, not override, so these extra steps run only when the call is bound to
	/// this type. base.Invoke_OK hides the popup and runs the stored callback first; floorNumSel
	/// still holds the chosen floor afterwards.
	/// </summary>
	public new void Invoke_OK()
	{
		base.Invoke_OK();
		// The floor is stored for multiplayer or single play, depending on GameUI.isMulti.
		TypeManager.FloorType floorType = (!GameUI.isMulti) ? TypeManager.FloorType.Floor_Single : TypeManager.FloorType.Floor_Multi;
		GameUI.SetCurFloorData(floorType, this.floorNumSel);
		MenuController_Lobby.Instance.txt_selectFloor.text = string.Format(Utils.GetStringFromLanguage("floorDesc"), GameUI.curFloorData.floorId);
		GameUI.floorSelectAll = false;
		PhotonMenu.getInstance().connectFloorSelect();
	}
}
