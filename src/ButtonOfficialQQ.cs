/*
 * Shown only while purchases are hidden; its button copies a fixed text to the clipboard.
 */
using UnityEngine;

public class ButtonOfficialQQ : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(GameUI.Ins.hidePurchase);
    }

    public void Invoke_Copy()
    {
        Debug.Log("copy copy copy copy");
        AndroidInfo.instance.CopyTextToClipboard("100000001");
    }
}
