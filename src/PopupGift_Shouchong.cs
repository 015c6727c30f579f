/*
 * Gift offer for one fixed product, following the same show, purchase and message flow as the
 * other gift popups. It adds a shop button and selects the Android background. After a successful
 * purchase it also updates an on-screen gift button from the saved purchase flag.
 */
using UnityEngine;

public class PopupGift_Shouchong : Popup
{
	public Transform bgRoot;

	private ProductInfo m_productInfo;

	private static PopupGift_Shouchong _instance;

	public static PopupGift_Shouchong Instance
	{
		get
		{
			return PopupGift_Shouchong._instance;
		}
	}

	private void Start()
	{
		PopupGift_Shouchong._instance = this;
	}

	public override void Show()
	{
		if (DataManager.GetPurchaseFlag("toonshooters2gift2"))
		{
			return;
		}
		if (GameUI.Ins.hidePurchase)
		{
			PopupQQ.Instance.Show(null);
			return;
		}
		base.Show();
		this.m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2gift2");
		// Turns on the bgRoot child named Android.
		this.bgRoot.SetOneChildActive("Android", true);
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		PurchaseManager.Instance.Purchase(this.m_productInfo.productName, false, new callFun(this.PurchaseSuccess), new callFun(this.PurchaseFail));
	}

	public void Invoke_Shop()
	{
		Common.PlayForcedSound("click");
		this.Hide();
		// The store page is set before the state switch that opens the shop.
		GameUI.storePage = 1;
		GameUI.setState(GameUI.ST_SHOP);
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
		// A scene object named btnGift is hidden once the purchase flag for this product is set.
		// Nothing happens if no such object exists.
		if (GameObject.Find("btnGift"))
		{
			GameObject.Find("btnGift").SetActive(!DataManager.GetPurchaseFlag(this.m_productInfo.productName));
		}
	}

	private void PurchaseFail()
	{
		this.Hide();
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, null, "确定", true);
	}
}
