/*
 * Offers the energy product for purchase, or sends the player to PopupQQ when GameUI hides
 * purchases. Show looks up the product and fills in the description and price text. Invoke_OK
 * starts the purchase with the stored product and closes the popup, and the success and failure
 * callbacks report the result through PopupInfo. Instance is assigned in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPurchase_Energy : Popup
{
    public Text txtPurchaseDesc;
    public Text txtBtnYes;
    protected ProductInfo m_productInfo;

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

    public override void Show()
    {
        // When purchases are hidden, the base popup is never shown. The in-game subclass sets the
        // energy flags and passes PopupQQ a callback that clears energyFlag and leaves the game.
        if (GameUI.Ins.hidePurchase)
        {
            if (this is PopupPurchase_EnergyInGame)
            {
                GameUI.energyFlag = true;
                GameUI.energyPurchaseFlag = false;
                PopupQQ.Instance.Show(()=> {
                    GameUI.energyFlag = false;
                    GameResult.LeaveGame();
                } );
            }
            else
            {
                Debug.Log("~~~~~~~~PopupQQ~~~~~~~~~~PopupPurchase_Energy");
                PopupQQ.Instance.Show(null);
            }
            return;
        }

        EventCollection.EventSend_Count(46);

        base.Show();

        // m_productInfo is only set here, so Invoke_OK relies on Show having got past the
        // hidePurchase check.
        m_productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2energy");

        this.txtPurchaseDesc.text = m_productInfo.stringDesc;
        this.txtBtnYes.text = string.Format(Utils.GetStringFromLanguage("Format_price_purchase"),m_productInfo.price.ToString());
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");

        PurchaseManager.Instance.Purchase(m_productInfo.productName, false, PurchaseSuccess, PurchaseFail);
        this.Hide();
    }

    public void Invoke_No()
    {
        Common.PlayForcedSound("click");

        this.Hide();
    }

    private void PurchaseSuccess()
    {
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("SUCCESS"),
            Utils.GetStringFromLanguage("Thank you for your purchase."));

    }

    private void PurchaseFail()
    {
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"),
            Utils.GetStringFromLanguage("Something went wrong."));

    }
}
