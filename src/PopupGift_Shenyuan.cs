/*
 * Gift offer for one fixed product. Show returns at once if the product was already bought and
 * opens PopupQQ instead when purchases are hidden. Otherwise it shows the popup and looks up the
 * ProductInfo. OK starts the purchase; the success and fail callbacks both hide the popup and show
 * a PopupInfo message.
 */
using UnityEngine;

public class PopupGift_Shenyuan : Popup
{
	private ProductInfo m_productInfo;

	private static PopupGift_Shenyuan _instance;

	public static PopupGift_Shenyuan Instance
	{
		get
		{
			return PopupGift_Shenyuan._instance;
		}
	}

	private void Start()
	{
		PopupGift_Shenyuan._instance = this;
	}

	public override void Show()
	{
		// Does not open once the gift it offers has been bought.
		if (DataManager.GetPurchaseFlag("toonshooters2gift3"))
		{
			return;
		}
		// With purchases hidden, PopupQQ opens in place of this popup and m_productInfo is left
		// unset.
		if (GameUI.Ins.hidePurchase)
		{
			PopupQQ.Instance.Show(null);
			return;
		}
		base.Show();
		// m_productInfo is assigned only on this path, and Invoke_OK reads it.
		this.m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2gift3");
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		// The popup stays open until the purchase calls back success or failure.
		PurchaseManager.Instance.Purchase(this.m_productInfo.productName, false, new callFun(this.PurchaseSuccess), new callFun(this.PurchaseFail));
	}

	public void Invoke_No()
	{
		Common.PlayForcedSound("click");
		this.Hide();
	}

	private void PurchaseSuccess()
	{
		this.Hide();
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("SUCCESS"), Utils.GetStringFromLanguage("Thank you for your purchase."), string.Empty, 1f, null, "确定", true);
	}

	private void PurchaseFail()
	{
		this.Hide();
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, null, "确定", true);
	}
}
