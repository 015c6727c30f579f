/*
 * Continue prompt after death. Yes buys a paid product. No spends a heart when myContinue is above
 * 0, or else a coin price that rises with the death count, and respawns at once by triggering the
 * player's own respawn pickup. Yes sends a revive before the purchase and then waits, with
 * m_purchasing blocking repeat clicks. On success it removes the pickup: the master client
 * respawns itself and spends a continue, and others notify the master. On failure the master
 * leaves the game and others send a negative revive. When purchases are hidden, PopupQQ opens with
 * clickNo instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupPurchase_ContinueInGame : Popup
{
	public Button btnNo;

	public Image imgCostIcon;

	public Text txtBtnNo;

	public Text txtBtnYes;

	public Text txtPurchaseDesc;

	protected ProductInfo m_productInfo;

	/// <summary>
	/// Set while a purchase is pending. Both buttons ignore clicks until a purchase callback clears
	/// it.
	/// </summary>
	private bool m_purchasing;

	private callFun m_clickNo;

	private callFun m_clickYes;

	private callFun m_purchaseSuccess;

	private callFun m_purchaseFail;

	/// <summary>
	/// Coin price set by Show's coin branch and charged by Invoke_No.
	/// </summary>
	private int m_curContinueCoins;

	private static PopupPurchase_ContinueInGame _instance;

	public bool showFlag;

	public static PopupPurchase_ContinueInGame Instance
	{
		get
		{
			return PopupPurchase_ContinueInGame._instance;
		}
	}

	private void Start()
	{
		PopupPurchase_ContinueInGame._instance = this;
	}

	public void Show(callFun clickYes = null, callFun clickNo = null, callFun purchaseSuccess = null, callFun purchaseFail = null)
	{
		if (GameUI.Ins.hidePurchase)
		{
			PopupQQ.Instance.Show(clickNo);
			return;
		}
		base.Show();
		this.showFlag = true;
		this.m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2continue3");
		this.txtPurchaseDesc.text = this.m_productInfo.stringDesc;
		this.txtBtnYes.text = string.Format(Utils.GetStringFromLanguage("Format_price_purchase"), this.m_productInfo.price.ToString());
		if (GameUI.myContinue > 0)
		{
			this.imgCostIcon.gameObject.SetActive(true);
			this.imgCostIcon.sprite = Resources.Load<Sprite>("uiheart");
			this.txtBtnNo.text = "-1";
			this.btnNo.interactable = true;
		}
		else
		{
			// The price grows with deaths and is clamped to the table. A death count of 0 or 1
			// uses index 0; with a 3-entry table, a death count of 5 uses index 2.
			int priceIndex = GameUI.deathCount - 1;
			priceIndex = Mathf.Max(0, priceIndex);
			priceIndex = Mathf.Min(priceIndex, Utils.CONTINUE_COINS.Length - 1);
			this.m_curContinueCoins = Utils.CONTINUE_COINS[priceIndex];
			this.imgCostIcon.gameObject.SetActive(true);
			this.imgCostIcon.sprite = Resources.Load<Sprite>("coin");
			this.txtBtnNo.text = "-" + this.m_curContinueCoins;
			// No stays disabled when the player cannot pay the coin price.
			if (GameUI.myCoin >= this.m_curContinueCoins)
			{
				this.btnNo.interactable = true;
			}
			else
			{
				this.btnNo.interactable = false;
			}
		}
	}

	public override void Hide()
	{
		base.Hide();
		this.showFlag = false;
	}

	public void Invoke_OK()
	{
		Common.PlayForcedSound("click");
		if (this.m_purchasing)
		{
			return;
		}
		// The revive and free-player messages go out before the purchase result. On failure,
		// non-master clients send a revive of false.
		Common.GetInstance().sendRevive(Player.GetMyPlayer(), true);
		Common.GetInstance().sendGetFreePlayer();
		this.m_purchasing = true;
		PurchaseManager.Instance.Purchase(this.m_productInfo.productName, false, new callFun(this.PurchaseContinueSuccess), new callFun(this.PurchaseContinueFail));
	}

	public void Invoke_No()
	{
		Common.PlayForcedSound("click");
		if (this.m_purchasing)
		{
			return;
		}
		// A heart is used before coins, the same order Show uses for the No label.
		if (GameUI.myContinue > 0)
		{
			DataManager.UpdateContinues(-1);
			Time.timeScale = 1f;
			GameUI.msgBoxStatus = "continue";
			// The player's own respawn token is used, not the bot's or a teammate's.
			Pickup pickup = Common.respawnOf(Common.getMyPlayerID());
			if (pickup != null)
			{
				BoxCollider playerBox = Player.GetMyPlayer().transform.GetComponentInChildren<BoxCollider>(true);
				// Passing the player's collider into the pickup's trigger makes it act as if the
				// player touched it, which performs the respawn.
				pickup.OnTriggerEnter(playerBox.GetComponent<Collider>());
			}
			GameUI.removeOverlay();
		}
		else if (GameUI.myCoin >= this.m_curContinueCoins)
		{
			DataManager.UpdateCoins(-this.m_curContinueCoins);
			Time.timeScale = 1f;
			GameUI.msgBoxStatus = "continue";
			Pickup pickup = Common.respawnOf(Common.getMyPlayerID());
			if (pickup != null)
			{
				BoxCollider playerBox = Player.GetMyPlayer().transform.GetComponentInChildren<BoxCollider>(true);
				pickup.OnTriggerEnter(playerBox.GetComponent<Collider>());
			}
			GameUI.removeOverlay();
		}
	}

	public void Invoke_close()
	{
		Common.PlayForcedSound("click");
		this.Hide();
	}

	private void PurchaseContinueFail()
	{
		this.m_purchasing = false;
		GameUI.reviveFlag = false;
		// A failed purchase makes the master client leave the game.
		if (PhotonNetwork.player.isMasterClient)
		{
			GameUI.blockButtonCount = 60;
			GameResult.LeaveGame();
		}
		else
		{
			Common.GetInstance().sendRevive(Player.GetMyPlayer(), false);
		}
		this.Hide();
	}

	private void PurchaseContinueSuccess()
	{
		this.m_purchasing = false;
		GameUI.reviveFlag = false;
		Evt<string>.Dispatch("EVT_GAME_INFO_UPDATE", string.Empty);
		List<string> list = new List<string>();
		Pickup pickup = null;
		// The player's own respawn token is the one taken.
		foreach (DictionaryEntry dictionaryEntry in MapManager.objectMap)
		{
			// Keys containing "respawn" are scanned, and the last one that targets this player is
			// kept.
			if (dictionaryEntry.Key.ToString().Contains("respawn") && ((Pickup)dictionaryEntry.Value).targetID == Common.getMyPlayerID())
			{
				pickup = (Pickup)MapManager.objectMap[dictionaryEntry.Key.ToString()];
			}
		}
		if (pickup != null && pickup.targetID == Common.getMyPlayerID())
		{
			// The revive flag is cleared before the pickup is set to be removed.
			pickup.respawn_ReviveFlag = false;
			pickup.setState(Pickup.ST_REMOVE);
		}
		// Only the master client sends the respawn and spends a continue; other clients report
		// success to the master.
		if (PhotonNetwork.player.isMasterClient)
		{
			Common.GetInstance().sendRespawn(Common.getMyPlayerID());
			DataManager.UpdateContinues(-1);
		}
		else
		{
			Common.GetInstance().sendPurchaseReviveSuccessToMasterClient();
		}
		this.Hide();
	}
}
