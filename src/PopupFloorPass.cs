/*
 * Holds a four-character floor lock code in GameUI.lockFloorPass and runs a one-shot callback when
 * the player confirms. Show(callFun) resets both the field and the code to "0000".
 * Invoke_InputChange keeps the stored code and the field in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupFloorPass : Popup
{

    public InputField inputField;

    private static PopupFloorPass _instance;
    public static PopupFloorPass Instance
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

    public void Show(callFun clickYes)
    {
        Show();
        // Show runs first, then the callback and code are reset, so each opening starts from
        // "0000"; so does the stored code, so a host who accepts the shown code locks with it.
        m_clickYes = clickYes;
        inputField.text = "0000";
        m_passStr = "0000";
        GameUI.lockFloorPass = m_passStr;
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    private callFun m_clickYes;
    private string m_passStr;

    /// <summary>
    /// m_passStr is set only by Show(callFun) and Invoke_InputChange, so call this after one of
    /// them.
    /// </summary>
    public bool CheckPass(string pass)
    {
        return m_passStr.Equals(pass);
    }

    public void Invoke_InputChange()
    {
        m_passStr = inputField.text;
        // Input such as "1234" becomes the stored code; "12" or empty input reverts the field to
        // the previous code.
        if (!string.IsNullOrEmpty(m_passStr) && m_passStr.Length == 4)
        {
            GameUI.lockFloorPass = m_passStr;
        }
        else
        {
            inputField.text = GameUI.lockFloorPass;
            m_passStr = GameUI.lockFloorPass;
        }
        GameUI.selectedButton = defaultSelBtn;
        GameUI.focusSelectedButton();
    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");
        // The popup hides before the callback runs, and the callback is cleared after it runs, so
        // a second OK runs nothing.
        Hide();
        if (m_clickYes != null)
        {
            m_clickYes();
            m_clickYes = null;
        }
    }

    public void Invoke_No()
    {
        Common.PlayForcedSound("click");
        Hide();
    }
}
