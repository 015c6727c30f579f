/*
 * A multiplayer in-game energy purchase popup that counts down and leaves the game unless a
 * purchase starts. GameUI.energyFlag and energyPurchaseFlag are shared with the rest of the game
 * and gate the countdown. Show arms the flags, Invoke_OK pauses the countdown by marking a
 * purchase in progress, and the purchase callbacks clear both flags before acting.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopupPurchase_EnergyInGame : PopupPurchase_Energy
{

	public static float interval_closePurchaseEnergy = 10;

	public Text txt_timeCountdown;

    /// <summary>
    /// Typed as the base class although only this subclass assigns it.
    /// </summary>
    private static PopupPurchase_Energy _instance;

    public static PopupPurchase_Energy Instance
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


    float temp_closePurchaseEnergy;

	void Update()
	{
		// Any other state resets the timer, so each showing starts a full countdown; setting
		// energyPurchaseFlag in Invoke_OK stops it here.
		if (GameUI.isMulti && GameUI.energyFlag && !GameUI.energyPurchaseFlag)
		{
			temp_closePurchaseEnergy += Time.deltaTime;
			if(temp_closePurchaseEnergy >= interval_closePurchaseEnergy)
			{
				GameUI.energyFlag = false;
				GameUI.energyPurchaseFlag = false;

				temp_closePurchaseEnergy = 0;

				this.Hide();
				GameResult.LeaveGame();
			}
			else
			{
				// Shows whole seconds left, truncated: at 3.4 s elapsed of 10 it shows 6.
				txt_timeCountdown.text = string.Format("{0}秒后自动关闭", (int)(interval_closePurchaseEnergy - temp_closePurchaseEnergy));
			}
		}
		else
		{
			temp_closePurchaseEnergy = 0;
		}
	}

	/// <summary>
	/// 打开界面
	/// </summary>
	public override void Show(){
		base.Show ();

		GameUI.energyFlag = true;
		GameUI.energyPurchaseFlag = false;

		temp_closePurchaseEnergy = 0;

		// Closes the continue popup so the two are never open together.
		if (PopupPurchase_ContinueInGame.Instance.showFlag)
		{
			PopupPurchase_ContinueInGame.Instance.Hide();
		}
    }

	public override void Hide()
	{
		base.Hide ();

		
	}

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");
		GameUI.energyPurchaseFlag = true;
		// m_productInfo is inherited from the base class.
		PurchaseManager.Instance.Purchase(m_productInfo.productName, false, new callFun(PurchaseSuccess), new callFun(PurchaseFail));

		this.Hide ();
    }

	public void Invoke_No()
	{
		Common.PlayForcedSound("click");

		this.Hide ();

		GameUI.energyFlag = false;
		GameResult.LeaveGame();
	}
    private void PurchaseSuccess()
    {
		GameUI.energyPurchaseFlag = false;
		GameUI.energyFlag = false;

		if (DataManager.EnergyCost())
			DataManager.UpdateEnergy(-1);

		Debug.Log("cur energy = "+GameUI.myEnergy);

		// In stage-clear the purchase is reported before returning to ready; mid-game the state
		// changes to game over before reporting.
		if (GameUI.state == GameUI.ST_STAGECLEAR)
        {
            Common.GetInstance().sendPurchaseEnergy();
            GameUI.setState(GameUI.ST_READY);
            GameUI.Ins.SetShowLoading(false);

            Debug.Log("且场景时没体力");
        }
        else if (GameUI.state == GameUI.ST_GAME)
        {
            GameUI.setState(GameUI.ST_GAMEOVER);
            Common.GetInstance().sendPurchaseEnergy();
        }
	}

    private void PurchaseFail()
    {
		GameUI.energyPurchaseFlag = false;
		GameUI.energyFlag = false;
		GameUI.blockButtonCount = 60;
		this.Hide ();
		GameResult.LeaveGame();
	}
}
