using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Once the pack's purchase flag is set, an owned marker replaces the price.
/// </summary>
public class PurchaseItem_UpgradePack : PurchaseItem
{

	public GameObject ownObj;

    public override void Init(ProductInfo info)
    {
        base.Init(info);

		bool buy = DataManager.GetPurchaseFlag(m_productInfo.productName);
		ownObj.SetActive(buy);
		txt_price.gameObject.SetActive(!buy);
    }

}
