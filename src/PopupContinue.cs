/*
 * Offers the player a way to keep playing: spend a saved continue, pay a coin price that rises
 * with the death count, buy a coin pack when short of coins, watch an ad, or decline. Each branch
 * that goes on restores Time.timeScale to 1, writes a status string into GameUI.msgBoxStatus and
 * hides the popup. Show registers UpdateContinueUI on "EVT_CONTINUE_UPDATE" and Hide unregisters
 * it, so the label refreshes only while the popup is open. UpdateContinueUI stores the coin price
 * in m_curContinueCoins, and Invoke_continue charges that same stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupContinue : Popup
{
    public GameObject btnAdvert;
    public Text txt_continue;    //继续按钮 文字

    private int m_curContinueCoins = 0;

    /// <summary>
    /// Assigned in Start, so Instance is null until this component's Start has run.
    /// </summary>
    private static PopupContinue _instance;
    public static PopupContinue Instance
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
    /// 重新初始化 UI
    /// </summary>
    public void ReInit()
    {
        // Calls base.Show, not the override, so no event handler is registered and the AndroidInfo
        // call is skipped; only the UI is refreshed.
        base.Show();
        Init();
    }

    void Init()
    {
        btnAdvert.SetActive(DataManager.adsFlag);
        UpdateContinueUI();
    }

    void UpdateContinueUI()
    {
        if (GameUI.myContinue > 0)
        {
            txt_continue.text = Utils.GetStringFromLanguage("CONTINUE") + " x " + GameUI.myContinue;
        }
        else
        {
            // The price index is deathCount - 1, clamped to the table's range; with three prices,
            // deathCount 0 gives index 0 and deathCount 5 gives index 2, the last price.
            int index = GameUI.deathCount - 1;
            index = Mathf.Max(0, index);
            index = Mathf.Min(index, Utils.CONTINUE_COINS.Length - 1);
            m_curContinueCoins = Utils.CONTINUE_COINS[index];
            txt_continue.text = string.Format(Utils.GetStringFromLanguage("Format_continueWithCoin"), m_curContinueCoins);
        }
    }

    public override void Show()
    {
        // Registered before the popup opens, so a continue update that arrives while it is shown
        // relabels the button.
        EvtBase<EvtDelegate>.Register("EVT_CONTINUE_UPDATE", UpdateContinueUI);
        base.Show();
        Init();
        AndroidInfo.instance.ShowChaping();
    }

    public override void Hide()
    {
        EvtBase<EvtDelegate>.Unregister("EVT_CONTINUE_UPDATE", UpdateContinueUI);
        base.Hide();
    }

    //继续
    public void Invoke_continue()
    {
        if (GameUI.myContinue > 0)
        {
            Common.PlayForcedSound("click");
            Time.timeScale = 1;
            GameUI.msgBoxStatus = "continue";
            DataManager.UpdateContinues(-1);
            Hide();
        }
        else
        {
            // Only the coin path runs here, because m_curContinueCoins is refreshed just when no
            // saved continues remain.
            if (GameUI.myCoin >= m_curContinueCoins)
            {
                Time.timeScale = 1;
                GameUI.msgBoxStatus = "continue";
                DataManager.UpdateCoins(-m_curContinueCoins);
                Hide();
            }
            else
            {
                Common.PlayForcedSound("noammo");
                // The status stays "continueWhoops" unless the purchase callback below replaces it
                // with "continue".
                GameUI.msgBoxStatus = "continueWhoops";
                ProductInfo productInfo = PurchaseManager.Instance.GeTProduct("toonshooters2coinpack1");
                // The coin count shown in the confirm text is read from the product's first type
                // entry.
                int coins = productInfo.productTypes[0].itemAmount;
                float price = productInfo.price;
                PopupConfirm.Instance.Show("补充金币", "金币不足\n是否继续购买金币*" + coins, "coin", 1, delegate ()
                {
                    PurchaseManager.Instance.Purchase("toonshooters2coinpack1", true, delegate ()
                        {
                            Time.timeScale = 1;
                            GameUI.msgBoxStatus = "continue";
                            // m_curContinueCoins is read when the purchase finishes, so the coins
                            // are deducted after the pack is bought.
                            DataManager.UpdateCoins(-m_curContinueCoins);
                            Hide();
                        }, PurchaseContinueFail);
                }, null, string.Format(Utils.GetStringFromLanguage("Format_price_purchase"), price), "否", true);
            }
        }
    }

    /// <summary>
    /// cancel/failed to purchase continue/revive
    /// </summary>
    public void PurchaseContinueFail()
    {
        // Only a message is shown; the popup stays open and msgBoxStatus is left unchanged.
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Something went wrong."), string.Empty, 1, null, "确定", true);
    }

    /// <summary>
    /// success to purchase continue/revive
    /// </summary>
    public void PurchaseContinueSuccess()
    {
        // Spends a saved continue, the same way as the first branch of Invoke_continue.
        Time.timeScale = 1;
        GameUI.msgBoxStatus = "continue";
        DataManager.UpdateContinues(-1);
        Hide();
    }

    /// <summary>
    /// 放弃继续
    /// </summary>
    public void Invoke_DontContinue()
    {
        Common.PlayForcedSound("click");
        Time.timeScale = 1;
        GameUI.msgBoxStatus = "dontContinue";
        Hide();
    }

    public void Invoke_watchAd()
    {
        Common.PlayForcedSound("click");
        EventCollection.EventSend_Count_Advert(58);
        // On success the popup hides and timeScale is restored; the continue is granted by raising
        // continueCount instead of spending coins or a saved continue.
        PurchaseManager.Instance.WatchAd("0", WatchAdSuccess, WatchAdFail);
    }

    void WatchAdSuccess()
    {
        GameUI.continueCount += 1;
        GameUI.msgBoxStatus = "continue";
        Time.timeScale = 1;
        Hide();
    }

    /// <summary>
    /// An empty handler leaves the popup open and the game time scale untouched.
    /// </summary>
    void WatchAdFail()
    {
    }
}
