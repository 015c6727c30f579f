/*
 * Shows a one-button message popup with header text, body text, an optional header sprite loaded
 * from Resources, and a callback that runs when the button is pressed. The static Instance is
 * assigned in Start, so callers can only use it after this object has started. Hiding the popup
 * dispatches an event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : Popup
{
    public Image img_header;
    public Text txt_header;
    public Text txt_content;
    public Text txt_btnYes;

    private callFun m_clickYes;

    private static PopupInfo _instance;
    public static PopupInfo Instance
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

    public void Show(string headstr, string contentstr, string headimgName = "", float headimgScale = 1.0f, callFun clickYes = null, string yesStr = "确定", bool closeByBack = true)
    {
        // The callback is replaced on every Show, so reopening the popup before it is confirmed
        // discards the earlier callback.
        m_clickYes = clickYes;
        closeByBackFlag = closeByBack;

        Show();

        this.txt_header.text = headstr;
        this.txt_content.text = contentstr;
        this.txt_btnYes.text = yesStr;

        if (!string.IsNullOrEmpty(headimgName))
        {
            img_header.gameObject.SetActive(true);
            img_header.sprite = Resources.Load<Sprite>(headimgName);
        }
        else
        {
            img_header.gameObject.SetActive(false);
        }

        // The scale is applied even when the header image is hidden.
        img_header.transform.localScale = Vector3.one * headimgScale;
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        Evt.Dispatch("EVT_POPUP_INFO_HIDE");
    }

    public void Invoke_OK()
    {
        Common.PlayForcedSound("click");
        // Hide, and its hide event, happen before the stored callback runs.
        this.Hide();

        if (m_clickYes != null)
        {
            m_clickYes();
            m_clickYes = null;
        }
    }
}
