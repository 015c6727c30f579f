using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A redeem-code popup. It sends the typed code to PurchaseManager and turns the numeric reply into
/// items granted through GetItem, or shows a failure popup.
/// </summary>
public class PopupRedeem : Popup
{
    public InputField inputField;

    /// <summary>
    /// Positions 1 to 18 map reply indexes to product names; index N uses entry N-1.
    /// </summary>
    string[] redeemCode = new string[]{"toonshooters2coinpack1","toonshooters2coinpack2","toonshooters2coinpack3","toonshooters2coinpack4","toonshooters2coinpack5","toonshooters2coinpack6",
                                        "toonshooters2continue2","toonshooters2continue1","toonshooters2respawn2","toonshooters2respawn1","toonshooters2energy", "toonshooters2upgradepack",
                                        "toonshooters2gift1","toonshooters2gift2","toonshooters2gift3","toonshooters2onekeyupgrade","toonshooters2continue3","toonshooters2gift4"
    };

    private static PopupRedeem _instance;

    public static PopupRedeem Instance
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
        base.Show();

        inputField.text = string.Empty;
    }

    public void Hide()
    {
        base.Hide();


    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");

        string code = inputField.text;
        // Cleared before sending so a retry starts from an empty field.
        inputField.text = string.Empty;
        PurchaseManager.Instance.RedeemCode(code, new callFunWithParam(RedeemSuccess), new callFunWithParam(RedeemFail));
    }

    public void Invoke_No()
    {
        Common.PlayForcedSound("click");

        this.Hide();
    }

    public void Invoke_FocusInput()
    {
        GameUI.selectedButton = inputField.GetComponent<Selectable>();
        GameUI.selectedButton.Select();

        inputField.ActivateInputField();

        // Blocks the shared button focus so controller navigation does not pull focus off the
        // field while typing; Invoke_CompleteInput releases it.
        GameUI.isBlockFocusButton = true;

    }

    public void Invoke_CompleteInput()
    {
        GameUI.isBlockFocusButton = false;

        GameUI.selectedButton = defaultSelBtn;
        GameUI.focusSelectedButton();
    }

    private void RedeemSuccess(string ret)
    {
        this.Hide();

        try
        {
            // A non-numeric reply throws and lands in the catch, which reports failure.
            int index = int.Parse(ret);
            if (index <= 0)
            {
                this.RedeemFail(string.Empty);
                return;
            }

            ProductInfo productInfo = null;
            // Index 16 would select the one-key upgrade entry but is routed to the 61500-coin
            // grant below.
            if (index <= redeemCode.Length && index != 16)
            {
                productInfo = PurchaseManager.Instance.GeTProduct(redeemCode[index - 1]);
            }
            else if (index == 16)
            {
                productInfo = new ProductInfo();
                InfoType infoType = new InfoType();
                infoType.itemType = InfoType.ItemType.Item_coin;
                infoType.typeId = 0;
                infoType.itemAmount = 61500;
                productInfo.productTypes.Add(infoType);
            }
            else if (index >= 19 && index <= 25)
            {
                productInfo = new ProductInfo();
                InfoType infoType = new InfoType();
                infoType.itemType = InfoType.ItemType.Item_charTrial;
                infoType.typeId = index - 18;
                infoType.itemAmount = 1;
                productInfo.productTypes.Add(infoType);
            }
            else if (index >= 26 && index <= 32)
            {
                productInfo = new ProductInfo();
                InfoType infoType = new InfoType();
                infoType.itemType = InfoType.ItemType.Item_charTrial;
                infoType.typeId = index - 25;
                infoType.itemAmount = 3;
                productInfo.productTypes.Add(infoType);
            }
            else if (index == 33)
            {
                productInfo = new ProductInfo();
                InfoType infoType = new InfoType();
                infoType.itemType = InfoType.ItemType.Item_energyNoCost;
                infoType.typeId = -1;
                infoType.itemAmount = 1;
                productInfo.productTypes.Add(infoType);
            }

            // Any index above 33 leaves productInfo null, so this throws and the catch reports
            // failure.
            foreach (InfoType infoType in productInfo.productTypes)
            {
                PurchaseManager.Instance.GetItem(infoType, true);
            }
        }
        catch
        {
            RedeemFail(string.Empty);
        }
    }

    private void RedeemFail(string ret)
    {
        this.Hide();
        PopupInfo.Instance.Show(Utils.GetStringFromLanguage("WHOOPS!"), Utils.GetStringFromLanguage("Desc_fail_redeem"), string.Empty, 1f, null, "确定", true);
    }

}
