using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A one-key upgrade purchase popup: Show loads its product by a fixed name and fills the
/// description and price button, and Invoke_OK records the current character before starting the
/// purchase.
/// </summary>
public class PopupPurchase_OneKeyUpgrade : Popup
{
   public Text txtPurchaseDesc;
   public Text txtBtnYes;

    protected ProductInfo m_productInfo;

    private static PopupPurchase_OneKeyUpgrade _instance;

    public static PopupPurchase_OneKeyUpgrade Instance
    {
        get
        {
            return _instance;
        }
    }


    void Start()
    {
        _instance = this;
    }


    /// <summary>
    /// 打开界面
    /// </summary>
    public override void Show()
    {
        // When purchases are hidden, PopupQQ opens in place of this popup and m_productInfo is
        // left unchanged.
        if(GameUI.Ins.hidePurchase)
        {
            PopupQQ.Instance.Show();
            return;
        }

		base.Show ();

        m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2onekeyupgrade");
        txtPurchaseDesc.text = m_productInfo.stringDesc;

        txtBtnYes.text = string.Format(Utils.GetStringFromLanguage("Format_price_purchase"), m_productInfo.price.ToString());

    }

	public override void Hide()
	{
		base.Hide ();

		
	}

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");

        // Stored and saved before Purchase is called, so the character ID is on disk by the time
        // either callback runs.
        PlayerPrefs.SetInt("DATA_ONEKEY_UPGRADE_CHARID",GameUI.myCharID);
        PlayerPrefs.Save();
        PurchaseManager.Instance.Purchase(m_productInfo.productName, false, new callFun(PurchaseSuccess), new callFun(PurchaseFail));
        Hide();

    }

    public void Invoke_No()
    {
        Common.PlayForcedSound("click");
        Hide();

    }
    private void PurchaseSuccess()
    {
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("SUCCESS"), Utils.GetStringFromLanguage("Thank you for your purchase."), string.Empty, 1f, null, "确定", true);
    }

    private void PurchaseFail()
    {
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, null, "确定", true);
    }
}
