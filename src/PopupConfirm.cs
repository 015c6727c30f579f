/*
 * Shows a confirmation dialog with four Show overloads, each switching on one style child under
 * styleRoot and filling its texts. Each overload also sets the yes and no labels and can load a
 * header sprite. style1 carries text only, style2 text and cost, style3 cost only, and style4
 * text, cost and a previous cost. The callbacks passed in are stored, and the button handlers run
 * them after the dialog hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirm : Popup
{
    /// <summary>
    /// Each Show overload overwrites both callbacks, while a button clears only its own before
    /// running it.
    /// </summary>
    callFun m_clickNo;
    callFun m_clickYes;
    public Transform styleRoot;
    public Image img_header;
    public Text txt_header, txt_btnYes, txt_btnNo;

    private static PopupConfirm _instance;
    public static PopupConfirm Instance { get { return _instance; } }

    //----------------------------------------------------
    void Start()
    {
        // Instance is null until this object's Start has run.
        _instance = this;
    }

    public void Show(string headstr, string contentstr, string headimgName = "", float headimgScale = 1, callFun clickYes = null, callFun clickNo = null, string txtBtnYes = "是", string txtBtnNo = "否", bool closeByBack = true)
    {
        this.Show();
        m_clickNo = clickNo;
        m_clickYes = clickYes;
        // Only this overload takes closeByBackFlag; the cost overloads always close by back.
        closeByBackFlag = closeByBack;

        txt_btnYes.text = txtBtnYes;
        txt_btnNo.text = txtBtnNo;

        // Every style child is hidden first so only the named one shows; the returned transform is
        // where the content texts are looked up.
        styleRoot.SetAllChildInactive();
        Transform style = styleRoot.SetChildActive("style1");

        txt_header.text = headstr;
        style.FindChild("txtContent").GetComponent<Text>().text = contentstr;

        // Without a name the header image is hidden. A name not found by Resources.Load leaves the
        // sprite null.
        if (!string.IsNullOrEmpty(headimgName))
        {
            img_header.gameObject.SetActive(true);
            img_header.sprite = Resources.Load<Sprite>(headimgName);
        }
        else
        {
            img_header.gameObject.SetActive(false);
        }
        // The scale is set on every call, shown or hidden, so it never carries over from a
        // previous showing.
        img_header.transform.localScale = Vector3.one * headimgScale;
    }

    public void Show(string headstr, int coinCost, string headimgName = "", float headimgScale = 1, callFun clickYes = null, callFun clickNo = null, string txtBtnYes = "是", string txtBtnNo = "否")
    {
        this.Show();
        m_clickNo = clickNo;
        m_clickYes = clickYes;
        closeByBackFlag = true;

        txt_btnYes.text = txtBtnYes;
        txt_btnNo.text = txtBtnNo;

        styleRoot.SetAllChildInactive();
        Transform style = styleRoot.SetChildActive("style3");

        txt_header.text = headstr;
        style.FindChild("txtCost").GetComponent<Text>().text = coinCost.ToString();

        if (!string.IsNullOrEmpty(headimgName))
        {
            img_header.gameObject.SetActive(true);
            img_header.sprite = Resources.Load<Sprite>(headimgName);
        }
        else
        {
            img_header.gameObject.SetActive(false);
        }
        img_header.transform.localScale = Vector3.one * headimgScale;
    }

    public void Show(string headstr, string contentstr, int coinCost, string headimgName = "", float headimgScale = 1, callFun clickYes = null, callFun clickNo = null, string txtBtnYes = "是", string txtBtnNo = "否")
    {
        this.Show();
        m_clickNo = clickNo;
        m_clickYes = clickYes;
        closeByBackFlag = true;

        txt_btnYes.text = txtBtnYes;
        txt_btnNo.text = txtBtnNo;

        styleRoot.SetAllChildInactive();
        Transform style = styleRoot.SetChildActive("style2");

        txt_header.text = headstr;
        style.FindChild("txtContent").GetComponent<Text>().text = contentstr;
        style.FindChild("txtCost").GetComponent<Text>().text = coinCost.ToString();

        if (!string.IsNullOrEmpty(headimgName))
        {
            img_header.gameObject.SetActive(true);
            img_header.sprite = Resources.Load<Sprite>(headimgName);
        }
        else
        {
            img_header.gameObject.SetActive(false);
        }
        img_header.transform.localScale = Vector3.one * headimgScale;
    }

    public void Show(string headstr, string contentstr, int coinCost, int preCoinCost, string headimgName = "", float headimgScale = 1, callFun clickYes = null, callFun clickNo = null, string txtBtnYes = "是", string txtBtnNo = "否")
    {
        this.Show();
        m_clickNo = clickNo;
        m_clickYes = clickYes;
        closeByBackFlag = true;

        txt_btnYes.text = txtBtnYes;
        txt_btnNo.text = txtBtnNo;

        styleRoot.SetAllChildInactive();
        Transform style = styleRoot.SetChildActive("style4");

        txt_header.text = headstr;
        style.FindChild("txtContent").GetComponent<Text>().text = contentstr;
        style.FindChild("txtCost").GetComponent<Text>().text = coinCost.ToString();
        // Cost and previous cost are written as plain integers with no formatting.
        style.FindChild("txtCostPre").GetComponent<Text>().text = preCoinCost.ToString();

        if (!string.IsNullOrEmpty(headimgName))
        {
            img_header.gameObject.SetActive(true);
            img_header.sprite = Resources.Load<Sprite>(headimgName);
        }
        else
        {
            img_header.gameObject.SetActive(false);
        }
        img_header.transform.localScale = Vector3.one * headimgScale;
    }

    /// <summary>
    /// These overrides only call the base; each overload calls this parameterless Show first.
    /// </summary>
    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /*********************************** button callback***********************************/
    public void Invoke_Yes()
    {
        Common.PlayForcedSound("click");
        // Hide runs before the callback, and the stored callback is cleared before it is invoked.
        // A callback that reopens this dialog with new callbacks therefore keeps them instead of
        // having them wiped.
        Hide();
        if (m_clickYes != null)
        {
            callFun temp = m_clickYes;
            m_clickYes = null;
            temp.Invoke();
        }
    }
    //-----------------
    public void Invoke_No()
    {
        Common.PlayForcedSound("click");
        // This follows the same order as Invoke_Yes. The yes callback stays stored until the next
        // Show replaces it.
        Hide();
        if (m_clickNo != null)
        {
            callFun temp = m_clickNo;
            m_clickNo = null;
            temp.Invoke();
        }
    }
}
