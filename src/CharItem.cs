/*
 * Drives one character button. Init loads its sprites and lock tint, and while enabled the button
 * listens for character-unlock and group-selection events. A click selects the character, equips
 * it only if unlocked, shows it in the character menu and broadcasts the group event, so every
 * item in the group highlights just the chosen one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharItem : MonoBehaviour
{
    public Transform root;
    public Image uiChar;
    public Image uiSelect;

    public Color btnchar_unlock_default;
    public Color btnchar_lock_default;

    private CharData charData;

    void OnEnable()
    {
        EvtBase<EvtDelegate<int>>.Register("EVT_CHAR_GET", UpdateState);
        EvtBase<EvtDelegate<int, int>>.Register("EVT_GROUP_BUTTONS", GroupButton);
    }

    void OnDisable()
    {
        EvtBase<EvtDelegate<int>>.Unregister("EVT_CHAR_GET", UpdateState);
        EvtBase<EvtDelegate<int, int>>.Unregister("EVT_GROUP_BUTTONS", GroupButton);
    }

    public void Init(CharData charData)
    {
        this.charData = charData;
        uiChar.sprite = Resources.Load<Sprite>(charData.uiName);
        // The highlight sprite is the base sprite name plus "1"; it stays hidden until a group
        // event selects this item.
        uiSelect.sprite = Resources.Load<Sprite>(charData.uiName + "1");
        uiSelect.gameObject.SetActive(false);

        UpdateState(charData.charId);
    }

    public void UpdateState(int charId)
    {
        // Events carry a character id and reach every item, so only the matching item recolors.
        if (charId != charData.charId)
        {
            return;
        }

        if (GameUI.unlockedChar[charData.charId])
        {
            uiChar.color = btnchar_unlock_default;
        }
        else
        {
            uiChar.color = btnchar_lock_default;
        }
    }

    public void GroupButton(int groupId, int itemId)
    {
        if (groupId != Utils.GROUP_BUTTON_CHAR_SELECT)
        {
            return;
        }
        if (charData.charId == itemId)
        {
            Vector3 v3 = new Vector3(1.2f, 1.2f, 1.2f);
            root.localScale = v3;
            uiSelect.gameObject.SetActive(true);
        }
        else
        {
            Vector3 v3 = new Vector3(1f, 1f, 1f);
            root.localScale = v3;
            uiSelect.gameObject.SetActive(false);
        }
    }

    public void Invoke_Char()
    {
        if (GameUI.state == GameUI.ST_FLYOUT)
        {
            return;
        }
        Common.PlayForcedSound("click");
        GameUI.selectedCharID = charData.charId;
        // A locked character is still shown and marked as selected, but it is not equipped as the
        // player's character and skin.
        if (GameUI.unlockedChar[charData.charId])
        {
            GameUI.myCharID = charData.charId;
            GameUI.mySkinID = charData.charId;
        }
        MenuController_Char.Instance.ShowChar(charData.charId);

        Evt<int, int>.Dispatch("EVT_GROUP_BUTTONS", Utils.GROUP_BUTTON_CHAR_SELECT, charData.charId);
    }
}
