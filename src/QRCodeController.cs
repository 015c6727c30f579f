using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A QR code overlay that opens at start on TV devices. Closing it shows the menu and returns to
/// the title state.
/// </summary>
public class QRCodeController : MonoBehaviour
{

    public GameObject popupRoot;

    public Selectable closeBtn;

    public bool ShowQRCode;
    

    private static QRCodeController _instance;

    public static QRCodeController Instance
    {
        get
        {
            return _instance;
        }
    }


    void Start()
    {
        ShowQRCode = false;
        _instance = this;
        if(AndroidInfo.instance.TVFlag)
        {
            Show();
        }
    }

    public void Show()
    {
        ShowQRCode = true;
        popupRoot.SetActive(true);

        // Moves controller focus to the close button so it can be dismissed.
        GameUI.selectedButton = closeBtn;
        GameUI.focusSelectedButton();
    }
    public void Hide()
    {
        popupRoot.SetActive(false);

        ShowQRCode = false;
        GameUI.GetInstance().menuLoad.SetToShow(true, false);
        GameUI.setState(GameUI.ST_TITLE);
    }
}
