/*
 * Runs the store screen: it shows one purchase page and lists the products for sale on it. Start
 * opens the page whose number is stored in GameUI.storePage, and the page buttons call Show
 * through Invoke_storePage. Show activates the matching page under pageRoot and rebuilds only that
 * page's list from PurchaseManager.curproducts, filtered by purchase type. It then highlights the
 * tab and binds the upgrade-package button. Back returns to UICanvases.shopBackUI, and in
 * multiplayer it may disconnect from Photon first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuController_Store : MenuAbstract
{
	public GameObject giftPref;
	public GameObject itemPref;
	public GameObject coinPref;
	public Transform pageRoot;
	public Transform pageGiftParent;
	public Transform pageItemParent;
	public Transform pagCoinParent;
	public Sprite defaultPageBtn;
	public Sprite selPageBtn;
	public Image imgBtnPageGifts;
	public Image imgBtnPageItems;
	public Image imgBtnPageCoins;
	public PurchaseItem btnUpgradePackage;
	public GameObject objBtnRestore;

	public TypeManager.PurchaseType purchaseType;

	private static MenuController_Store _instance;
	/// <summary>
	/// Falls back to the component on GameUI.objUI when Awake has not yet set the instance; it logs
	/// and can still return null if that object has no store component.
	/// </summary>
	public static MenuController_Store Instance
	{
		get
		{
			if ( _instance == null )
			{
				Debug.Log("MenuController_Store._instance未初始化--GameUI.objUI.name=" + GameUI.objUI.name);
				_instance = GameUI.objUI.GetComponent<MenuController_Store>();
			}
				
			if ( _instance == null )
			{
				Debug.Log("还未生成store界面--");
			}
				
			return _instance;
		}		
	}
	
	public override void Awake()
	{
		base.Awake();

		// Setting the instance here lets later Instance lookups skip the GetComponent fallback.
		_instance = this;
	}

	public override void Start()
	{
		base.Start();

		// The stored int is cast straight to the enum, so it must match a PurchaseType value and
		// also the name of a child under pageRoot.
		Show((TypeManager.PurchaseType)GameUI.storePage);

		objBtnRestore.SetActive(false);
	}

	public void Show(TypeManager.PurchaseType purchaseType)
	{
		InitTopBar();

		this.purchaseType = purchaseType;

		// The child is found by the enum's integer as a string, so storePage 3 activates the child
		// named "3".
		pageRoot.SetOneChildActive( ((int)purchaseType).ToString(), true);
		// Only the selected page is rebuilt. Any other type rebuilds nothing but still updates the
		// tab sprites and the upgrade button.
		switch ( purchaseType )
		{
		case TypeManager.PurchaseType.Purchase_Gift:
			UpdatePageGift();
			break;
		case TypeManager.PurchaseType.Purchase_Item:
			UpdatePageItem();
			break;
		case TypeManager.PurchaseType.Purchase_Coin:
			UpdatePageCoin();
			break;
		}
		UpdatePageBtnStatus();

		// If several upgrade-pack products exist, each Init overwrites the last, so the final
		// match wins. If none exist, the button keeps whatever it showed before.
		foreach (var productInfo in PurchaseManager.curproducts)
		{
			if (productInfo.purchaseType == TypeManager.PurchaseType.Purchase_UpgradePack)
			{
				btnUpgradePackage.Init(productInfo);
			}
		}
	}

	public override void InitTopBar()
	{		
		if (showTopBar)
		{
			TopBarController.Instance.Show();
		}
		else
		{
			TopBarController.Instance.Hide();
		}
	}

	/// <summary>
	/// At most one tab gets selPageBtn. A type outside these three leaves all tabs on
	/// defaultPageBtn.
	/// </summary>
	void UpdatePageBtnStatus()
	{
		imgBtnPageGifts.sprite = purchaseType == TypeManager.PurchaseType.Purchase_Gift ? selPageBtn : defaultPageBtn;
		imgBtnPageItems.sprite = purchaseType == TypeManager.PurchaseType.Purchase_Item ? selPageBtn : defaultPageBtn;
		imgBtnPageCoins.sprite = purchaseType == TypeManager.PurchaseType.Purchase_Coin ? selPageBtn : defaultPageBtn;
	}

	void UpdatePageGift()
	{
		// Clearing first keeps repeated Show calls from stacking duplicate entries.
		pageGiftParent.DeleteAllChild();
		
		List<ProductInfo> curproducts = new List<ProductInfo>();
		// Products are filtered in the order PurchaseManager.curproducts holds them, and that
		// order becomes the display order.
		foreach (var productInfo in PurchaseManager.curproducts)
		{
			if (productInfo.purchaseType == TypeManager.PurchaseType.Purchase_Gift)
			{
				curproducts.Add(productInfo);
			}
		}
		
		foreach (var productInfo in curproducts)
		{
			GameObject ob = GameObject.Instantiate(giftPref, pageGiftParent) as GameObject;
			// Forces a unit local scale on each entry whatever scale the prefab was saved with.
			ob.transform.localScale = Vector3.one;			
			PurchaseItem purchaseItem = ob.GetComponent<PurchaseItem>();
			purchaseItem.Init(productInfo);
		}
	}
	
	void UpdatePageItem()
	{
		// Same rebuild pattern as the gift page, using the item prefab and parent.
		pageItemParent.DeleteAllChild();
		
		List<ProductInfo> curproducts = new List<ProductInfo>();
		foreach (var productInfo in PurchaseManager.curproducts)
		{
			if (productInfo.purchaseType == TypeManager.PurchaseType.Purchase_Item)
			{
				curproducts.Add(productInfo);
			}
		}
		
		foreach (var productInfo in curproducts)
		{
			GameObject ob = GameObject.Instantiate(itemPref, pageItemParent) as GameObject;
			ob.transform.localScale = Vector3.one;
			PurchaseItem purchaseItem = ob.GetComponent<PurchaseItem>();
			purchaseItem.Init(productInfo);
		}
	}
	
	void UpdatePageCoin()
	{
		// Same rebuild pattern, using the coin prefab and parent.
		pagCoinParent.DeleteAllChild();
		
		List<ProductInfo> curproducts = new List<ProductInfo>();
		foreach (var productInfo in PurchaseManager.curproducts)
		{
			if (productInfo.purchaseType == TypeManager.PurchaseType.Purchase_Coin)
			{
				curproducts.Add(productInfo);
			}
		}
		
		foreach (var productInfo in curproducts)
		{
			GameObject ob = GameObject.Instantiate(coinPref, pagCoinParent) as GameObject;
			ob.transform.localScale = Vector3.one;
			PurchaseItem purchaseItem = ob.GetComponent<PurchaseItem>();
			purchaseItem.Init(productInfo);
		}
	}

	#region BUTTON EVENTS
	public void Invoke_Restore()
	{
		Common.PlayForcedSound("click");
		PurchaseManager.Instance.PurchaseRestore(string.Empty);
	}

	public void Invoke_BuyUpgradePack()
	{
		Common.PlayForcedSound("click");
		// Success and failure only show a popup; neither callback refreshes the page lists.
		PurchaseManager.Instance.Purchase("toonshooters2upgradepack", true, PurchaseSuccess, PurchaseFail);
	}

	void PurchaseSuccess()
	{
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("SUCCESS"), Utils.GetStringFromLanguage("Thank you for your purchase."), string.Empty, 1f, null, "确定");
	}

	void PurchaseFail()
	{
		PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1f, null, "确定");
	}

	public void Invoke_back()
	{
		Common.PlayForcedSound("click");
		// The disconnect happens only when both conditions hold: the session is multiplayer and
		// the back target is the leave-multiplayer state.
		if(GameUI.isMulti && UICanvases.shopBackUI == GameUI.ST_LEAVEGAMEMULTI)
		{
			PhotonMenu.getInstance().Disconnect();
		}
		GameUI.setState(UICanvases.shopBackUI);
	}

	/// <summary>
	/// The page index comes from the button's int argument and takes the same path as Start.
	/// </summary>
	public void Invoke_storePage(int page)
	{
		Common.PlayForcedSound("click");
		Show((TypeManager.PurchaseType)page);
	}
	#endregion 
}
