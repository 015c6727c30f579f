using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop entry. Init fills its price, texts and icon from a ProductInfo, and the entry refreshes
/// when EVT_PURCHASE_UPDATE names its product. Init must run before that event arrives.
/// </summary>
public class PurchaseItem : MonoBehaviour
{
    //商品图片，描述，价格，标签
    public Image img_icon;//商品icon
    public Text txt_price;//商品价格
    public Text txt_Head;//商品头部介绍
    public Text txt_Desc;//商品介绍


    protected ProductInfo m_productInfo;


    void OnEnable()
    {
        // Registered only while enabled, so inactive items ignore updates.
        EvtBase<EvtDelegate<ProductInfo>>.Register("EVT_PURCHASE_UPDATE", UpdateUI);
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<ProductInfo>>.Unregister("EVT_PURCHASE_UPDATE", UpdateUI);
    }

    public void UpdateUI(ProductInfo info)
    {
        if(info.productName.Equals(m_productInfo.productName))
        {
            // Re-runs Init with the stored product, not the event argument; only the name is
            // compared.
            Init(m_productInfo);
        }
    }

    public virtual void Init(ProductInfo info)
    {
        m_productInfo = info;

        txt_price.text = string.Format(Utils.GetStringFromLanguage("Format_price"), m_productInfo.price);
		if (txt_Head)
		{
			txt_Head.text = m_productInfo.stringName;
		}
		if (txt_Desc)
		{
			txt_Desc.text = m_productInfo.stringDesc;
		}

		if (img_icon && m_productInfo.imgIcon)
        {
            img_icon.overrideSprite = m_productInfo.imgIcon;
        }

		// A non-consumable is disabled once its purchase flag is set.
		if (!m_productInfo.consumable)
		{
			gameObject.GetComponent<Button>().interactable = !DataManager.GetPurchaseFlag(m_productInfo.productName);
		}
    }

    public void Invoke_Purchase()
    {
        Common.PlayForcedSound("click");

		PurchaseManager.Instance.Purchase(m_productInfo.productName, true, new callFun(PurchaseSuccess), new callFun(PurchaseFail));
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
