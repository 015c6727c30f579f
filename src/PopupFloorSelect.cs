/*
 * Floor picker popup built from two digits, tens and units, which the player changes with up/down
 * buttons or by typing. Show splits the default floor into those digits and stores the maximum
 * floor and the confirm callback. Every change goes through UpdateFloorSelect, which corrects the
 * digits, enables or disables the four buttons, writes both fields and rebuilds floorNumSel.
 * Invoke_OK hides the popup and then runs the callback once, so the callback can read floorNumSel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFloorSelect : Popup
{
	public InputField inputDecade;

	public InputField inputUnit;

	public Button btnDecadeDown;

	public Button btnDecadeUp;

	public Button btnUnitDown;

	public Button btnUnitUp;

	private int m_decadeNum;

	private int m_unitNum;

	private int m_floorNumSel;

	private int m_maxFloorNum;

	/// <summary>
	/// Stored by Show and cleared after its single run in Invoke_OK.
	/// </summary>
	private callFun m_clickYes;

	private static PopupFloorSelect _instance;

	public int floorNumSel
	{
		get
		{
			return this.m_floorNumSel;
		}
	}

	public static PopupFloorSelect Instance
	{
		get
		{
			return PopupFloorSelect._instance;
		}
	}

	private void Start()
	{
		PopupFloorSelect._instance = this;
	}

	public void Show(int maxFloorNum, int defaultFloor, callFun clickYes)
	{
		base.Show();
		this.m_clickYes = clickYes;
		this.m_maxFloorNum = maxFloorNum;
		this.m_floorNumSel = defaultFloor;
		// A default of 37 gives tens digit 3 and units digit 7.
		this.m_decadeNum = this.m_floorNumSel / 10;
		this.m_unitNum = this.m_floorNumSel % 10;
		// On TV devices the fields cannot be edited, so only the buttons change the digits.
		this.inputDecade.interactable = !AndroidInfo.instance.TVFlag;
		this.inputUnit.interactable = !AndroidInfo.instance.TVFlag;
		this.UpdateFloorSelect();
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	private void UpdateFloorSelect()
	{
		int maxDecade = this.m_maxFloorNum / 10;
		int maxUnit = this.m_maxFloorNum % 10;
		bool canDecadeDown = this.m_decadeNum > 0;
		// Each digit is limited on its own, and units never carry into tens. With a maximum of 25,
		// tens 1 and units 9 still allow tens-up, giving 29, which the branch below lowers to 25.
		bool canDecadeUp = this.m_decadeNum < maxDecade;
		bool canUnitDown = this.m_unitNum > 0;
		bool canUnitUp = this.m_unitNum < 9;
		// Tens 0 with units 0 or 1 becomes floor 1. Any value at or above the maximum becomes the
		// maximum: with max 25, tens 2 and units 7, or tens 3, both become 25.
		if (this.m_decadeNum <= 0 && (this.m_unitNum <= 0 || this.m_unitNum == 1))
		{
			this.m_unitNum = 1;
			canUnitDown = false;
			canUnitUp = true;
		}
		else if (this.m_decadeNum > maxDecade || (this.m_decadeNum == maxDecade && this.m_unitNum >= maxUnit))
		{
			this.m_decadeNum = maxDecade;
			this.m_unitNum = maxUnit;
			canUnitUp = false;
			canUnitDown = (this.m_unitNum > 0);
		}
		this.btnDecadeDown.interactable = canDecadeDown;
		this.btnDecadeUp.interactable = canDecadeUp;
		this.btnUnitDown.interactable = canUnitDown;
		this.btnUnitUp.interactable = canUnitUp;
		this.inputDecade.text = string.Empty + this.m_decadeNum;
		this.inputUnit.text = string.Empty + this.m_unitNum;
		// Rebuilt only after the digits have been corrected, so floorNumSel matches the shown
		// text.
		this.m_floorNumSel = this.m_decadeNum * 10 + this.m_unitNum;
	}

	public void Invoke_FloorDecadeUp()
	{
		Common.PlayForcedSound("click");
		// The tens digit is not checked here; UpdateFloorSelect lowers any overshoot.
		this.m_decadeNum++;
		GameUI.blockButtonCount = 20;
		this.UpdateFloorSelect();
	}

	public void Invoke_FloorDecadeDown()
	{
		Common.PlayForcedSound("click");
		if (this.m_decadeNum > 0)
		{
			this.m_decadeNum--;
		}
		GameUI.blockButtonCount = 20;
		this.UpdateFloorSelect();
	}

	public void Invoke_FloorUnitUp()
	{
		Common.PlayForcedSound("click");
		this.m_unitNum++;
		GameUI.blockButtonCount = 20;
		this.UpdateFloorSelect();
	}

	public void Invoke_FloorUnitDown()
	{
		Common.PlayForcedSound("click");
		if (this.m_unitNum > 0)
		{
			this.m_unitNum--;
		}
		GameUI.blockButtonCount = 20;
		this.UpdateFloorSelect();
	}

	public void Invoke_FloorDecadeInputChange()
	{
		// An emptied field keeps the previous digit.
		if (!string.IsNullOrEmpty(this.inputDecade.text))
		{
			this.m_decadeNum = int.Parse(this.inputDecade.text);
		}
		GameUI.selectedButton = this.defaultSelBtn;
		GameUI.focusSelectedButton();
		this.UpdateFloorSelect();
	}

	public void Invoke_FloorUnitInputChange()
	{
		if (!string.IsNullOrEmpty(this.inputUnit.text))
		{
			this.m_unitNum = int.Parse(this.inputUnit.text);
		}
		GameUI.selectedButton = this.defaultSelBtn;
		GameUI.focusSelectedButton();
		this.UpdateFloorSelect();
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		this.Hide();
		// The popup is hidden before the callback runs. Clearing the callback afterwards means a
		// second OK only hides.
		if (this.m_clickYes != null)
		{
			this.m_clickYes();
			this.m_clickYes = null;
		}
	}

	public void Invoke_No()
	{
		Common.PlayForcedSound("click");
		this.Hide();
	}
}
