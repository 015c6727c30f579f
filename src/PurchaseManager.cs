using UnityEngine;
using System.Collections.Generic;
using CsvGameData;

/// <summary>
/// Store products, purchases, video ads and gift codes. Every request goes to AndroidInfo, whose
/// native side answers later through AndroidInfo's callbacks into PayCallBack, AdvertCallBack and
/// RedeemCallback here. A product's contents are granted only on a paid answer, once.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// One row of Resources/products.csv: one content entry of a product. Rows with the same
    /// productName make one product; its type, texts, price and consumable come from its first row.
    /// </summary>
    public class ProductRow : CsvBase
    {
        public string purchaseType;
        public string productName;
        public string stringName;
        public string stringDesc;
        public float price;
        public bool consumable;
        public string itemType;
        public int typeId;
        public int itemAmount;
    }

    public static List<ProductInfo> curproducts = new List<ProductInfo>();

    private static PurchaseManager _instance;
    public static PurchaseManager Instance
    {
        get
        {
            return _instance;
        }
    }

    // The order waiting for the native answer; empty when none is pending.
    private string m_productName = string.Empty;
    private bool m_showInfo;
    private callFun m_purchaseSuccess;
    private callFun m_purchaseFail;

    private callFun m_adSuccess;
    private callFun m_adFail;

    private callFunWithParam m_redeemSuccess;
    private callFunWithParam m_redeemFail;

    void Awake()
    {
        _instance = this;
        LoadProducts();
    }

    void LoadProducts()
    {
        curproducts = new List<ProductInfo>();
        foreach (ProductRow row in CsvData.LoadCSV<ProductRow>("products"))
        {
            ProductInfo productInfo = GeTProduct(row.productName);
            if (productInfo == null)
            {
                productInfo = new ProductInfo();
                productInfo.purchaseType = (TypeManager.PurchaseType)System.Enum.Parse(typeof(TypeManager.PurchaseType), row.purchaseType);
                productInfo.productName = row.productName;
                productInfo.stringName = row.stringName;
                productInfo.stringDesc = row.stringDesc;
                productInfo.price = row.price;
                productInfo.consumable = row.consumable;
                curproducts.Add(productInfo);
            }
            InfoType infoType = new InfoType();
            infoType.itemType = (InfoType.ItemType)System.Enum.Parse(typeof(InfoType.ItemType), row.itemType);
            infoType.typeId = row.typeId;
            infoType.itemAmount = row.itemAmount;
            productInfo.productTypes.Add(infoType);
        }
    }

    public ProductInfo GeTProduct(string productName)
    {
        return curproducts.Find(o => o.productName == productName);
    }

    #region purchase
    /// <summary>
    /// Buys productName through the native billing. showInfo shows each granted item as a toast.
    /// success or fail runs when the native side answers.
    /// </summary>
    public void Purchase(string productName, bool showInfo = false, callFun success = null, callFun fail = null)
    {
        m_productName = productName;
        m_showInfo = showInfo;
        m_purchaseSuccess = success;
        m_purchaseFail = fail;

        AndroidInfo.instance.Purchase(productName);
    }

    /// <summary>
    /// The native answer to Purchase: "Success" when paid, anything else when not.
    /// </summary>
    public void PayCallBack(string end)
    {
        Debug.Log("PayCallBack end=" + end + ", productName=" + m_productName);
        // The older button hub waits for the answer under its connecting popup.
        if (GameUI.objOverlay && GameUI.objOverlay.name == "popupConnecting")
        {
            GameUI.removeOverlay();
        }
        if (end == "Success")
        {
            PurchaseSuccess();
        }
        else
        {
            PurchaseFail();
        }
    }

    /// <summary>
    /// The native side confirms that the pending order for itemName was paid.
    /// </summary>
    public void CheckPurchaseSuccess(string itemName)
    {
        if (itemName == m_productName)
        {
            PurchaseSuccess();
        }
    }

    void PurchaseSuccess()
    {
        ProductInfo productInfo = GeTProduct(m_productName);
        callFun success = m_purchaseSuccess;
        bool showInfo = m_showInfo;
        ClearPurchase();
        // No order pending (already answered): nothing to grant.
        if (productInfo == null)
        {
            return;
        }

        foreach (InfoType infoType in productInfo.productTypes)
        {
            GetItem(infoType, showInfo);
        }
        if (!productInfo.consumable)
        {
            DataManager.SavePurchaseFlag(productInfo.productName);
        }
        switch (productInfo.productName)
        {
            case "toonshooters2gift1":
                GameUI.purchaseGift1 = true;
                break;
            case "toonshooters2gift2":
                GameUI.purchaseGift2 = true;
                break;
            case "toonshooters2gift3":
                GameUI.purchaseGift3 = true;
                break;
            case "toonshooters2gift4":
                GameUI.purchaseGift4 = true;
                break;
            case "toonshooters2upgradepack":
                GameUI.upgradePackBuyFlag = true;
                break;
        }
        GameUI.saveRecord();

        Evt<ProductInfo>.Dispatch(Utils.EVT_PURCHASE_UPDATE, productInfo);
        if (success != null)
        {
            success();
        }
    }

    void PurchaseFail()
    {
        callFun fail = m_purchaseFail;
        ClearPurchase();
        if (fail != null)
        {
            fail();
        }
        else
        {
            // An order placed without callbacks (the older button hub) shows the failure here; the
            // hub's overlay is its own again once the message is closed.
            GameObject hubOverlay = GameUI.objOverlay;
            PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, delegate { GameUI.objOverlay = hubOverlay; }, "确定");
        }
    }

    void ClearPurchase()
    {
        m_productName = string.Empty;
        m_purchaseSuccess = null;
        m_purchaseFail = null;
    }

    public void PurchaseRestore(string itemName)
    {
        AndroidInfo.instance.PurchaseRestore(itemName);
    }

    // Contents that DataManager grants, under its own item type.
    static readonly Dictionary<InfoType.ItemType, TypeManager.ItemType> dataItems = new Dictionary<InfoType.ItemType, TypeManager.ItemType>
    {
        { InfoType.ItemType.Item_coin, TypeManager.ItemType.Item_Coin },
        { InfoType.ItemType.Item_continue, TypeManager.ItemType.Item_Continue },
        { InfoType.ItemType.Item_respawn, TypeManager.ItemType.Item_respawn },
        { InfoType.ItemType.Item_energy, TypeManager.ItemType.Item_Energy },
        { InfoType.ItemType.Item_energyNoCost, TypeManager.ItemType.Item_energyNoCost },
        { InfoType.ItemType.Item_char, TypeManager.ItemType.Item_char },
        { InfoType.ItemType.Item_charTrial, TypeManager.ItemType.Item_charTrial },
    };

    /// <summary>
    /// Grants one content entry of a product (or of a redeemed code).
    /// </summary>
    public void GetItem(InfoType infoType, bool showInfo)
    {
        TypeManager.ItemType dataItem;
        if (dataItems.TryGetValue(infoType.itemType, out dataItem))
            DataManager.UpdateItems(dataItem, infoType.itemAmount, infoType.typeId, showInfo);
        switch (infoType.itemType)
        {
            case InfoType.ItemType.Item_heart:
                GameUI.myHeart += infoType.itemAmount;
                break;
            case InfoType.ItemType.Item_powup:
                GameUI.myPowUp += infoType.itemAmount;
                break;
            case InfoType.ItemType.Item_clear:
                GameUI.myClear += infoType.itemAmount;
                break;
            case InfoType.ItemType.Item_onekeyUpgrade:
                OneKeyUpgrade();
                break;
        }
        GameUI.saveRecord();
    }

    /// <summary>
    /// Raises the three stats of the hero saved by PopupPurchase_OneKeyUpgrade to the top level 5
    /// (the level MenuController_Char.AllcharMaxStatLevel counts as full).
    /// </summary>
    void OneKeyUpgrade()
    {
        int charId = PlayerPrefs.GetInt(Utils.DATA_ONEKEY_UPGRADE_CHARID, GameUI.myCharID);
        for (int i = 0; i < 3; i++)
        {
            if (GameUI.stat[charId, i] < 5)
            {
                DataManager.CharStasUpgrade(charId, i, 5 - GameUI.stat[charId, i]);
            }
        }
    }
    #endregion

    #region advert
    public void WatchAd(string adPoint, callFun success, callFun fail)
    {
        m_adSuccess = success;
        m_adFail = fail;

        AndroidInfo.instance.WatchAd(adPoint);
    }

    /// <summary>
    /// The native answer to WatchAd: "Success" when the ad was watched to the end.
    /// </summary>
    public void AdvertCallBack(string end)
    {
        Debug.Log("AdvertCallBack end=" + end);
        callFun success = m_adSuccess;
        callFun fail = m_adFail;
        m_adSuccess = null;
        m_adFail = null;
        if (end == "Success")
        {
            PopupAchievement.UpdateAchievement(TypeManager.AchievementType.Achieve_WatchAdvert, 1);
            PopupAchievement.UpdateDailyTask(TypeManager.AchievementType.Achieve_WatchAdvert, 1);
            if (success != null)
            {
                success();
            }
        }
        else if (fail != null)
        {
            fail();
        }
    }
    #endregion

    #region redeem
    public void RedeemCode(string code, callFunWithParam success, callFunWithParam fail)
    {
        if (string.IsNullOrEmpty(code))
        {
            fail(string.Empty);
            return;
        }
        m_redeemSuccess = success;
        m_redeemFail = fail;

        AndroidInfo.instance.RedeemCode(code);
    }

    /// <summary>
    /// The native answer to RedeemCode: the gift's index (1 and up) when the code is accepted,
    /// anything else when refused.
    /// </summary>
    public void RedeemCallback(string result)
    {
        Debug.Log("RedeemCallback result=" + result);
        callFunWithParam success = m_redeemSuccess;
        callFunWithParam fail = m_redeemFail;
        m_redeemSuccess = null;
        m_redeemFail = null;
        int index;
        if (int.TryParse(result, out index) && index > 0)
        {
            if (success != null)
            {
                success(result);
            }
        }
        else if (fail != null)
        {
            fail(result);
        }
    }
    #endregion
}
