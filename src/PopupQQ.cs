using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A popup that runs an optional callback once when confirmed.
/// </summary>
public class PopupQQ : Popup
{
    private callFun m_clickYes;
    private static PopupQQ _instance;

    public static PopupQQ Instance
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


    public void Show(callFun clickYes = null)
    {
        m_clickYes = clickYes;

        base.Show();


    }

    public override void Hide()
    {
        base.Hide();


    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");

        this.Hide();

        // Cleared after running so a later confirm without a new Show does nothing.
        if (m_clickYes != null)
        {
            m_clickYes();
            m_clickYes = null;
        }
    }
    public void Invoke_CopyQQ()
    {
		// Copies a fixed string to the clipboard through AndroidInfo.
		AndroidInfo.instance.CopyTextToClipboard("100000000");

    }

}
