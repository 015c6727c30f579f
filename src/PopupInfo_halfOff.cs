/*
 * Shows the upgrade half-off offer in one of three panels: objOn with a countdown while the offer
 * runs, objOff when it does not, and objOver when DataManager.showHalfOff is false. Show chooses
 * the first panel. Update polls DataManager every frame only while m_showFlag is set, and Hide
 * clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo_halfOff : Popup
{
	public Text txtTime;

	public GameObject objOn;

	public GameObject objOff;

	public GameObject objOver;

	private bool m_showFlag;

	private static PopupInfo_halfOff _instance;

	public static PopupInfo_halfOff Instance
	{
		get
		{
			return PopupInfo_halfOff._instance;
		}
	}

	private void Start()
	{
		PopupInfo_halfOff._instance = this;
	}

	private void Update()
	{
		if (this.m_showFlag)
		{
			if (DataManager.showHalfOff)
			{
				if (DataManager.isUpgradeHalfOff)
				{
					// Panels are switched only on a change, using objOn.activeSelf as the record
					// of the current panel. The countdown text is refreshed every frame.
					if (!this.objOn.activeSelf)
					{
						this.objOn.SetActive(true);
						this.txtTime.gameObject.SetActive(true);
						this.objOff.SetActive(false);
						this.objOver.SetActive(false);
					}
					// The countdown is divided by 1000 before formatting and truncated; 90500
					// becomes 90.
					this.txtTime.text = Utils.TimeFormat(TimeManager.GetCountDown_HalfOff() / 1000L, true);
				}
				else if (this.objOn.activeSelf)
				{
					this.objOn.SetActive(false);
					this.txtTime.gameObject.SetActive(false);
					this.objOff.SetActive(true);
					this.objOver.SetActive(false);
				}
			}
			else
			{
				// This branch reapplies the panels on every frame while the offer is over.
				this.objOn.SetActive(false);
				this.txtTime.gameObject.SetActive(false);
				this.objOff.SetActive(false);
				this.objOver.SetActive(true);
			}
		}
	}

	public override void Show()
	{
		this.m_showFlag = true;
		base.Show();
		// Show does not check showHalfOff; the first Update switches to objOver when it is false.
		if (DataManager.isUpgradeHalfOff)
		{
			this.objOn.SetActive(true);
			this.txtTime.gameObject.SetActive(true);
			this.objOff.SetActive(false);
			this.objOver.SetActive(false);
		}
		else
		{
			this.objOn.SetActive(false);
			this.txtTime.gameObject.SetActive(false);
			this.objOff.SetActive(true);
			this.objOver.SetActive(false);
		}
	}

	public override void Hide()
	{
		base.Hide();
		this.m_showFlag = false;
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		this.Hide();
	}
}
