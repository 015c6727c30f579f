/*
 * Upgrade-pack offer with the same show and purchase flow as the gift popups. Every way out of it
 * ends in ClosePopupInfoCallback, which resumes the game: No, dismissing the success or fail
 * message, and closing PopupQQ when purchases are hidden. The early return for an already-bought
 * pack does not resume.
 */
using UnityEngine;

public class PopupGift_UpgradePack : Popup
{
	public Transform bgRoot;

	private ProductInfo m_productInfo;

	private static PopupGift_UpgradePack _instance;

	public static PopupGift_UpgradePack Instance
	{
		get
		{
			return PopupGift_UpgradePack._instance;
		}
	}

	private void Start()
	{
		PopupGift_UpgradePack._instance = this;
	}

	public override void Show()
	{
		if (DataManager.GetPurchaseFlag("toonshooters2upgradepack"))
		{
			return;
		}
		if (GameUI.Ins.hidePurchase)
		{
			// The resume callback is handed to PopupQQ so the game resumes once it closes.
			PopupQQ.Instance.Show(new callFun(this.ClosePopupInfoCallback));
			return;
		}
		base.Show();
		this.m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2upgradepack");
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

	public void Invoke_No()
	{
		Common.PlayForcedSound("click");
		this.Hide();
		this.ClosePopupInfoCallback();
	}

	private void PurchaseSuccess()
	{
		this.Hide();
		// The game resumes only after the player dismisses this message.
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("SUCCESS"), Utils.GetStringFromLanguage("Thank you for your purchase."), string.Empty, 1f, new callFun(this.ClosePopupInfoCallback), "确定", true);
	}

	private void PurchaseFail()
	{
		this.Hide();
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, new callFun(this.ClosePopupInfoCallback), "确定", true);
	}

	private void ClosePopupInfoCallback()
	{
		GameResult.ResumeGame();
	}
}
