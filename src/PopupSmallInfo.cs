using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// An info popup with a description and an optional one-shot confirm callback. showFlag mirrors
/// visibility.
/// </summary>
public class PopupSmallInfo : Popup
{
   public Text txtDesc;

    private callFun m_clickYes;
    public bool showFlag = false;

    private static PopupSmallInfo _instance;

    public static PopupSmallInfo Instance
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


    public void Show(string desc, callFun clickYes = null)
    {
        m_clickYes = clickYes;

        // Show runs before the text is set, so the popup is already open when txtDesc changes.
        Show();
        txtDesc.text = desc;
    }

    public override void Show()
    {
        base.Show();
        showFlag = true;
    }

    public override void Hide()
    {
        base.Hide();
        showFlag = false;

    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");

        Hide();

        // Cleared after running so the callback fires only once per Show.
        if (m_clickYes != null)
        {
            m_clickYes();
            m_clickYes = null;
        }
    }

}
